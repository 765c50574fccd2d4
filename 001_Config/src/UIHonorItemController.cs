/*
 * Two list-row components find their child widgets by name in Awake and fill them in Initialize,
 * so Awake must run before Initialize. UIGiftNode shows one received gift: its time, the shop
 * item's icon and name, and a clickable line naming the account. UIHonorItemController shows one
 * season's honor: the season, a medal icon or a small level badge, a title and the rank.
 */
using UnityEngine;
using usercmd;

public class UIGiftNode : MonoBehaviour
{
    private UILabel m_lbDate;
    private UITexture m_texIcon;
    private UILabel m_lbName;
    private UILabel m_lbWhoPresent;

    void Awake()
    {
        m_lbDate = transform.Find("Date").GetComponent<UILabel>();
        m_texIcon = transform.Find("Icon").GetComponent<UITexture>();
        m_lbName = transform.Find("Name").GetComponent<UILabel>();
        m_lbWhoPresent = transform.Find("Whopresent").GetComponent<UILabel>();
    }
    /// <summary>
    /// The icon and the name both come from ShopConfig.getEquip for the gift's WidgetId. Account
    /// fills both placeholders of text 1682, and the added link carries node.Id.
    /// </summary>
    public void Initialize(RetGiftList.GiftNode node)
    {
        m_lbDate.text = QQMath.FormatUnixTime(node.Time.ToString());
        m_texIcon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip((int)node.WidgetId).Icon);
        m_lbName.text = Config.ConfigObj.ShopConfig.getEquip((int)node.WidgetId).Name;
        m_lbWhoPresent.text = string.Format(LanguageManager.GetLanguage("1682"), node.Account, node.Account);
        m_lbWhoPresent.transform.gameObject.AddComponent<LinkOnClick>().UserID = node.Id;
    }
}

public class UIHonorItemController : MonoBehaviour
{
    private UILabel m_lbSeason;
    private UISprite m_sp;
    private UILabel m_lbTitle;
    private UILabel m_lbRanking;
    private UISprite BGsprite;

    void Awake()
    {
        BGsprite = transform.Find("BG").GetComponent<UISprite>();
        m_lbSeason = transform.Find("Season").GetComponent<UILabel>();
        m_sp = transform.Find("Icon").GetComponent<UISprite>();
        m_lbTitle = transform.Find("Title").GetComponent<UILabel>();
        m_lbRanking = transform.Find("Rank").GetComponent<UILabel>();
    }
    public void Initialize(HonorPage.HonorItemInfo info)
    {
        m_lbSeason.text = string.Format(LanguageManager.GetLanguage("1635"), info.Season);
        // A medal above 0 shows its icon. Otherwise a LevelBigItem at half scale, 10 units below
        // the row's origin, shows Level and Score instead.
        if (info.Medal > 0)
        {
            m_sp.enabled = true;
            m_sp.spriteName = Config.ConfigObj.HonorConfig.GetHonorIconByID((int)info.Medal);
        }
        else
        {
            m_sp.enabled = false;
            LevelBigItem item = LevelBigItem.Create(transform);
            item.transform.localPosition = new Vector3(0, -10, 0);
            item.transform.localScale = Vector3.one * 0.5f;
            item.InitInfo((int)info.Level, (int)info.Score);
        }
        // The title follows the same choice, using the medal's name key or else the level's name
        // key, and both are resolved through LanguageManager.
        m_lbTitle.text = LanguageManager.GetLanguage(info.Medal > 0 ? Config.ConfigObj.HonorConfig.GetHonorDicNameByID((int)info.Medal) : Config.ConfigObj.LevelConfig.GetNameByID((int)info.Level));
        // Ranks 1 to 100 show text 118 followed by the number, so 7 gives that text plus "7". Any
        // other value shows text 1681.
        if (info.Rank > 0 && info.Rank <= 100)
        {
            m_lbRanking.text = LanguageManager.GetLanguage("118") + info.Rank.ToString();
        }
        else {
            m_lbRanking.text = LanguageManager.GetLanguage("1681");
        }

        // The background tint depends on the open screen: one colour in the PersonalCenter screen
        // and another everywhere else.
        if (UICenter.instance.CurUIPanel != UIPanelType.PersonalCenter)
            BGsprite.color = new Color(206f / 255f, 245f / 255f, 171f / 255f);
        else
            BGsprite.color = new Color(247f / 255f, 254f / 255f, 223f / 255f);
    }
}
