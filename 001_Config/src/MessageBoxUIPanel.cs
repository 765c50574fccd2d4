/*
 * Provides the shared confirm box: a message with OK and cancel actions, an optional tick box and
 * an optional currency amount. The instance property builds the box on first use and tags its
 * buttons with MessageBoxButton. MessageBoxButton's OnClick routes each press to OKClick, NOClick
 * or SelectClick on that same instance. Callers call Open on instance with the text and callbacks,
 * then may adjust the box with SetMoney and the color setters. The box destroys itself on Close,
 * so the next access to instance builds a new one.
 */
using System;
using UnityEngine;
using usercmd;

public class MessageBoxButton : MonoBehaviour
{
    /// <summary>
    /// Which panel action a tagged object triggers; Null does nothing.
    /// </summary>
    public enum ButtonType
    {
        Null,
        SureButton,
        CancelButton,
        SelectButton
    }
    public static MessageBoxUIPanel SelfPanel = null;
    public ButtonType Button = ButtonType.Null;
    /// <summary>
    /// NGUI delivers OnClick to the object by message, so no listener is registered here.
    /// </summary>
    public void OnClick()
    {
        switch (Button)
        {
            case ButtonType.SureButton:
                MessageBoxUIPanel.instance.OKClick();
                break;
            case ButtonType.CancelButton:
                MessageBoxUIPanel.instance.NOClick();
                break;
            case ButtonType.SelectButton:
                MessageBoxUIPanel.instance.SelectClick();
                break;
        }
    }
}
public class MessageBoxUIPanel : BaseUIPanel
{
    public static MessageBoxUIPanel minstance;
    public GameObject SelfGO;
    public UILabel CenterText;
    public UILabel OKBtnText;
    public UILabel CancelBtnText;
    public GameObject SelectBtn;
    public GameObject SelectSprite;
    /// <summary>
    /// Tick box state, which starts false in every newly built box. Callbacks can read it before
    /// Close destroys the box.
    /// </summary>
    public bool bIsSelect = false;

    public UILabel MoneyLable;
    public UISprite MoneySprite;

    public UISprite SureBtnSprite;
    public GameObject SureBtn;
    public GameObject CancelBtn;
    public UISprite CancelBtnSprite;
    private Action OKFunc;
    private Action NOFunc;
    /// <summary>
    /// When true, OK and cancel run their callbacks but leave the box open, so something else must
    /// close it.
    /// </summary>
    private bool isForced = false;
    private int openCount = 0;
    public static MessageBoxUIPanel instance
    {
        get
        {
            // Built lazily. Unity's null check treats the destroyed box as null, so each access
            // after Close builds a fresh one.
            if (minstance == null)
            {
                GameObject go = ResManager.GetGameObj("MessageBoxPanel", null);
                // Falls back to the scene's UI camera when the UI center or its second root is not
                // available.
                if (UICenter.instance != null && UICenter.instance.Root2 != null)
                {
                    go.transform.parent = UICenter.instance.Root2;
                }
                else
                {
                    go.transform.parent = GameObject.Find("UI Root/Camera").transform;
                }
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                minstance = go.AddComponent<MessageBoxUIPanel>();
                minstance.SelfGO = go;
                // The content and both button labels are looked up without checks, so the prefab
                // must contain them.
                minstance.CenterText = go.transform.Find("Content").GetComponent<UILabel>();
                minstance.OKBtnText = go.transform.Find("SureBtn/Label").GetComponent<UILabel>();
                minstance.CancelBtnText = go.transform.Find("CancelBtn/Label").GetComponent<UILabel>();
                    if (go.transform.Find("SureBtn") != null)
                    {
                        minstance.SureBtn = go.transform.Find("SureBtn").gameObject;
                        minstance.SureBtn.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.SureButton;
                        minstance.SureBtnSprite = minstance.SureBtn.transform.Find("Sprite").GetComponent<UISprite>();
                    }
                    // The Close child, and Container when present, count as cancel and so run
                    // NOClick.
                    go.transform.Find("Close").gameObject.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
                    LanguageManager.FilterUILable(go.transform);


                MessageBoxButton.SelfPanel = minstance;
                
                if (go.transform.Find("Container") != null)
                {
                    go.transform.Find("Container").gameObject.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
                }
                if (go.transform.Find("Sprite") != null)
                {
                  GameObject.Destroy(go.transform.Find("Sprite").gameObject);
                }

                if (go.transform.FindChild("Back") != null)
                {
                    Transform back = go.transform.FindChild("Back");
                    if (back.GetComponent<UISprite>() != null)
                    {
                        // The background's collider is set to follow the sprite's size and is
                        // resized once now.
                        back.GetComponent<UISprite>().autoResizeBoxCollider = true;
                        back.GetComponent<UISprite>().ResizeCollider();
                    }
                }

                if (go.transform.Find("SelectBtn") != null)
                {
                    minstance.SelectBtn = go.transform.Find("SelectBtn").gameObject;
                    minstance.SelectBtn.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.SelectButton;
                    minstance.SelectSprite = go.transform.Find("SelectBtn/Selected").gameObject;
                }
                if (go.transform.Find("CancelBtn") != null)
                {
                    minstance.CancelBtn = go.transform.Find("CancelBtn").gameObject;
                    minstance.CancelBtn.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
                    minstance.CancelBtnSprite = go.transform.Find("CancelBtn/Sprite").GetComponent<UISprite>();
                }

                // MoneyLabel and MoneySprite are required as well, and SetMoney depends on them.
                minstance.MoneyLable = go.transform.Find("MoneyLabel").gameObject.GetComponent<UILabel>();
                minstance.MoneySprite = go.transform.Find("MoneySprite").gameObject.GetComponent<UISprite>();
            }
            return minstance;
        }
    }

    public void Open(string text, Action Okfunc = null, Action Nofunc = null, bool _isForced = false,
        string btnText = null, bool isSelect = false, bool isHaveCancel = false, bool isNewPanel = false, string cancelBtnText = null)
    {
        // Call this on instance. It fills that panel and then opens it through the base Open.
        isForced = _isForced;
        openCount++;
        instance.CenterText.text = string.Empty;
        instance.CenterText.text = text;

        // Null texts keep the prefab's button labels, which every newly built box starts with.
        if (btnText != null)
        {
            instance.OKBtnText.text = btnText;
        }
        if (cancelBtnText != null)
        {
            instance.CancelBtnText.text = cancelBtnText;
        }
        OKFunc = Okfunc; NOFunc = Nofunc;
        // The tick box is shown unticked; bIsSelect is not touched here.
        if (isSelect)
        {
            if (SelectBtn != null)
            {
                SelectBtn.SetActive(true);
            }
            if (SelectSprite != null)
            {
                SelectSprite.SetActive(false);
            }

        }
        if (isHaveCancel)
        {
            if (CancelBtn != null)
            {
                CancelBtn.SetActive(true);
            }
            // With a cancel button shown, the OK button moves left to x -137.
            SureBtn.transform.localPosition = new Vector3(-137, SureBtn.transform.localPosition.y, SureBtn.transform.localPosition.z);
        }

        // This runs after the cancel layout, so it overrides the OK position: OK goes to x 148 and
        // cancel to x -146 on OK's row, and the cancel sprite is changed. CancelBtn must exist,
        // and this branch does not activate it.
        if (isNewPanel)
        {
            SureBtn.transform.localPosition = new Vector3(148, SureBtn.transform.localPosition.y, SureBtn.transform.localPosition.z);
            CancelBtn.transform.localPosition = new Vector3(-146, SureBtn.transform.localPosition.y, SureBtn.transform.localPosition.z);
            CancelBtn.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "bg_yuanf";
        }
        instance.Open();
    }

    //添加一个弹窗的货币样式
    public void SetMoney(int type, int Money)
    {
        MoneyLable.gameObject.SetActive(true);
        MoneySprite.gameObject.SetActive(true);
        MoneyLable.text =Money.ToString();
        // Types 1, 2, 3 and 7 choose the icon. Any other type keeps the sprite's current name,
        // which MakePixelPerfect then sizes to.
        switch (type)
        {
            case 1:
                MoneySprite.spriteName = "caidou";
                break;
            case 2:
                MoneySprite.spriteName = "bbtang";
                break;
            case 3:
                MoneySprite.spriteName = "menbiao_1";
                break;
            case 7:
                MoneySprite.spriteName = "mogu";
                break;
        }
        MoneySprite.MakePixelPerfect();
    }

    //修改按钮颜色 添加判断isGreen
    public void SetOKButtonColor(bool isGreen)
    {
        // Only false changes the sprite; true leaves the current one in place.
        if(!isGreen)
        {
            SureBtnSprite.spriteName = "bg_yuanf";
        }
    }
    public void SetCancelButtonColor(bool isGreen)
    {
        if(!isGreen)
        {
            CancelBtnSprite.spriteName = "bg_yuanf";
        }
    }

    public void OKClick()
    {
        int opened = openCount;
        if (OKFunc != null)
        {
            OKFunc();
        }
        // In forced mode the callback stays set, so later presses run it again.
        if (!isForced && opened == openCount)
        {
            OKFunc = null;
            Close();
        }
    }
    public void NOClick()
    {
        int opened = openCount;
        if (NOFunc != null)
        {
            NOFunc();
        }
        if (!isForced && opened == openCount)
        {
            NOFunc = null;
            Close();
        }
    }
    /// <summary>
    /// Needs SelectSprite, which exists only when the prefab has SelectBtn/Selected.
    /// </summary>
    public void SelectClick()
    {
        if (bIsSelect == false)
        {
            SelectSprite.SetActive(true);
            bIsSelect = true;
        }
        else
        {
            SelectSprite.SetActive(false);
            bIsSelect = false;
        }
    }
    public override void Close()
    {
        base.Close();
        OKFunc = null;
        NOFunc = null;
        GameObject.Destroy(gameObject);
    }

}
