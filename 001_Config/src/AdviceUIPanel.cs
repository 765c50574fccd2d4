/*
 * Collects a feedback message, an optional photo and QQ or phone contacts, then sends them to the
 * server with build, account and device details. Show picks the mode through mType: 1 and 2 set
 * different hint, title and success texts, and mode 2 also posts an item into chat. With a photo,
 * the form first uploads it through DXUpload and sends the returned url; without one, the url is
 * empty. The panel closes only after the server reports code 0, so a failed send leaves the
 * entered text in place.
 */
using UnityEngine;

public class AdviceUIPanel : BaseUIPanel
{
    public static AdviceUIPanel Instance { get; private set; }
    private UIInput AdviceInput;
    private UIInput QQInput;
    private UIInput TelInput;
    private UITexture MyPhoto;
    private UILabel Title;
    /// <summary>
    /// Form mode chosen by Show; values other than 1 or 2 keep the prefab's texts and show no
    /// success message.
    /// </summary>
    private int mType;

    private static void Init()
    {
        if (Instance == null)
        {
            GameObject go = ResManager.GetGameObj("AdviceUIPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Instance = go.AddComponent<AdviceUIPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    public static void Show(int type = 1)
    {
        Init();
        // Set before Open because Open reads it to choose the texts.
        Instance.mType = type;
        Instance.Open();
    }

    /// <summary>
    /// Each call builds another floating button at (525, 100) that opens the form in mode 1.
    /// </summary>
    private static void InitBtn()
    {
        GameObject go = ResManager.GetGameObj("AdviceUIBtn");
        go.transform.parent = UICenter.instance.Root;
        go.transform.localPosition = new Vector3(525, 100, 0);
        go.transform.localScale = Vector3.one;
        go.AddComponent<MyUIButtonListener>().onClick = (goObj) => { Show(); };
        LanguageManager.FilterUILable(go.transform);
    }

    public static void ShowBtn()
    {
        InitBtn();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference tUIReference = GetComponent<UIReference>();
        if (tUIReference != null)
        {
            AdviceInput = tUIReference.ObjectList[0].GetComponent<UIInput>();
            tUIReference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (SubmitClick);
            tUIReference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (AddPhoto);
            MyPhoto = tUIReference.ObjectList[3].GetComponent<UITexture>();

            tUIReference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) { Close(); };
            tUIReference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) { Close(); };
            QQInput = tUIReference.ObjectList[6].GetComponent<UIInput>();
            QQInput.value = string.Empty;
            QQInput.defaultText = string.Empty;
            TelInput = tUIReference.ObjectList[7].GetComponent<UIInput>();
            TelInput.value = string.Empty;
            TelInput.defaultText = string.Empty;
            Title = tUIReference.ObjectList[8].GetComponent<UILabel>();
        }
    }

    public override void Open()
    {
        base.Open();
        // Clears any photo left from an earlier opening.
        MyPhoto.mainTexture = null;
        switch (mType)
        {
            case 1:
                AdviceInput.defaultText = LanguageManager.GetLanguage(4410);
                Title.text = LanguageManager.GetLanguage(4411);
                break;
            case 2:
                AdviceInput.defaultText = LanguageManager.GetLanguage(7949);
                Title.text = LanguageManager.GetLanguage(7946);
                break;
            default:
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(this.gameObject);
    }

    private void SubmitClick(GameObject obj)
    {
        if (string.IsNullOrEmpty(AdviceInput.value))
        {
            PopMessageUIItem.Show(4430);
            return;
        }
        if (MyPhoto.mainTexture != null)
        {
            Loom.QueueOnMainThread(() =>
            {
                // RealSubmit runs in the upload callback with the returned url, and it reads the
                // input's text as it is at that moment.
                DXUpload.Upload((Texture2D)MyPhoto.mainTexture, delegate(string url) { RealSubmit(AdviceInput.value, url); }, 2);
            });
        }
        else
        {
            RealSubmit(AdviceInput.value, string.Empty);
        }
        
    }

    #region 反馈拍照

    public void AddPhoto(GameObject go)
    {
        // The picker's callback shows the chosen texture in the form, and SubmitClick later finds
        // it there.
        AdvicePhotoPanel.Show(delegate(Texture2D tex) { MyPhoto.mainTexture = tex; });
    }

    private void RealSubmit(string text, string url)
    {
        if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(url))
        {
            PopMessageUIItem.Show(4430);
            return;
        }
        string tmpUserContact = string.Empty;
        // Contacts are joined with no separator, so QQ 123 and phone 456 give "QQ:123Tel:456";
        // empty fields add nothing.
        if (QQInput.value.Length > 0)
        {
            tmpUserContact = tmpUserContact + "QQ:" + QQInput.value;
        }
        if (TelInput.value.Length > 0)
        {
            tmpUserContact = tmpUserContact + "Tel:" + TelInput.value;
        }
        // The network is reported as "WiFi" only when it is reachable over a local network, and
        // every other state, including no connection, is sent as "2G/3G/4G". Commas are trimmed
        // only from the ends of the device model.
        NetworkUpdater.instance.AddAdvice(delegate(usercmd.RetErrorMsg err) 
        {
            if (err.RetCode == 0)
            {
                switch (mType)
                {
                    case 1:
                        PopMessageUIItem.Show(4412);
                        break;
                    case 2:
                        PopMessageUIItem.Show(7947);
                        chatspace.ChatModule.OnRetChatItem(chatspace.DataConvert.QuestionSuccToChatItem());
                        break;
                    default:
                        break;
                }
                Close();
            }
        }, mType, text, url, Driver.VERSION, LocalDataManager.ID, LocalDataManager.PlayerAccount, SystemInfo.deviceModel.Trim(','), Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WiFi" : "2G/3G/4G", tmpUserContact);
    }
    #endregion
}
