// Stand-in for NGUI's UIPopupList: a list of items with data; choosing one sets value and calls onChange. A tap opens
// the list (a "Drop-down List" object beside it, one label an item named by its index), a tap on an item chooses it and
// closes the list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;
    GameObject mChild;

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

    void OnClick()
    {
        if (mChild != null)
        {
            Close();
            return;
        }
        mChild = new GameObject("Drop-down List");
        mChild.transform.parent = transform.parent;
        mChild.transform.localPosition = transform.localPosition;
        mChild.transform.localScale = Vector3.one;
        for (int i = 0; i < items.Count; i++)
        {
            GameObject item = new GameObject(i.ToString());
            item.transform.parent = mChild.transform;
            item.transform.localScale = Vector3.one;
            item.AddComponent<UILabel>().text = items[i];
            string text = items[i];
            UIEventListener.Get(item).onClick = go =>
            {
                value = text;
                Close();
            };
        }
    }

    // The list goes at once, as NGUITools.Destroy takes an object out of its parent before destroying it.
    public void Close()
    {
        if (mChild == null) return;
        mChild.transform.parent = null;
        Destroy(mChild);
        mChild = null;
    }

    void OnDisable()
    {
        Close();
    }
}
