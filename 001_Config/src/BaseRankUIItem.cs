/*
 * Binds the widgets of one ranking row, all found under a child named "Info", and fills them from
 * a PlayerResultData. Init looks up each widget by child name and replaces the Icon sprite with a
 * UITexture that keeps the same depth and size and uses a circle shader. It also builds a
 * CountryAndCityItem from a flag sprite and a city label, both found by a deep name search.
 * SetRankData hides the row when given null; otherwise it writes rank, role, name, sex, location,
 * weight and counts, then shows the row. Only the one-argument constructor runs Init; the
 * two-argument one leaves that to the caller.
 */
using System;
using UnityEngine;

public class BaseRankUIItem
{

    public Transform Info;
    public UISprite Sex;
    public UILabel Rank;
    public UISprite RankSprite;
    public UISprite Icon;
    public UITexture NIcon;
    public UILabel Role;
    public PlayerNameItem NameItem;
    public UILabel CurName;
    public UILabel Wight;
    public UILabel EatNum;
    public UILabel DouNum;
    public GameObject MvpGO;
    PlayerResultData _data;
    /// <summary>
    /// This constructor never calls Init, so every widget field stays null until a subclass or
    /// caller runs Init itself.
    /// </summary>
    public BaseRankUIItem(Transform parentTrans, int index)
    {
        _data = null;
    }

    public BaseRankUIItem(Transform parentTrans)
    {
        Init(parentTrans);
    }

    public PlayerResultData Data
    {
        get { return _data; }
        set
        {
            _data = value;
        }
    }

    /// <summary>
    /// Returns early and leaves Info null when the parent or its Info child is missing; SetRankData
    /// then does nothing. After that point the lookups have no null checks, so a missing named
    /// child throws.
    /// </summary>
    protected virtual void Init(Transform parentTrans)
    {
        if (parentTrans == null)
        {
            Debuger.Log("parentTrans can't find-------------------");
            return;
        }
        Info = parentTrans.Find("Info");
        if (Info == null)
        {
            Debuger.Log(parentTrans.name + "-----------Info 不存在!------------");
            return;
        }
        Sex = Info.Find("Sex").GetComponent<UISprite>();
        Rank = Info.Find("Rank").GetComponent<UILabel>();
        RankSprite = Rank.GetComponentInChildren<UISprite>();
        Icon = Info.Find("Icon").GetComponent<UISprite>();
        // When Icon has a UISprite, that sprite is destroyed and a UITexture is added to the same
        // object. The width is used for both sides, so the circle shader draws on a square.
        // Without a sprite, an existing UITexture is looked up instead.
        if (Icon != null)
        {
            int depth = Icon.depth;
            int width = Icon.width;
            GameObject go = Icon.gameObject;
            UnityEngine.Object.Destroy(Icon);
            NIcon = go.AddComponent<UITexture>();
            NIcon.depth = depth;
            NIcon.width = width;
            NIcon.height = width;
            NIcon.shader = Shader.Find("Unlit/Transparent Colored Circle");
        }
        else
        {
            NIcon = Info.Find("Icon").GetComponent<UITexture>();
        }
        Role = Info.Find("UserName").GetComponent<UILabel>();
        if (Role != null)
        {
            // Clamping keeps long role text inside the fixed 200-wide label.
            Role.overflowMethod = UILabel.Overflow.ClampContent;
            Role.width = 200;
        }
        // AddMissingComponent reuses a PlayerNameItem already on the object instead of adding a
        // second one.
        NameItem = Info.Find("PlayerNameItem").gameObject.AddMissingComponent<PlayerNameItem>();
        CurName = Info.Find("Name").GetComponent<UILabel>();
        Wight = Info.Find("Wight").GetComponent<UILabel>();
        EatNum = Info.Find("EatNum").GetComponent<UILabel>();
        DouNum = Info.Find("DouNum").GetComponent<UILabel>();
        MvpGO = Info.Find("Mvp").gameObject;

        // The deep Find also searches inactive descendants, so the flag and city widgets can sit
        // anywhere under Info. Their positions are set here and set again on every SetRankData.
        spr = Find(Info, "ChinaFlag").GetComponent<UISprite>();
        spr.transform.localPosition = new Vector3(-125, 0, 0);
        label = Find(Info, "City").GetComponent<UILabel>();
        label.transform.localPosition = new Vector3(-105, 0, 0);

        coutntryItem = new CountryAndCityItem();
        coutntryItem.Set(spr, label);
    }

    public CountryAndCityItem coutntryItem;
    private UISprite spr;
    private UILabel label;

    /// <summary>
    /// Stores the data even when it is null. In Normal rooms, ranks 1 to 3 show the badge sprite
    /// and turn the rank label white; for example, rank 2 uses the second sprite at y 1.46, while
    /// rank 5 hides the badge and stays green. In all other room types the badge is hidden.
    /// </summary>
    public virtual void SetRankData(PlayerResultData data)
    {
        if (Info == null)
        {
            return;
        }
        _data = data;
        if (data != null)
        {
            // Positions, icon size and label colour are reset on every fill, so a reused row does
            // not keep the layout from its previous data.
            spr.transform.localPosition = new Vector3(-125, 0, 0);
            label.transform.localPosition = new Vector3(-105, 0, 0);
            NIcon.width = NIcon.height = 60;
            Rank.color = GameData.Green;
            if (PlayerManager.instance.curRoomType == GameType.Normal)
            {
                if (RankSprite != null)
                {
                    if (data.Rank > 0 && data.Rank <= 3)
                    {
                        RankSprite.gameObject.SetActive(true);
                        switch (data.Rank)
                        {
                            case 1:
                                RankSprite.spriteName = "diyi";
                                RankSprite.transform.localPosition = new Vector3(0, 6, 0);
                                break;
                            case 2:
                                RankSprite.spriteName = "dier";
                                RankSprite.transform.localPosition = new Vector3(0, 1.46f, 0);
                                break;
                            case 3:
                                RankSprite.spriteName = "disan";
                                RankSprite.transform.localPosition = new Vector3(0, 1.46f, 0);
                                break;
                        }
                        RankSprite.MakePixelPerfect();
                        Rank.color = GameData.White;
                    }
                    else
                    {
                        RankSprite.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (RankSprite != null)
                {
                    RankSprite.gameObject.SetActive(false);
                }
            }

            // A rank of 0 is shown as "--" rather than as the number.
            if(data.Rank == 0)
            {
                Rank.text = "--";
            }
            else
            {
                Rank.text = data.Rank.ToString();
            }
            // With a team, the role is prefixed with the corp name in brackets. If the corp name
            // is empty, the localized text keyed by the team ID is used, so TeamID 7 with an empty
            // corp gives "[text for 7]CurName". Without a team, only CurName is shown.
            Role.text = data.TeamID > 0 ? string.Format("[{0}]{1}", data.CorpName.Length > 0 ? data.CorpName : LanguageManager.GetLanguage(data.TeamID.ToString()), data.CurName) : data.CurName;
            // The trimmed name is written back onto the data object, so the caller's data changes
            // too.
            data.UserName = UICenter.Trim(data.UserName,true);
            NameItem.SetInfo(data.VipCard, data.VipLevel, data.UserName, data.Icon, data.PassIcon);

            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            coutntryItem.Rend(data.CountryId, data.CityId, string.Empty);
            Wight.text = QQMath.GetWight((float)data.Wight);
            EatNum.text = data.eatNum.ToString();
            DouNum.text = data.douNum.ToString();
            Info.gameObject.SetActive(true);
            this.MvpGO.SetActive(data.isMvp);
        }
        else
        {
            Info.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first Transform with a matching name, in the order GetComponentsInChildren
    /// returns them. The search includes trans itself and inactive descendants; it returns null
    /// when nothing matches.
    /// </summary>
    public Transform Find(Transform trans, string fname)
    {
        Transform[] _mTrans = trans.GetComponentsInChildren<Transform>(true);
        foreach (Transform mtrans in _mTrans)
        {
            if (mtrans.name == fname)
            {
                return mtrans;
            }
        }
        return null;
    }
}
