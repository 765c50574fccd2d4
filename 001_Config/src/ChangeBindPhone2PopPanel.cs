/*
 * Second step: the new number must be exactly 11 characters and is sent to the server for
 * checking. On RetCode 0 it is stored in the static bindingPhoneStr and the third step's pop-up
 * opens.
 */
using UnityEngine;

// Change of the bound phone, step 2: the new number is checked and kept in bindingPhoneStr for step 3.
public class ChangeBindPhone2PopPanel : BaseUIPopPanel
{
    /// <summary>
    /// Static so the third step can read it after this pop-up is replaced. It keeps the last
    /// accepted number.
    /// </summary>
    public static string bindingPhoneStr = string.Empty;

    UIInput phoneInput;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChangeBindPhone2PopPanel;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            phoneInput = r.ObjectList[0].GetComponent<UIInput>();
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = NextStep;
        }
    }

    public override void Open()
    {
        base.Open();
        phoneInput.value = string.Empty;
    }

    void NextStep(GameObject go)
    {
        string tel = phoneInput.value;
        // Only the length is checked here, not whether the characters are digits.
        if (tel.Length != 11)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1628"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        NetworkUpdater.instance.ChangetelCheckBindTel((err) =>
        {
            if (err != null && err.RetCode == 0)
            {
                bindingPhoneStr = tel;
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeBindPhone3PopPanel);
            }
        }, tel);
    }
}
