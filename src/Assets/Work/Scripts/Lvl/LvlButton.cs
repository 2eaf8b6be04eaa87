/*
 * Level-select button that wraps its RectTransform for layout and, once Set, stores the chosen
 * level globally and runs a supplied loader when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LvlButton : MonoBehaviour {

    public int lvl = 1;
    public Text lvlText;
    public Button btn;
    private RectTransform myTransform;

    /// <summary>
    /// Looked up once on first access and reused afterwards.
    /// </summary>
    public RectTransform MyTransform
    {
        get
        {
            if (myTransform == null)
                myTransform = GetComponent<RectTransform>();
            return myTransform;
        }
    }

    public Vector3 position
    {
        get
        {
            return MyTransform.anchoredPosition3D;
        }
        set
        {
            MyTransform.anchoredPosition3D = value;
        }
    }

    public float Width
    {
        get
        {
            return MyTransform.sizeDelta.x;
        }
    }
    public float Heigth
    {
        get
        {
            return MyTransform.sizeDelta.y;
        }
    }

    public void Set(int level, Action Loading)
    {
        lvl = level;
        btn = GetComponent<Button>();
        lvlText = GetComponentInChildren<Text>();
        btn.name = lvl.ToString();
        lvlText.text = lvl.ToString();
        // The listener reads the lvl field at click time, and each Set call adds another listener
        // rather than replacing one.
        btn.onClick.AddListener(()=>{
            StaticData.MissionLevel = lvl;
            Loading();
        });
    }

}
