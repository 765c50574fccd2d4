/*
 * Shows a pop-up with a QR code for sharing. The static Show stores id, account, type, context and
 * code on one lazily created instance and opens it. Open encodes those values into a share URL,
 * renders it as a QR texture and fills the three title labels according to the type. Closing
 * destroys the GameObject, so the next Show builds a fresh panel from the prefab. GameQRInfo holds
 * the same fields after the scanner panel parses such a URL back.
 */
using Config;
using UnityEngine;

public class QRCodePopPanel : BasePanel
{
    private static QRCodePopPanel instance;
    private UILabel Title1;
    private UILabel Title2;
    private UILabel Title3;

    private UITexture QRTexture;

    private ulong ID;

    private string Account;

    private int curType;

    private string curContext = string.Empty;

    private string qrcode = string.Empty;

    private static void Init()
    {
        // Unity's null check also treats a destroyed instance as null, so after Close a new panel
        // is loaded and parented under the UI root.
        if (instance == null)
        {
            var go = ResManager.GetGameObj("QRCodePopPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<QRCodePopPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static class QRGetType
    {
        public const int Team = 1;
    }

    public static void Show(int type, ulong id, string account, string context = "", string qrcode = "")
    {
        Init();
        instance.ID = id;
        instance.Account = account;
        instance.curType = type;
        instance.curContext = context;
        instance.qrcode = qrcode;
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        var r = GetComponent<UIReference>();
        if (r != null)
        {
            Title1 = r.ObjectList[0].GetComponent<UILabel>();
            Title2 = r.ObjectList[1].GetComponent<UILabel>();
            Title3 = r.ObjectList[2].GetComponent<UILabel>();
            QRTexture = r.ObjectList[5].GetComponent<UITexture>();

            // The buttons at ObjectList 3 and 4 both only close the panel.
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                this.Close();
            };

            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                this.Close();
            };
        }
    }

    public override void Open()
    {
        curTempPanel = this;
        base.Open();

        // The type becomes the query key for the context. For example, Show(2, 42, "ab", "x")
        // appends ?id=42&Account=ab&2=x&QRCode= to the configured base. Only Account is escaped,
        // and HandleQRText in the scanner splits this same order on '&' and '='.
        var url = ConfigManager.Instance.GetGameConfig("QR_SHARE_URL").Key + "?id=" + ID + "&Account=" + System.Uri.EscapeDataString(Account) + "&" + curType + "=" + curContext + "&QRCode=" + qrcode;

        QRTexture.mainTexture = ShareTool.Instance.CreateQRCode(url);

        switch (curType)
        {
            case 1:
                Title1.text = LanguageManager.GetLanguage(4299);
                Title2.text = LanguageManager.GetLanguage(713, Account);
                Title3.text = LanguageManager.GetLanguage(4301);
                break;
            case 2:
                Title1.text = LanguageManager.GetLanguage(4300);
                Title2.text = Account;
                // Only type 2 moves Title2 and no other case moves it back, so the new position
                // lasts as long as this instance does.
                Title2.transform.localPosition = new Vector3(0, 193, 0);
                Title3.text = LanguageManager.GetLanguage(4302);
                break;
            case 3:
                Title1.text = LanguageManager.GetLanguage(4799);
                Title2.text = Account;
                Title3.text = LanguageManager.GetLanguage(4798);
                break;
            case 4:
                Title1.text = LanguageManager.GetLanguage(4655);
                Title2.text = LanguageManager.GetLanguage(4890,Account);
                Title3.text = LanguageManager.GetLanguage(4889);
                break;
            // Other types still get the QR texture but keep the label text from the prefab.
            default:
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }
}

public class GameQRInfo
{
    public ulong id;
    public string Account = string.Empty;
    public int Type;
    public string Context = string.Empty;
    public string QRCode = string.Empty;
}
