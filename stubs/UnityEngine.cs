// Stand-in for the Unity engine (UnityEngine), which cannot be had here: objects, components and the
// messages Unity sends to scripts, with only the members the game's scripts call. It draws nothing and
// simulates no physics; StandInDriver.cs runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString() => name;

        // As in Unity, a destroyed object compares equal to null and an object converts to bool.
        public static implicit operator bool(Object o) => o != null;
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, null) || a.destroyed ? ReferenceEquals(b, null) || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Casts to GameObject, so passing a component throws InvalidCastException; Unity clones a
        /// component's whole GameObject and returns the component.
        /// </summary>
        public static Object Instantiate(Object original) =>
            Instantiate(original, ((GameObject)original).transform.position, Quaternion.identity);

        /// <summary> Clones a GameObject with its children and components; fields that point inside the
        /// original hierarchy are pointed at the clone's own objects. </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).Clone(null, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            foreach (MonoBehaviour script in map.Values.OfType<MonoBehaviour>())
                for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(script) is Object o && map.TryGetValue(o, out Object own))
                            f.SetValue(script, own);
            return copy;
        }

        /// <summary>
        /// Only GameObjects are destroyed here, and at once; a component passed in is ignored.
        /// Unity removes a component too and defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
                StandInDriver.After(t, null, () => Destroy(obj));
            else if (obj is GameObject g && obj != null)
                g.Gone();
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            StandInDriver.Live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, persistent;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            StandInDriver.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity also calls OnEnable or OnDisable on the scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : Component => GetComponentInChildren(typeof(T)) as T;
        /// <summary>
        /// Searches inactive children too; Unity by default skips inactive GameObjects.
        /// </summary>
        public Component GetComponentInChildren(Type type) =>
            GetComponent(type) ?? transform.children.Select(c => c.gameObject.GetComponentInChildren(type)).FirstOrDefault(c => c != null);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Only constructs and attaches; Unity calls the new script's Awake and OnEnable at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary> Active objects only, as in Unity. </summary>
        public static GameObject Find(string name) => StandInDriver.Live().FirstOrDefault(g => g.name == name);

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                var own = (Component)c.Copy();
                own.gameObject = copy;
                if (own is MonoBehaviour script) script.started = false;
                copy.components.Add(own);
                map[c] = own;
            }
            foreach (Transform child in transform) child.gameObject.Clone(copy.transform, map);
            return copy;
        }

        internal void Gone()
        {
            foreach (Transform child in transform) child.gameObject.Gone();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour) StandInDriver.Send(c, "OnDestroy");
                c.destroyed = true;
            }
            destroyed = true;
            transform.parent?.children.Remove(transform);
            StandInDriver.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) =>
            StandInDriver.After(time, this, () => StandInDriver.Send(this, methodName));
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds offsets only, ignoring the parent's scale and rotation, which Unity applies.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary> Setting the parent keeps the world position. </summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary> A placeholder sprite is one world unit square at scale 1. </summary>
        public Bounds bounds => new Bounds { center = transform.position, size = new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y)) };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private float startedAt;

        public bool isPlaying => playing && (loop || clip != null && Time.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            // Writes a console line that tests count; Unity plays audio and logs nothing.
            Debug.Log("sound: " + name + " plays " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop() => playing = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Returns any Camera; Unity returns the first enabled one tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 point) => new Ray
        {
            origin = transform.position + new Vector3((point.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (point.y / Screen.height - 0.5f) * 2 * orthographicSize),
            direction = new Vector3(0, 0, 1)
        };

        public Vector3 WorldToScreenPoint(Vector3 point) => new Vector3(
            ((point.x - transform.position.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
            ((point.y - transform.position.y) / (2 * orthographicSize) + 0.5f) * Screen.height);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal float Distance(Vector2 point)
        {
            Vector3 c = transform.position;
            float dx = Math.Max(0, Math.Abs(point.x - c.x) - size.x * Math.Abs(transform.localScale.x) / 2);
            float dy = Math.Max(0, Math.Abs(point.y - c.y) - size.y * Math.Abs(transform.localScale.y) / 2);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        /// <summary> Impulse mode: the velocity changes at once by the force over the mass. </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (1 / mass);
    }

    public enum ForceMode2D { Impulse }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Only enabled BoxCollider2D components are tested; Unity checks every 2D collider type.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius);

        /// <summary> The collider under the ray's origin. </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Colliders().FirstOrDefault(c => c.Distance(origin) == 0) };

        /// <summary> Nothing to do: the stand-in simulates no collisions. </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }

        private static IEnumerable<BoxCollider2D> Colliders() => Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
