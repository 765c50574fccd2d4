/*
 * Asks the player for a line of text and hands it to a callback supplied by the caller. Show
 * stores a type and the callback, and Open sets the title, placeholder and button text for type 1
 * or 2. The confirm button passes a non-empty entry to the callback but leaves the panel open, so
 * the caller closes it with Hide when done.
 */
using System;
using UnityEngine;
using usercmd;

public class InputBoxPopPanel : BasePanel
{
    private static InputBoxPopPanel instance;

    private UILabel Title;
    private UIInput Input;
    private UILabel CheckLable;
    private int curType;
    private Action<string> OnOk;

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("InputBoxPopPanel", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<InputBoxPopPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    /// <summary>
    /// An already open panel is reused, with its type and callback replaced.
    /// </summary>
    public static void Show(int type, Action<string> onOK)
    {
        Init();
        instance.curType = type;
        instance.OnOk = onOK;
        instance.Open();
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            Title = reference.ObjectList[2].GetComponent<UILabel>();
            Input = reference.ObjectList[3].GetComponent<UIInput>();
            CheckLable = reference.ObjectList[5].GetComponent<UILabel>();
            // Both of these buttons close the panel without calling back.
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick =
            (g0) =>
            {
                Close();
            };
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick =
                (g0) =>
                {
                    Close();
                };
            reference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick =
            (g0) =>
            {
                CheckClick();
            };
            
        }
    }

    public override void Open()
    {
        BasePanel.curPopTempPanel = this;
        base.Open();
        // Other types keep the prefab's texts; type 1 also keeps whatever input type the field
        // already has.
        switch (curType)
        {
            case 1:
                Title.text = LanguageManager.GetLanguage(4303);
                Input.defaultText = LanguageManager.GetLanguage(4304);
                CheckLable.text = LanguageManager.GetLanguage(4305);
                break;
            case 2:
                Title.text = LanguageManager.GetLanguage(4668);
                
                Input.inputType = UIInput.InputType.Standard;
                Input.defaultText = LanguageManager.GetLanguage(4669);
                CheckLable.text = LanguageManager.GetLanguage(156);
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
    }

    public void CheckClick()
    {
        // An empty entry or a missing callback does nothing, and the panel never closes from here.
        if (!string.IsNullOrEmpty(Input.value) && OnOk != null)
        {
            OnOk(Input.value);
        }
    }

}
