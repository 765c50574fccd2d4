// Stand-in for NGUI's UIInput: an editable text that calls onChange when it changes and onSubmit when submitted.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum OnReturnKey
    {
        Default,
        Submit,
        NewLine,
    }

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public int characterLimit;
    public bool isSelected;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (value == mValue) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    // The older name of value.
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    // What the return key does with OnReturnKey.Submit, and the trigger for whoever types.
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    void UpdateLabel()
    {
        if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }
}
