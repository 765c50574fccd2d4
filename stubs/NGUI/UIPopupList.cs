// Stand-in for NGUI's UIPopupList: a list of items with data; choosing one sets value and calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (value == mSelected) return;
            mSelected = value;
            EventDelegate.Execute(onChange);
        }
    }

    public object data
    {
        get
        {
            int index = items.IndexOf(mSelected);
            return index >= 0 && index < itemData.Count ? itemData[index] : null;
        }
    }

    public void AddItem(string text)
    {
        AddItem(text, null);
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }
}
