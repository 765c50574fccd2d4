/*
 * A singleton popup shows a message naming an account, next to an item icon. The instance getter
 * builds the panel from a prefab under the UI root on first access. Show fills the text and icon
 * and stores a callback. Either close path runs that callback once and destroys the panel, so the
 * next access builds a fresh one.
 */
using System;
using UnityEngine;

public class ChestsTeamBox : BasePanel
{
    static ChestsTeamBox minstance;
    public static ChestsTeamBox instance
    {
        get
        {
            if (minstance == null)
            {
                GameObject obj = ResManager.GetGameObj("ChestsTeamBox");
                obj.transform.parent = UICenter.instance.Root;
                obj.transform.localPosition = new Vector3(0, 0, -200);
                obj.transform.localScale = Vector3.one;
                minstance = obj.AddComponent<ChestsTeamBox>();
                LanguageManager.FilterUILable(obj.transform);
            }
            return minstance;
        }
    }
    /// <summary>
    /// Lets callers check for a live panel without the getter creating one.
    /// </summary>
    public static bool IsExist
    {
        get { return minstance != null; }
    }

    UIReference r;
    UITexture Icon;
    UILabel Content;

    public override void Awake()
    {
        curPopTempPanel = this;
        base.Awake();
        r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = Close;
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = Close;
            Content = r.ObjectList[2].GetComponent<UILabel>();
            Content.color = Color.white;
            Icon = r.ObjectList[3].GetComponent<UITexture>();
        }
    }

    private System.Action CloseAction;
    string DefultColor = "[859C72]{0}[-]";
    string GreenColor = "[0DBD00]{0}[-]";
    /// <summary>
    /// CloseAction is nulled before Destroy, so it cannot run twice if both close paths fire.
    /// </summary>
    public void Close(GameObject go)
    {
        if (CloseAction != null)
        {
            CloseAction();
            CloseAction = null;
        }

        Destroy(gameObject);
    }
    public override void Close()
    {
        base.Close();
        Close(null);
    }

    public void Show(string account, int id, System.Action finish)
    {
        SoundManager.instance.PlayEvent("UI_Click_CheckIn", true, 1f);
        Config.ConfigObj.ShopConfig cg = Config.ConfigObj.ShopConfig.getEquip(id);
        // The account is wrapped in the green markup and the whole sentence in the default colour,
        // giving nested colour tags.
        string conetnt = LanguageManager.GetLanguage(7871, string.Format(GreenColor, account));
        Content.text = string.Format(DefultColor, conetnt);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(cg.Icon);

        CloseAction = finish;
    }
}
