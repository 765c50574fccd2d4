// Stand-in for NGUI's UIToggle: a checked state, flipped by a click, that calls onChange when it changes. Toggles of
// one group (not 0) are one choice: one turned on turns the group's other enabled toggles off, and one that is on
// stays on (a click or a set to off leaves it on).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    static List<UIToggle> list = new List<UIToggle>();

    public int group;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (value == mValue || group != 0 && !value) return;
            if (group != 0)
            {
                foreach (UIToggle other in list.ToArray())
                {
                    if (other != this && other.group == group) other.Set(false);
                }
            }
            Set(value);
        }
    }

    void Set(bool state)
    {
        if (state == mValue) return;
        mValue = state;
        EventDelegate.Execute(onChange);
    }

    void OnClick()
    {
        value = !value;
    }

    void OnEnable()
    {
        list.RemoveAll(t => t == null);
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
