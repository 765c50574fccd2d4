/*
 * Pops up a notice once a membership card has been unlocked, showing the card's name, picture,
 * duration and expiry date. Show requests the current membership record, stores it in the static
 * Info and copies card, level and experience into the cached player details. It then opens the
 * popup and asks the purchase and info panels to refresh. Open relies on Info already being set,
 * and Close destroys the object, so each Show builds a fresh popup.
 */
using System;
using UnityEngine;
using usercmd;
using Config.ConfigObj;
using static Config.ConfigObj.VIPConfig;

/// <summary>
/// VIP卡解锁弹窗
/// </summary>
public class VIPUnlockPopPanel : BaseUIPopPanel
{
    private static VIPUnlockPopPanel instance;
    private GameObject BackBG;
    private UILabel VipNameLabel;
    private UILabel VipTimeLabel;
    private UITexture CardTexture;
    private UILabel CardTimeLabel;
    private UILabel CardNameLabel;

    private GameObject JinKaEffect;
    private GameObject YinSeEffect;

    /// <summary>
    /// Picks which card the popup presents: 2 shows the first card's name, picture and configured
    /// day count, and 3 shows the second card's; any other value leaves those widgets as they are
    /// in the prefab.
    /// </summary>
    public static int VIPType = 2;

    public static VIPUnlockPopPanel Instant
    {
        get { return instance; }
    }
    static VipInfo Info = null;
    /// <summary>
    /// 初始化
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {
            GameObject obj = ResManager.GetGameObj("VIPUnlockPopPanel");
            obj.transform.parent = UICenter.instance.Root;
            // Placed at z -100 under the UI root rather than at zero.
            obj.transform.localPosition = new Vector3(0f, 0, -100);
            obj.transform.localScale = Vector3.one;
            instance = obj.AddComponent<VIPUnlockPopPanel>();
            LanguageManager.FilterUILable(obj.transform);
        }
    }
    public static void Show()
    {
        NetworkUpdater.instance.HttpReqVipInfo(delegate (RetVipInfo vip, RetErrorMsg err) {
            if (vip == null)
            {
                return;
            }
            Info = vip.Info;
            // Copied into the cached player details, so other screens reading them see the new
            // card, level and experience.
            UINetData.Instance.SelfPlayerDetailInfo.VipCard = Info.VipCard;
            UINetData.Instance.SelfPlayerDetailInfo.VipLevel = Info.VipLevel;
            UINetData.Instance.SelfPlayerDetailInfo.VipExp = Info.VipExp;
            Init();
            instance.Open();
            BuyVIPUIPanel.RefreshUI();
            // Does nothing when the info panel is hidden or not created.
            VIPInfoUIPanel.RefreshUI();
        });
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIReference r = base.GetComponent<UIReference>();
        if (r != null)
        {
            BackBG = r.ObjectList[0];
            BackBG.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                this.Close();
            };
            VipNameLabel = r.ObjectList[1].GetComponent<UILabel>();
            VipTimeLabel = r.ObjectList[2].GetComponent<UILabel>();
            CardTexture = r.ObjectList[3].GetComponent<UITexture>();
            CardTimeLabel = r.ObjectList[4].GetComponent<UILabel>();
            CardNameLabel = r.ObjectList[5].GetComponent<UILabel>();
            JinKaEffect = r.ObjectList[6];
            YinSeEffect = r.ObjectList[7];
            // Both effects start hidden so that Open turns on only the one for the chosen card.
            JinKaEffect.SetActive(false);
            YinSeEffect.SetActive(false);
        }
    }

    public override void Open()
    {
        base.Open();
        // Expiry is server time plus VipTime seconds; the date sits in a [99ff00] colour span
        // inside text tinted [f8ffe0], using NGUI colour tags.
        DateTime dt = UINetData.SeverTime.AddSeconds(Info.VipTime);
        SoundManager.instance.PlayEvent("Pay_Member", true);
        VipTimeLabel.text = "[f8ffe0]" + string.Format(LanguageManager.GetLanguage(4225, string.Format("[-][99ff00]{0}[-]", dt.ToString("yyyy/MM/dd"))));
        VipNameLabel.text = LanguageManager.GetLanguage(7955);
        if (VIPType == 2)
        {
            if (YinSeEffect != null)
            {
                YinSeEffect.SetActive(true);
            }
            CardNameLabel.text = LanguageManager.GetLanguage(4879);
            CardTexture.mainTexture = ResManager.GetResouse<Texture2D>("ka_1");
            VIPCardConfig VIPCard1 = VIPConfig.GetVIPCard(1);
            CardTimeLabel.text = LanguageManager.GetLanguage(4881, VIPCard1.daynum);
            
        }
        else if (VIPType == 3)
        {
            if (JinKaEffect != null)
            {
                JinKaEffect.SetActive(true);
            }
            CardNameLabel.text = LanguageManager.GetLanguage(4880);
            CardTexture.mainTexture = ResManager.GetResouse<Texture2D>("ka_2");
            VIPCardConfig VIPCard2 = VIPConfig.GetVIPCard(2);
            // The duration text is passed as a fixed string rather than read from the card config.
            CardTimeLabel.text = LanguageManager.GetLanguage(4881, "31x12");
        }
    }

    public override void Close()
    {
        base.Close();
        // Destroying the object makes the static instance compare as null, so the next Init builds
        // a new popup.
        Destroy(gameObject);
    }
}
