/*
 * Collects a phone number to bind. The confirm button's sprite follows whether the input is empty,
 * and a number of exactly 11 characters is shown in a confirmation box. After the user confirms,
 * the server checks the number; on RetCode 0 it is stored in a static field and
 * RegisterPhone2PopPanel opens.
 */
using UnityEngine;

public class RegisterPhone1PopPanel : BaseUIPopPanel
{
    private UIInput bindingPhoneNum;
    /// <summary>
    /// Keeps the last number the server accepted; it is public and static, so it outlives this
    /// panel.
    /// </summary>
    public static string bindingPhoneStr = string.Empty;
    private UISprite BindBtnSp;

    public override void Awake()
    {
        base.Awake();
        base.curPanel = UIPopPanelType.RegisterPhone1PopPanel;
        UIReference reference = base.GetComponent<UIReference>();
        if (reference != null)
        {
            bindingPhoneNum = reference.ObjectList[0].GetComponent<UIInput>();
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick =
                (UnityEngine.GameObject go) => 
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                };
            BindBtnSp = reference.ObjectList[2].GetComponent<UISprite>();
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = BindPhoneBtn;

        }
    }

    void AddNextStep()
    {
        // Cleared first, so each Open leaves a single handler.
        bindingPhoneNum.onChange.Clear();
        bindingPhoneNum.onChange.Add(new EventDelegate(new EventDelegate.Callback(() =>
        {
            if (bindingPhoneNum.value.Length > 0)
            {
                BindBtnSp.spriteName = "bg_yuanlv";
            }
            else
            {
                BindBtnSp.spriteName = "zd_kaishi";
            }
        })));
    }

    public override void Open()
    {
        base.Open();
        AddNextStep();
        BindBtnSp.spriteName = "zd_kaishi";
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Close()
    {
        base.Close();
    }
    private void BindPhoneBtn(GameObject go)
    {
        if (bindingPhoneNum.value.Length == 0)
        {
            return;
        }
        // Empty input returns silently; any length other than 11 shows message 1628 and no box
        // opens.
        if (bindingPhoneNum.value.Length != 11)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1628"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        // Nothing is sent until the user confirms the box showing text 4316 followed by the
        // number.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4316) + " " + bindingPhoneNum.value, () =>
        {
            NetworkUpdater.instance.AccoptCheckBindTel(err =>
            {
                if (err != null && err.RetCode == 0)
                {
                    bindingPhoneStr = bindingPhoneNum.value;

                    UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPhone2PopPanel);
                }
            }, bindingPhoneNum.value);
        }, null);
        
    }
}
