/*
 * First step of changing the bound phone. Open clears the input and asks the server for the
 * current number. SendCode requests a code for the old phone, with a 62-second cooldown shown on
 * the button. NextStep sends the typed code for checking; on success it stores the code in the
 * static oldCode and opens the second step's pop-up.
 */
using System.Collections;
using UnityEngine;

// Change of the bound phone, step 1: a code is sent to the old phone and checked (kept in oldCode for step 3).
public class ChangeBindPhone1PopPanel : BaseUIPopPanel
{
    public static string oldCode = string.Empty;
    /// <summary>
    /// Static and starting at -100, so the first send is allowed and the cooldown still counts
    /// after the pop-up is reopened.
    /// </summary>
    static float sendTime = -100f;

    UILabel phoneLabel;
    UIInput codeInput;
    UILabel getcodeLabel;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChangeBindPhone1PopPanel;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            phoneLabel = r.ObjectList[0].GetComponent<UILabel>();
            codeInput = r.ObjectList[1].GetComponent<UIInput>();
            getcodeLabel = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = SendCode;
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = NextStep;
        }
    }

    public override void Open()
    {
        base.Open();
        codeInput.value = string.Empty;
        getcodeLabel.text = LanguageManager.GetLanguage("4395");
        NetworkUpdater.instance.ChangetelAskTel((tel, err) =>
        {
            if (err == null && tel != null)
            {
                phoneLabel.text = tel.Tel;
            }
        });
    }

    void SendCode(GameObject go)
    {
        // A click 30 seconds after a successful send does nothing; the next request goes out only
        // after more than 62 seconds.
        if (Time.time - sendTime <= 62)
        {
            return;
        }
        NetworkUpdater.instance.ChangetelAskChangeTel((err) =>
        {
            // Only a reply object with RetCode 0 counts as success. A null reply or any other code
            // leaves the cooldown unchanged.
            if (err != null && err.RetCode == 0)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success);
                sendTime = Time.time;
                // Stops any older countdown, so only one coroutine writes the label.
                StopAllCoroutines();
                StartCoroutine(CountDown());
            }
        });
    }

    IEnumerator CountDown()
    {
        while (Time.time - sendTime < 62)
        {
            // Seconds left, truncated: 20.4 seconds after the send, 62 - 20.4 = 41.6, so it shows
            // 41.
            getcodeLabel.text = LanguageManager.GetLanguage("1621", (int)(62 - Time.time + sendTime));
            yield return new WaitForSeconds(1);
        }
        getcodeLabel.text = LanguageManager.GetLanguage("4396");
    }

    void NextStep(GameObject go)
    {
        // Only the length is checked here. A code shorter than 6 shows a message and sends
        // nothing.
        if (codeInput.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
            return;
        }
        string code = codeInput.value;
        NetworkUpdater.instance.ChangetelChangeTelFirstCode((err) =>
        {
            if (err != null && err.RetCode == 0)
            {
                oldCode = code;
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeBindPhone2PopPanel);
            }
        }, code);
    }
}
