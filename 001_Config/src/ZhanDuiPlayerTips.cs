/*
 * Shows a popup describing a member type. Show builds the panel from the ZhanDuiPlayerTips prefab
 * under UICenter's root on first use, stores the type and opens it. Open recolors one background
 * sprite and fills the label, fetching the user's group info from the server for type 2. Close
 * destroys the object, after which Unity reports instance as null, so the next Show builds a new
 * one.
 */
using System;
using ProtoBuf;
using UnityEngine;
using usercmd;

public class ZhanDuiPlayerTips : BasePanel
{
    private static ZhanDuiPlayerTips instance;

    private UILabel DesLable;

    private UISprite Back0;

    private UISprite Back1;

    private UISprite Back2;

    private int MembType;

    /// <summary>
    /// Builds the panel only while instance is null and runs LanguageManager.FilterUILable over the
    /// new object.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject gameObj = ResManager.GetGameObj("ZhanDuiPlayerTips", null);
            gameObj.transform.parent = UICenter.instance.Root;
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            instance = gameObj.AddComponent<ZhanDuiPlayerTips>();
            LanguageManager.FilterUILable(gameObj.transform);
        }
    }

    public static void Show(int memtype)
    {
        ZhanDuiPlayerTips.Init();
        ZhanDuiPlayerTips.instance.MembType = memtype;
        ZhanDuiPlayerTips.instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference component = base.GetComponent<UIReference>();
        if (component != null)
        {
            // Both buttons close the popup and so destroy it.
            component.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                this.Close();
            };
            component.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                this.Close();
            };
            this.DesLable = component.ObjectList[0].GetComponent<UILabel>();
            this.Back0 = component.ObjectList[3].GetComponent<UISprite>();
            this.Back1 = component.ObjectList[4].GetComponent<UISprite>();
            this.Back2 = component.ObjectList[5].GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Registers itself as BasePanel.curPopTempPanel. Types 0, 1 and 2 give Back0, Back1 or Back2
    /// respectively the second color and the other two sprites the first; any other type leaves
    /// sprites and label as they were. For type 2 the label starts empty and is filled when the
    /// server replies, if DesLable still exists. The day count is DayNeed minus DayNow clamped to
    /// 0..100, so 7 and 3 show 4.
    /// </summary>
    public override void Open()
    {
        base.Open();
        BasePanel.curPopTempPanel = this;
        int memtype = this.MembType;
        if (memtype != 0)
        {
            if (memtype != 1)
            {
                if (memtype == 2)
                {
                    this.Back0.color = new Color(0.9529412f, 0.99607843f, 0.83137256f);
                    this.Back1.color = new Color(0.9529412f, 0.99607843f, 0.83137256f);
                    this.Back2.color = new Color(0.80784315f, 0.9490196f, 0.6862745f);
                    this.DesLable.text = string.Empty;
                    NetworkUpdater.instance.GetUserCorpInfo(delegate(UserCorpInfo info, RetErrorMsg err)
                    {
                        if (info != null)
                        {
                            if (this.DesLable == null)
                            {
                                return;
                            }
                            this.DesLable.text = LanguageManager.GetLanguage(4995, UnityEngine.Mathf.Clamp((float)(info.DayNeed - info.DayNow), 0f, 100f), info.ScoreNeed);
                        }
                    });
                }
            }
            else
            {
                this.Back0.color = new Color(0.9529412f, 0.99607843f, 0.83137256f);
                this.Back1.color = new Color(0.80784315f, 0.9490196f, 0.6862745f);
                this.Back2.color = new Color(0.9529412f, 0.99607843f, 0.83137256f);
                this.DesLable.text = LanguageManager.GetLanguage(4994, LanguageManager.GetLanguage(4476));
            }
        }
        else
        {
            this.Back0.color = new Color(0.80784315f, 0.9490196f, 0.6862745f);
            this.Back1.color = new Color(0.9529412f, 0.99607843f, 0.83137256f);
            this.Back2.color = new Color(0.9529412f, 0.99607843f, 0.83137256f);
            this.DesLable.text = LanguageManager.GetLanguage(4994, LanguageManager.GetLanguage(4475));
        }
    }

    /// <summary>
    /// Destroys the object rather than only hiding it, so each Show starts fresh.
    /// </summary>
    public override void Close()
    {
        base.Close();
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
