// Stand-in for NGUI's UIToggle, UISlider, UIGrid and UIButton.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();

    // Toggles sharing a non-zero group are exclusive: switching one on switches the others off.
    public int group;
    // The state; a view file sets the first one, as in NGUI.
    public bool startsActive;

    public bool value
    {
        get { return startsActive; }
        set
        {
            if (value && group != 0)
            {
                foreach (UIToggle t in list)
                {
                    if (t != null && t != this && t.group == group)
                    {
                        t.startsActive = false;
                    }
                }
            }
            startsActive = value;
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>
    /// Puts the children in one line of cells in their order: along x for Horizontal, along -y for
    /// Vertical. z is kept.
    /// </summary>
    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * i, 0, z)
                : new Vector3(0, -cellHeight * i, z);
        }
    }
}

// A click runs the button's one onClick entry: the method of the target component that the view
// names, on a hidden object too, as NGUI's event delegate calls it.
public class UIButton : MonoBehaviour
{
    public MonoBehaviour target;
    public string methodName;

    void OnClick()
    {
        target.GetType().GetMethod(methodName).Invoke(target, null);
    }
}
