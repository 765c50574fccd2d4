/*
 * Shows a ban or restriction notice built from a JSON payload, with a live countdown until the
 * restriction ends. Show stores the notice type and JSON text. Open then parses TTL, Days and
 * Reason, maps the reason to a text key and fills the message template chosen by type. Update
 * counts TTL down every frame and closes the panel at zero.
 */
using LitJson;
using UnityEngine;
using usercmd;
public class ForbedonTips : BasePanel
{
    static ForbedonTips minstance;
    UIReference r;
    UILabel Title;
    UILabel TextLable;
    UISprite Back;
    UILabel CountDown;
    int type;
    string text;
    /// <summary>
    /// Seconds left, read from the payload's TTL and reduced by frame time in Update.
    /// </summary>
    float TTLtime = 0.0f;
    public static void Init()
    {
        if (minstance == null)
        {
            GameObject go = ResManager.GetGameObj("ForbedonTips", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0,0,-100f);
            go.transform.localScale = Vector3.one;
            minstance = go.AddComponent<ForbedonTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    public override void Awake()
    {
       
        base.Awake();
        r = this.GetComponent<UIReference>();
        if (r != null)
        {
            Title = r.ObjectList[2].GetComponent<UILabel>();
            TextLable = r.ObjectList[3].GetComponent<UILabel>();
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (g0) => { Close(); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (g0) => { Close(); };
            Back = r.ObjectList[4].GetComponent<UISprite>();
            CountDown = r.ObjectList[5].GetComponent<UILabel>();
        }
        
    }
    public override void Open()
    {
        base.Open();
        BasePanel.curPopTempPanel = this;
        // The text must be a JSON object holding TTL, Days and Reason; Days is inserted into the
        // message as given.
        JsonData o = LitJson.JsonMapper.ToObject(text);
        TTLtime = float.Parse(o["TTL"].ToString());
        string day = o["Days"].ToString();
        int Reason = int.Parse(o["Reason"].ToString());
        // Reasons map to text keys this way: 0 is treated as 1, 1 to 6 add 8015 (so 3 becomes
        // 8018), 7 becomes 8032, and larger values are used as keys directly.
        if (Reason == 0)
        {
            Reason = 1;
        }
        if (Reason < 7)
        {
            Reason = Reason + 8015;
        }
        else if (Reason == 7)
        {
            Reason = 8032;
        }


        // Types 150 and 151 share one template. A type not listed leaves the text label as the
        // prefab has it.
        switch (type)
        {
            case 53://进制创建狐人杀
                TextLable.text = LanguageManager.GetLanguage(8024, LanguageManager.GetLanguage(Reason), day);
                break;
            case 153://此功能已被冻结
                TextLable.text = LanguageManager.GetLanguage(8025, LanguageManager.GetLanguage(Reason), day);
                break;
            case 150://帐号封
                TextLable.text = LanguageManager.GetLanguage(8015, LanguageManager.GetLanguage(Reason), day);
                break;
            case 151://设备封
                TextLable.text = LanguageManager.GetLanguage(8015, LanguageManager.GetLanguage(Reason), day);
                break;
            case 152://ip封
                TextLable.text = LanguageManager.GetLanguage(8014, LanguageManager.GetLanguage(Reason), day);
                break;
        }

    }
    public override void Close()
    {
        
        GameObject.Destroy(this.gameObject);
        
    }
    public override void Update()
    {
        base.Update();
        TTLtime -= Time.deltaTime;
        // The remaining time is truncated to whole seconds for display, so 0.7 seconds left shows
        // as 0.
        CountDown.text = QQMath.GetDefualtTime((int)TTLtime);
        if (TTLtime <= 0)
        {
            Close();
            PopMessageUIItem.Show(8022);
        }
    }
    public static void Show(int type,string text)
    {
        Init();
        minstance.text = text;
        minstance.type = type;
        minstance.Open();
    }
}
