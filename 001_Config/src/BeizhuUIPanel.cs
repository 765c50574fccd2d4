/*
 * Lets the player enter a remark for another player and sends it to the server through AddRemark.
 * Show stores the target id and a success callback before opening. OkClick trims and checks the
 * text. Only a zero return code reports success, passes the trimmed text to the callback and
 * closes the panel, which destroys it.
 */
using System;
using UnityEngine;
using usercmd;

public class BeizhuUIPanel : BaseUIPanel
{
    private static BeizhuUIPanel instance;
    private UIInput InputLable;
    private ulong PlayerID;
    private Action<string> OnOk;

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("BeizhuUIPanel", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<BeizhuUIPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    /// <summary>
    /// An open panel is reused, with its target and callback replaced.
    /// </summary>
    public static void Show(ulong playerid, Action<string> ok)
    {
        Init();
        instance.PlayerID = playerid;
        instance.OnOk = ok;
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            InputLable = reference.ObjectList[0].GetComponent<UIInput>();
            
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = 
                (GameObject g0) =>
                {
                    Close();
                };
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = OkClick;
            InputLable.defaultText = string.Empty;
            InputLable.value = string.Empty;
        }
    }

    public override void Open()
    {
        base.Open();
    }

    public void OkClick(GameObject go)
    {
        // An id of zero means no target was set, so nothing is sent.
        if (PlayerID == 0) return;
        
        string str = InputLable.value;
        str = UICenter.TrimAll(str);
        // The trimmed text is written back so the field shows exactly what will be sent.
        str = UICenter.Trim(str, true);
        InputLable.value = str;
        // An empty remark skips the content check and is still sent.
        if (str.Length > 0 && !unsafeconfig.CheckTextSafe(str))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success);
            return;
        }

        // Length is counted by GetStringCharLength, so up to 8 of its units pass and 9 or more are
        // rejected.
        if (UICenter.GetStringCharLength(str) > 8)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1898"), PopMessageUIItem.PopType.Success);
            return;
        }

        NetworkUpdater.instance.AddRemark((RetErrorMsg err) =>
        {
            // Any other return code leaves the panel open, and this code shows no message.
            if (err.RetCode == 0)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
                if (OnOk != null)
                {
                    OnOk.Invoke(str);
                }
                Close();
            }
        }, PlayerID, str);
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
    }
}
