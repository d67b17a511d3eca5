/*
 * Builds a level-select grid of cols by raws buttons cloned from the tile template and enables the
 * first maxLevels of them from the saved profile, showing their stars. Clicking an enabled button
 * stores its index as currentLevel and loads the Game scene. OnResize repeats the same placement
 * math for the stored buttons, and back returns to the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Levels : MScene
{
    public GameObject tile;

    /// <summary> Кол-во столбцов сетки с уровнями. </summary>
    public int cols = 4;

    /// <summary> Кол-во строк сетки с уровнями. </summary>
    public int raws = 4;

    /// <summary> Кнопки, ссылающиеся на уровни. </summary>
    private List<GameObject> btns;
	
    /// <summary> Инициализация GUI. </summary>
    protected override void InitGui()
    {
        base.InitGui();
		showBtns();
        distribToLayer();
    }

    /// <summary> Показ кнопок выбора уровня. </summary>
    void showBtns()
    {
        btns = new List<GameObject>();

        // Row spacing leaves one button height at the top. For example, with a view height 10,
        // btnHeight 1.1 and raws 4, d = (10-1.1)/4 = 2.225; with a width 8 and cols 4, column
        // centers sit 1, 3, 5 and 7 units from the left edge.
        float btnHeight = getButton("BackBtn").height * 1.1f;
        float btnWidth = MApplication.instance.worldViewArea.width / cols;

        float d = (MApplication.instance.worldViewArea.height - btnHeight) / raws;
        for (int c = 0; c < raws; ++c)
        {
            for (int i = 0; i < cols; ++i)
            {
                float x = MApplication.instance.worldViewArea.x + btnWidth * (i + 0.5f);
                float y = MApplication.instance.worldViewArea.yMax - btnHeight - d * (c + 0.5f);

                GameObject levelButtonGameObject = Instantiate(tile, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                MLevelButton levelButton = levelButtonGameObject.GetComponent(typeof(MLevelButton)) as MLevelButton;

                // Levels are numbered row by row as c*cols+i; an index below maxLevels is
                // playable.
                int stars = MApplication.instance.profile.getStars(c * cols + i);
                int levels = MApplication.instance.profile.maxLevels;
				Debug.Log(levels);
                if (c * cols + i < levels)
                {
                    levelButton.SetStars(stars);
                    levelButton.onClick = (target) => 
                    {
						getSound("UpSnd").play();
                        // Buttons are added in the same row-by-row order, so the list index equals
                        // the level index c*cols+i.
                        MApplication.instance.currentLevel = btns.IndexOf(target.gameObject);
                        MApplication.instance.LoadScene("Game");
                    };
                    levelButton.onDown = (a) => { getSound("DownSnd").play(); };
                }
                else
                {
                    // A locked button has no click handlers and is shown without stars.
                    levelButton.enable = false;
                }

                MLabel levelNumberLabel = levelButtonGameObject.GetComponentInChildren(typeof(MLabel)) as MLabel;
                // The label shows the level number counting from 1.
                levelNumberLabel.text = (c * cols + i + 1).ToString();

                btns.Add(levelButtonGameObject);
            }
        }
        // The template is removed after cloning, so only the raws*cols buttons remain; OnResize
        // indexes btns on that count.
        Destroy(tile);
    }

    /// <summary> Обработчик изменения размера экрана. </summary>
    protected override void OnResize()
    {
        base.OnResize();
        float btnHeight = getButton("BackBtn").height * 1.1f;
        float btnWidth = MApplication.instance.worldViewArea.width / cols;

        float d = (MApplication.instance.worldViewArea.height - btnHeight) / raws;
        for (int c = 0; c < raws; ++c)
        {
            for (int i = 0; i < cols; ++i)
            {
                // Uses the same formulas as showBtns, so the buttons keep their grid slots after a
                // resize.
                GameObject btn = btns[c * cols + i];
                MButton button = btn.GetComponent(typeof(MButton)) as MButton;
                button.x = MApplication.instance.worldViewArea.x + btnWidth * (i + 0.5f);
                button.y = MApplication.instance.worldViewArea.yMax - btnHeight - d * (c + 0.5f);
            }
        }
    }

    /// <summary> Обработчик нажатия кнопки "назад". </summary>
    protected override void OnBackClick()
    {
        base.OnBackClick();
        MApplication.instance.LoadScene("Menu");
    }
}
