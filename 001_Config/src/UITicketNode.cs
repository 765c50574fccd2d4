/*
 * One entry in a ticket shop list. Awake binds twelve UIReference slots, and the enable and
 * disable hooks keep a single click handler on the buy button. Initialize takes a ShopConfig and
 * finds how many times it was already taken in FlashStartUIPopPanel's ticket list. From that it
 * sets isValid and isFree, and it picks which price or diyongquan text to show. OnBtnClick reads
 * those same flags to either call TicketUIPanel (Request or Confirm) or show a message, so
 * Initialize must run before the button is usable.
 */
using UnityEngine;
using Config;
using Config.ConfigObj;

public class UITicketNode : MonoBehaviour
{
    private UILabel m_lbTimes; //已经兑换的次数

    private UITexture m_spIcon;

    private UILabel m_lbName;//名字
    private Transform m_transCurrency;//消费的钱的面板

    private UILabel m_lbCurrency;

    private UISprite m_spCurrency;

    private UISprite m_spM;//批量

    private ShopConfig m_conf;
    UIReference uiR;
    private UILabel m_lbTakeTimesDes;

    public ShopConfig Conf
    {
        get { return m_conf; }
    }

    private UISprite m_spObtainBG;

    private bool isFree;
    private bool isValid;
    private UILabel diyongquan;
    private UILabel mTicketTypeDes;

    void Awake()
    {
        uiR = GetComponent<UIReference>();
        m_spIcon = uiR.ObjectList[0].GetComponent<UITexture>();
        m_lbName = uiR.ObjectList[1].GetComponent<UILabel>();
        m_transCurrency = uiR.ObjectList[2].transform;

        m_lbCurrency = uiR.ObjectList[3].GetComponent<UILabel>();
        // Awake subscribes once; OnEnable, which follows, removes before adding, so the handler is
        // not attached twice.
        MyUIButtonListener.Get(uiR.ObjectList[4]).onClick += OnBtnClick;
        m_spM = uiR.ObjectList[5].GetComponent<UISprite>();
        m_lbTimes = uiR.ObjectList[6].GetComponent<UILabel>();
        m_lbTakeTimesDes = uiR.ObjectList[7].GetComponent<UILabel>();
        m_spObtainBG = uiR.ObjectList[8].GetComponent<UISprite>();
        m_spCurrency = uiR.ObjectList[9].GetComponent<UISprite>();
        mTicketTypeDes = uiR.ObjectList[10].GetComponent<UILabel>();
        diyongquan = uiR.ObjectList[11].GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // Removing first keeps exactly one subscription however many times the node is enabled.
        MyUIButtonListener.Get(uiR.ObjectList[4]).onClick -= OnBtnClick;
        MyUIButtonListener.Get(uiR.ObjectList[4]).onClick += OnBtnClick;
    }

    void OnDisable()
    {
        MyUIButtonListener.Get(uiR.ObjectList[4]).onClick -= OnBtnClick;
    }

    private void OnBtnClick(GameObject go)
    {
        // Clicks are ignored while TicketUIPanel's isRequestOk is false.
        if (TicketUIPanel.instance.isRequestOk == false) return;
        // The node is recorded as current before any request or confirmation, so TicketUIPanel
        // knows which ticket is meant.
        TicketUIPanel.instance.m_currentNode = this;
        if (isFree)
        {
            if (isValid)
                TicketUIPanel.instance.Request(true);
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1764"), PopMessageUIItem.PopType.Success);
            }
        }
        else
        {
            if (isValid)
            {
                //SelfCheck，财务确认长期不删除
                if (UINetData.Instance.DiYongQuanCount <= 0)
                {
                    // With a DiYongQuanCount of zero or less the purchase goes through Confirm
                    // with this node; otherwise Request(false, 1) is sent with no confirmation
                    // step.
                    TicketUIPanel.instance.Confirm(this);
                }
                else
                {
                    TicketUIPanel.instance.Request(false, 1);
                }
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage("1717"), PopMessageUIItem.PopType.Success);
            }
        }

    }

    public void Initialize(ShopConfig conf)
    {
        m_conf = conf;

        // Cleared first because only the MoneyType 2 branch with a positive DiYongQuanCount fills
        // it, and a reused node would otherwise keep old text.
        diyongquan.text = string.Empty;

        m_lbName.text = LanguageManager.GetLanguage("1751", conf.PurchaseNum);
        m_spIcon.mainTexture = ResManager.GetResouse<Texture2D>(conf.Icon);
        m_spIcon.MakePixelPerfect();

        // The price panel is hidden by default; only the priced branches below show it again.
        m_transCurrency.gameObject.SetActive(false);

        usercmd.RetTicketList.TicketNode node = null;
        int curIndex = -1;

        // A positive PurchaseTimes is a limit. The label starts full and, if a matching server
        // node exists, shows what is left: limit 3 with Num 1 gives "2/3".
        if (conf.PurchaseTimes > 0)
        {
            m_lbTimes.text = conf.PurchaseTimes + "/" + conf.PurchaseTimes;

            // This is a linear search by Id. node is reset to null on each miss, so after the loop
            // it is null unless a match was found.
            for (int i = 0; i < FlashStartUIPopPanel.instance.ListItems.Tickets.Count; i++)
            {
                node = FlashStartUIPopPanel.instance.ListItems.Tickets[i];
                if ((long)node.Id == conf.Id)
                {
                    m_lbTimes.text = (conf.PurchaseTimes - node.Num) + "/" + conf.PurchaseTimes;
                    // curIndex is the used count; it stays -1 when no node matches or there is no
                    // limit.
                    curIndex = (int)node.Num;
                    break;
                }

                node = null;
            }
        }
        else
        {
            m_lbTimes.text = string.Empty;
        }

        Debuger.Log(curIndex + ", " + conf.PurchaseTimes + ", " + conf.Money);

        isFree = false;
        // Limit 3 with Num 3 gives 3 < 3, so the ticket is not valid; with no match, -1 < 3 makes
        // it valid. An unlimited ticket (0) with -1 is also valid.
        isValid = curIndex < conf.PurchaseTimes;
        m_spObtainBG.spriteName = isValid ? "bg_yuanlv" : "bg_yuanlvg";

        // A zero price makes the ticket free whatever its MoneyType, because this case is checked
        // first.
        if (conf.Money == 0)
        {
            isFree = true;
            m_transCurrency.gameObject.SetActive(false);
            m_lbTakeTimesDes.text = LanguageManager.GetLanguage("1752");
            mTicketTypeDes.text = LanguageManager.GetLanguage("1728");
        }
        else if (conf.MoneyType == 1)
        {
            m_transCurrency.gameObject.SetActive(true);
            ShopConfig.GetMoneySpriteName(1, m_spCurrency);
            m_lbCurrency.text = conf.Money.ToString();
            m_lbTakeTimesDes.text = LanguageManager.GetLanguage("1753");
            mTicketTypeDes.text = string.Empty;
        }
        else if (conf.MoneyType == 2)
        {
            // With a positive DiYongQuanCount the price is hidden and the count is appended to
            // language text 7973; otherwise the type 2 price is shown.
            m_lbTakeTimesDes.text = LanguageManager.GetLanguage("1753");
            //SelfCheck，财务确认长期不删除
            if (UINetData.Instance.DiYongQuanCount <= 0)
            {
                m_transCurrency.gameObject.SetActive(true);
                ShopConfig.GetMoneySpriteName(2, m_spCurrency);
                m_lbCurrency.text = conf.Money.ToString();
                mTicketTypeDes.text = string.Empty;
            }
            else
            {
                m_transCurrency.gameObject.SetActive(false);
                mTicketTypeDes.text = LanguageManager.GetLanguage(7972);
                diyongquan.text = LanguageManager.GetLanguage(7973) + UINetData.Instance.DiYongQuanCount;
            }
        }
        else if (conf.MoneyType == 7)
        {
            m_transCurrency.gameObject.SetActive(true);
            ShopConfig.GetMoneySpriteName(7, m_spCurrency);
            m_lbCurrency.text = conf.Money.ToString();
            m_lbTakeTimesDes.text = LanguageManager.GetLanguage("1753");
            mTicketTypeDes.text = string.Empty;
        }
        else
        {
            // Any other money type leaves both descriptions empty and the price panel hidden.
            m_lbTakeTimesDes.text = string.Empty;
            mTicketTypeDes.text = string.Empty;
        }
    }
}
