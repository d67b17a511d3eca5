// The console host: it does Unity's part for the game's scripts. It loads "Menu", then runs the commands
// read from standard input, one a line, until the input ends (README lists them).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The platform is set before the first scene loads, so scripts that read it from their
        // first frame already see Android.
        if (args.Contains("--mobile")) Application.platform = RuntimePlatform.Android;
        Scenes.Register();
        Application.LoadLevel("Menu");
        // One frame runs before any command is read, so the menu is live for the first command.
        StandInDriver.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines of only spaces are skipped.
            if (words.Length == 0) continue;
            // A failing command, such as an unknown object, a missing word or a number that does
            // not parse, is reported and the loop goes on.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot run '" + line + "': " + e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                StandInDriver.keys.Add(key);
                // The key is held for the given number of frames (1 if none), then one more frame
                // runs with it released. For example, "key Space 3" takes 4 frames.
                Frames(Count(words, 2));
                StandInDriver.keys.Remove(key);
                Frames(1);
                break;
            case "click":
                if (!StandInDriver.Click(Named(words[1]))) Console.WriteLine(words[1] + " takes no clicks");
                Frames(1);
                break;
            case "touch":
                Vector2 point = Camera.main.WorldToScreenPoint(Named(words[1]).transform.position);
                // This runs count + 1 frames: Began, then count - 1 Stationary, then Ended. For
                // example, "touch X 3" gives Began, Stationary, Stationary, Ended.
                for (int i = 0, count = Count(words, 2); i <= count; ++i)
                {
                    StandInDriver.touches.Add(new Touch { position = point, phase = i == 0 ? TouchPhase.Began : i < count ? TouchPhase.Stationary : TouchPhase.Ended });
                    Frames(1);
                }
                break;
            case "enter":
            case "exit":
                StandInDriver.Contact(words[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", Named(words[1]), Named(words[2]));
                Frames(1);
                break;
            case "stay":
                for (int i = 0; i < Count(words, 3); ++i)
                {
                    StandInDriver.Contact("OnTriggerStay2D", Named(words[1]), Named(words[2]));
                    Frames(1);
                }
                break;
            case "banner":
                AMEvents.Ad.Banner.RaiseClick();
                Frames(1);
                break;
            case "interstitial":
                AMEvents.Ad.Interstitial.RaiseImpression();
                Frames(1);
                break;
            case "resize":
                Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), false);
                Frames(1);
                break;
            case "show":
                Show(Named(words[1]));
                break;
            default:
                throw new ArgumentException("no such command");
        }
    }

    /// <summary>
    /// The optional number at position at, or 1 when the line ends before it.
    /// </summary>
    static int Count(string[] words, int at) => words.Length > at ? int.Parse(words[at]) : 1;

    static void Frames(int count)
    {
        for (int i = 0; i < count; ++i) StandInDriver.Frame();
    }

    /// <summary> A live object by name; "NAME#K" is the K-th of that name. </summary>
    static GameObject Named(string name)
    {
        string[] parts = name.Split('#');
        // K counts from 1, in the order FindObjectsOfType returns, so "tile#2" skips one match.
        int skip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == parts[0]).Skip(skip).FirstOrDefault()?.gameObject
            ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary> The object's state and each component's public fields and properties, as an inspector shows them. </summary>
    static void Show(GameObject obj)
    {
        Console.WriteLine(obj.name + (obj.activeSelf ? " (active)" : " (inactive)") + " at " + obj.transform.position);
        foreach (Component component in obj.GetComponents<Component>())
        {
            Console.WriteLine("  " + component.GetType().Name);
            Members(component, "    ", true);
        }
    }

    static void Members(object target, string indent, bool deeper)
    {
        foreach (MemberInfo member in target.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
        {
            // Members inherited from Component and Object are skipped; the header line already
            // shows the name.
            if (member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(UnityEngine.Object)) continue;
            object value;
            try
            {
                if (member is FieldInfo field) value = field.GetValue(target);
                else if (member is PropertyInfo property && property.GetIndexParameters().Length == 0) value = property.GetValue(target);
                else continue;
            }
            catch (TargetInvocationException e)
            {
                // A getter that throws shows its exception type instead of a value.
                value = e.InnerException.GetType().Name;
            }
            Console.WriteLine(indent + member.Name + " = " + value);
            // Recursion goes one level only, and only into class objects from types with no
            // namespace, never into engine objects or strings.
            if (deeper && !(value is UnityEngine.Object) && value?.GetType().Namespace == null && value?.GetType().IsClass == true)
                Members(value, indent + "  ", false);
        }
    }
}
