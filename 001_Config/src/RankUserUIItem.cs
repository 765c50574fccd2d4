/*
 * Binds one ranking entry (RankUserInfo) to a list row's widgets and reports the row's size to a
 * grid. Init looks up the child widgets by path and must run before Data is assigned, because the
 * setter writes to those fields without null checks. The setter reads RankPanel.Instance's
 * menuIndex and dataIndex to choose between a team layout (ZD_FenSi, ZD_JiFen) and a personal
 * layout. It then fills the rank, the counts, the level and the rank-change marker. GetCellWidth
 * and GetCellHeight take the cell size from the background sprite BK.
 */
using UnityEngine;

public class RankUserUIItem : BaseItem
{
    #region 组件
    public UISprite BK;
    public UISprite Sex;
    public UITexture NIcon;//自定义头像使用上传的
    public UISprite Icondi;//头像底
    public static string bkTexSprite = "liebiao";
    public PlayerNameItem NameItem;
    public UILabel UserName;
    public UILabel AddNUm;
    public UILabel AllNum;
    public UILabel OtherNum;
    private RankUserButton select;
    private LevelItem Level;
    /// <summary>
    /// 战队头像
    /// </summary>
    public UITexture ZDIconSp;
    /// <summary>
    /// 战队框fenshu
    /// </summary>
    public UITexture ZDKuangSp;
    /// <summary>
    /// 战队名字
    /// </summary>
    public UILabel ZDNameLabel;
    /// <summary>
    /// 队长名字
    /// </summary>
    public UILabel ZDTeamLeaderLabel;
    /// <summary>
    /// 战队页签的奖杯底图
    /// </summary>
    public GameObject ZDCup;
    /// <summary>
    /// 个人页签的
    /// </summary>
    public GameObject Quanqi;
    /// <summary>
    /// 名次
    /// </summary>
    public UILabel Rank;
    /// <summary>
    /// 升降排名
    /// </summary>
    public UILabel UpdownLabel;
    /// <summary>
    /// 升降箭头
    /// </summary>
    public UISprite UpdownIcon;
    public GameObject PeopleObj;
    public GameObject ZDObj;
    #endregion

    /// <summary>
    /// Picks one of two background sprites, but the Data setter later overwrites BK.spriteName from
    /// the rank's parity, so whichever runs last decides.
    /// </summary>
    public bool IsEven
    {
        set { BK.spriteName = value ? "haoyou2" : "haoyou3"; }
    }

    /// <summary>
    /// Widgets are resolved from fixed child paths under "People" and "Rank"; if a path is renamed
    /// in the prefab, Find returns null and the following call throws. The helper components are
    /// added when absent.
    /// </summary>
    public override void Init()
    {
        select = NGUITools.AddMissingComponent<RankUserButton>(this.gameObject);
        BK = transform.GetComponent<UISprite>();
        Sex = transform.Find("People/Sex").gameObject.GetComponent<UISprite>();
        NIcon = transform.Find("People/Icon").gameObject.GetComponent<UITexture>();
        Icondi = transform.Find("People/Icondi").gameObject.GetComponent<UISprite>();
        UserName = transform.Find("People/UserName").gameObject.GetComponent<UILabel>();
        NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(transform.Find("People/PlayerNameItem").gameObject);
        AddNUm = transform.Find("People/AddNum").gameObject.GetComponent<UILabel>();
        AllNum = transform.Find("People/EatNum").gameObject.GetComponent<UILabel>();
        OtherNum = transform.Find("People/OtherNum").gameObject.GetComponent<UILabel>();
        Level = NGUITools.AddMissingComponent<LevelItem>(transform.Find("People/Level").gameObject);
        Quanqi = transform.Find("People/ChuanQiSp").gameObject;
        ZDIconSp = transform.Find("People/ZD/ZDIconSp").GetComponent<UITexture>();
        ZDKuangSp = transform.Find("People/ZD/ZDKuangSp").GetComponent<UITexture>();
        ZDCup = transform.Find("People/ZD/ZDCupSp").gameObject;
        Rank = transform.Find("Rank/RankLabel").gameObject.GetComponent<UILabel>();
        UpdownLabel = transform.Find("Rank/UpdownLabel").gameObject.GetComponent<UILabel>();
        UpdownIcon = transform.Find("Rank/UpdownIcon").gameObject.GetComponent<UISprite>();
    }

    public override BaseItemData Data
    {
        get { return data; }

        set
        {
            // A null assignment is ignored and the row keeps showing its previous entry.
            if (value == null)
            {
                return;
            }
            // An entry equal to the current one skips the whole refresh, so a change of
            // RankPanel's menu alone does not re-layout the row.
            if (data != null &&
                value.Equals(data))
            {
                return;
            }
            data = value;
            RankUserInfo info = (RankUserInfo)value;
            bool isZD = false;
            // Only the two ZD menu types use the team layout; every other menu gets the personal
            // layout.
            if (RankPanel.Instance.menuIndex == RankPanel.MenuType.ZD_FenSi || RankPanel.Instance.menuIndex == RankPanel.MenuType.ZD_JiFen)
            {
                isZD = true;
            }
            if (isZD)
            {
                select.Button = RankUserButton.ButtonType.SelectZD;
                NameItem.Reset();
                // ZDIconSp is only updated when the download callback runs, so if it runs later a
                // reused row shows its previous icon until then.
                DXLoad.instance.DownLoadZhanDuiIcon((int)info.Icon, info.PassIcon, (texture) => {
                    ZDIconSp.mainTexture = texture;
                });
                // The frame texture name is built from Scores, e.g. Scores 3 gives "zdbox_3".
                ZDKuangSp.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + info.Scores, null);
                UserName.text = UICenter.Trim(info.ZDName, true);
                UserName.transform.localPosition = new Vector3(186,UserName.transform.localPosition.y,UserName.transform.localPosition.z);
                OtherNum.text = info.UserName;
                ZDIconSp.gameObject.SetActive(true);
                ZDKuangSp.gameObject.SetActive(true);
                // Sex is hidden by scaling to zero rather than deactivating it, and the personal
                // branch restores scale one, so the two branches must keep their toggles paired.
                Sex.transform.localScale = Vector3.zero;
                NIcon.gameObject.SetActive(false);
                Icondi.gameObject.SetActive(false);
            }
            else
            {
                select.Button = RankUserButton.ButtonType.Select;
                Sex.spriteName = ResNameTool.GetSex((int)info.Sex);
                // In the personal layout the name goes through NameItem and UserName's text is
                // left as it was; the team branch writes UserName and resets NameItem instead.
                NameItem.SetInfo(info.VipCard,info.VipLevel, UICenter.Trim(info.UserName, true), info.Icon, info.PassIcon);
                UserName.transform.localPosition = new Vector3(229,UserName.transform.localPosition.y,UserName.transform.localPosition.z);
                OtherNum.text = info.Position;
                ZDIconSp.gameObject.SetActive(false);
                ZDKuangSp.gameObject.SetActive(false);
                Sex.transform.localScale = Vector3.one;
                NIcon.gameObject.SetActive(true);
                Icondi.gameObject.SetActive(true);
               
            }
            Rank.text = info.Rank.ToString();
            
            // Zero or negative counts show an empty label, e.g. Add 0 shows nothing and Add 12
            // shows "12".
            AddNUm.text = info.Add > 0 ? info.Add.ToString() : string.Empty;
            AllNum.text = info.All > 0 ? info.All.ToString() : string.Empty;
            select.SetId(info.ID);

            // A Level below 10000 shows the level widget and also clears AddNUm, overriding the
            // value just set; 10000 or more hides the level widget.
            if (info.Level < 10000)
            {
                Level.gameObject.SetActive(true);
                Level.SetInfo(info.Level, info.Scores);
                AddNUm.text = string.Empty;
            }
            else
            {
                Level.gameObject.SetActive(false);
            }
            // RankChange 0 and int.MaxValue both hide the marker. A negative value shows in red
            // with the arrow unrotated, and a positive one shows in green with the arrow turned
            // 180 degrees; e.g. -3 shows a red "3".
            if(info.RankChange==0)
            {
                UpdownLabel.gameObject.SetActive(false);
                UpdownIcon.gameObject.SetActive(false);
            }
            else if(info.RankChange==int.MaxValue)
            {
                UpdownLabel.gameObject.SetActive(false);
                UpdownIcon.gameObject.SetActive(false);
            }
            else if(info.RankChange<0)
            {
                UpdownLabel.gameObject.SetActive(true);
                UpdownIcon.gameObject.SetActive(true);
                UpdownLabel.text = Mathf.Abs(info.RankChange).ToString();
                UpdownIcon.transform.localRotation = Quaternion.identity;
                UpdownIcon.color = new Color(255/255f,0,0);
                UpdownLabel.color = new Color(255 / 255f, 0, 0);
            }
            else if (info.RankChange > 0)
            {
                UpdownLabel.gameObject.SetActive(true);
                UpdownIcon.gameObject.SetActive(true);
                UpdownLabel.text = Mathf.Abs(info.RankChange).ToString();
                UpdownIcon.transform.localRotation =  Quaternion.Euler(0,0,180);
                UpdownIcon.color = new Color(121 / 255f, 255 / 255f, 62 / 255f);
                UpdownLabel.color = new Color(121 / 255f, 255 / 255f, 62 / 255f);
            }
            
            // ZD_JiFen shows ZDCup and Level with DataType.Current shows Quanqi; both cases
            // left-align AllNum at x 931.1. All other cases hide both icons and right-align AllNum
            // at x 988.15.
            if (RankPanel.Instance.menuIndex == RankPanel.MenuType.ZD_JiFen
                || (RankPanel.Instance.menuIndex == RankPanel.MenuType.Level && RankPanel.Instance.dataIndex==RankPanel.DataType.Current))
            {
                
                ZDCup.SetActive(RankPanel.Instance.menuIndex == RankPanel.MenuType.ZD_JiFen);
                // Reads ZDCup's new state, so it must follow the line above.
                Quanqi.SetActive(!ZDCup.activeSelf);
                AllNum.pivot = UIWidget.Pivot.Left;
                AllNum.transform.localPosition = new Vector3(931.1f, -31, 0);
            }
            else
            {
                ZDCup.SetActive(false);
                Quanqi.SetActive(false);
                AllNum.pivot = UIWidget.Pivot.Right;
                AllNum.transform.localPosition = new Vector3(988.15f, -31, 0);
            }
            // This comes after the Level check, so ZD_FenSi with Month always ends with AddNUm
            // empty.
            if (RankPanel.Instance.menuIndex == RankPanel.MenuType.ZD_FenSi &&
                RankPanel.Instance.dataIndex==RankPanel.DataType.Month)
            {
                AddNUm.text = string.Empty;
            }
            // Rank parity picks the sprite, e.g. rank 4 gives "xjm_1" and rank 7 gives "xjm_2".
            BK.spriteName = info.Rank % 2 == 0 ? "xjm_1" : "xjm_2";
        }
    }

    /// <summary>
    /// Returns 0 while BK is unset, e.g. before Init.
    /// </summary>
    public override int GetCellWidth()
    {
        if (BK == null)
        {
            return 0;
        }
        return BK.width;
    }

    public override int GetCellHeight()
    {
        if (BK == null)
        {
            return 0;
        }
        // Adds 2 to the sprite height, e.g. a 100-pixel background gives a 102-pixel cell.
        return BK.height + 2;
    }
}
