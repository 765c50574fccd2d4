/*
 * Drives the settings popup's three tabs: general options (sound, music, ball quality, mic mode,
 * toggles), skill-button layout, and an in-game option. AddScript binds widgets to fixed slots of
 * the prefab's UIReference.ObjectList and attaches SettingButton817 or MyUIButtonListener
 * handlers, so it must run before Start, which opens the first tab. Each toggle method flips one
 * LocalDataManager value and writes the result back to its widget, so the UI always shows the
 * stored value. The layout tab stores button positions as fractions of a fixed 918-by-80 unit area
 * and sizes as slider value plus 0.5.
 */
using System;
using UnityEngine;
using usercmd;
using System.Timers;

public class SettingPopPanel817 : BaseUIPopPanel {

    private UIToggle MusicTog;
    private UIToggle SoundTog;
    private UIToggle HighTog;
    private UIToggle MiddleTog;
    private UIToggle LowTog;
    private UIPopupList MicPopup;
    private UIToggle btnShengYi;
    private UIToggle btnTeam;
    private UIToggle btnTeamNear;
    private UIToggle btnFeeding;
    private UIToggle btnDanMu;

    private UISlider sliderFeedBtnSize;
    private UISlider sliderFenLieBtnSize;
    private UISlider sliderTransparentBtn;
    private UISprite ShengyiSprite;
    private UIPanel BtnTransparent;

    private Transform FeedBtnTF;
    private Transform FenLieBtnTF;

    private UILabel Title1;
    private UILabel Title2;
    private UILabel Title3;
    private GameObject Page1GO;
    private GameObject Page2GO;
    private GameObject Page3GO;
    private GameObject OperationBtnGO;//操作按钮
    private GameObject InGameBtnGO;
    private UIToggle CoopToggle;
    private UIToggle NotCoopToggle;

    /// <summary>
    /// Multiplier that keeps skill-button scale consistent across aspect ratios, computed in Awake
    /// from the UIRoot's active height.
    /// </summary>
    private float ScreenScale = 1f;
    /// <summary>
    /// UI units per screen pixel, used to turn raw drag deltas into local-position offsets.
    /// </summary>
    private float ScreenDelta = 1f;

    public override void Awake()
    {
        base.Awake();

        this.curPanel = UIPopPanelType.SettingPanel817;
        AddScript();
        // Example: a 1920x1080 screen with activeHeight 640 gives 900 / (1.778 * 640) ≈ 0.79.
        ScreenScale = 900f / ((Screen.width * 1f / Screen.height) * UIRoot.list[0].activeHeight);
        // With activeHeight 640 on a 1080-pixel screen this is about 0.593, so a 100-pixel drag
        // moves a button about 59 units.
        ScreenDelta = (UIRoot.list[0].activeHeight * 1f) / Screen.height;
    }

    public void AddScript() 
    {
        //音乐音效
        Add<SettingButton817>(Get("Ordinary/Music/SoundToggle")).Button = SettingButton817.ButtonType.SoundToggle;
        Add<SettingButton817>(Get("Ordinary/Music/MusicToggle")).Button = SettingButton817.ButtonType.MusicToggle;
        Add<SettingButton817>(Get("Collider")).Button = SettingButton817.ButtonType.Close;
        //画质
        Transform modTF = Get("Ordinary/BallQuality");
        Add<SettingButton817>(Get(modTF, "High")).Button = SettingButton817.ButtonType.High;
        Add<SettingButton817>(Get(modTF, "Middle")).Button = SettingButton817.ButtonType.Middle;
        Add<SettingButton817>(Get(modTF, "Low")).Button = SettingButton817.ButtonType.Low;
        SoundTog = Get<UIToggle>(Get("Ordinary/Music/SoundToggle"));
        MusicTog = Get<UIToggle>(Get("Ordinary/Music/MusicToggle"));
        HighTog = Get<UIToggle>(Get(modTF, "High"));
        MiddleTog = Get<UIToggle>(Get(modTF, "Middle"));
        LowTog = Get<UIToggle>(Get(modTF, "Low"));
        
        //MIC
        MicPopup = Get<UIPopupList>(Get("Ordinary/Mic/Mic"));
        // The items are added in order with data 0, 1 and 2, so LocalDataManager.GetTalk() must
        // return 0 to 2 to index items and select the stored mode.
        MicPopup.Clear();
        MicPopup.AddItem(LanguageManager.GetLanguage("728"), 0);
        MicPopup.AddItem(LanguageManager.GetLanguage("729"), 1);
        MicPopup.AddItem(LanguageManager.GetLanguage("730"), 2);
        MicPopup.value = MicPopup.items[LocalDataManager.GetTalk()];
        MicPopup.onChange.Add(new EventDelegate(OnMicSet));


        //操作按钮
        OperationBtnGO = Add<SettingButton817>(Get("BtnOperation")).gameObject;

        Add<SettingButton817>(Get("BtnOrdinary")).Button = SettingButton817.ButtonType.OrdinarySetting;
        Add<SettingButton817>(Get("BtnOperation")).Button = SettingButton817.ButtonType.OperationSetting;

        UIReference refer = GetComponent<UIReference>();
        // Every field filled in this block is later used without a null check by Start and the
        // Translate methods.
        if (refer != null)
        {
            //升益
            btnShengYi = refer.ObjectList[4].GetComponent<UIToggle>();
            btnShengYi.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.BtnShengYi;
            //队伍
            btnTeam = refer.ObjectList[5].GetComponent<UIToggle>();
            btnTeam.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.BtnTeam;
            //喂食
            btnFeeding = refer.ObjectList[6].GetComponent<UIToggle>();
            btnFeeding.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.BtnFeeding;

            btnDanMu = refer.ObjectList[15].GetComponent<UIToggle>();
            btnDanMu.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.DanMu;

            sliderFeedBtnSize = refer.ObjectList[10].GetComponent<UISlider>();
            sliderFenLieBtnSize = refer.ObjectList[11].GetComponent<UISlider>();
            sliderTransparentBtn = refer.ObjectList[12].GetComponent<UISlider>();
            
            BtnTransparent = refer.ObjectList[9].GetComponent<UIPanel>();

            FeedBtnTF = refer.ObjectList[7].transform;
            FenLieBtnTF = refer.ObjectList[8].transform;

            refer.ObjectList[7].AddComponent<MyUIButtonListener>().onDrag = OnFeedDrag;
            refer.ObjectList[8].AddComponent<MyUIButtonListener>().onDrag = OnFenLieDrag;
            refer.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = ResetOperation;
            ShengyiSprite = refer.ObjectList[14].GetComponent<UISprite>();
            btnTeamNear = refer.ObjectList[16].GetComponent<UIToggle>();
            // A plain click listener is used here, so the near-team toggle flips through
            // BtnTeamNearToggle instead of a SettingButton817 type.
            btnTeamNear.gameObject.AddComponent<MyUIButtonListener>().onClick = go => { BtnTeamNearToggle(); };

            refer.ObjectList[17].AddComponent<MyUIButtonListener>().onClick = go => { UICenter.instance.OpenPopPanel(UIPopPanelType.None ); };

            Title1 = refer.ObjectList[0].GetComponent<UILabel>();
            Title2 = refer.ObjectList[1].GetComponent<UILabel>();
            Title3 = refer.ObjectList[19].GetComponent<UILabel>();
            Page1GO = refer.ObjectList[2];
            Page2GO = refer.ObjectList[3];
            Page3GO = refer.ObjectList[20];

            CoopToggle = refer.ObjectList[21].GetComponent<UIToggle>();
            // The two cooperative-room toggles write NotLoginCoopRoom directly as 0 or 1, the
            // values InitInGame reads back.
            refer.ObjectList[21].AddComponent<MyUIButtonListener>().onClick = go => { LocalDataManager.NotLoginCoopRoom = 0; };
            NotCoopToggle = refer.ObjectList[22].GetComponent<UIToggle>();
            refer.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = go => { LocalDataManager.NotLoginCoopRoom = 1; };
            InGameBtnGO = refer.ObjectList[18];
            refer.ObjectList[18].AddComponent<MyUIButtonListener>().onClick = go => { TranslateInGame(); };

        }
    }

    public override void Start()
    {
        base.Start();
        TranslateGame();

        // The in-game tab button appears only when the config entry exists and its key is "1";
        // being in a match hides it again below.
        if (Config.ConfigObj.GameConfig.Get("InGameSettingOpen") != null && Config.ConfigObj.GameConfig.Get("InGameSettingOpen").Key == "1")
        {
            InGameBtnGO.SetActive(true);
        }
        else
        {
            InGameBtnGO.SetActive(false);
        }

        if (UICenter.instance.CheckInGame())
        {
            OperationBtnGO.SetActive(false);
            InGameBtnGO.SetActive(false);
        }
        // Dims the ShengYi option in a match, matching BtnShengYiToggle, which refuses changes
        // there.
        ShengyiSprite.alpha = UICenter.instance.CheckInGame() ? 0.5f : 1f;

    }

    public void MusicToggle()
    {
        LocalDataManager.IsMusicON = !LocalDataManager.IsMusicON;
        MusicTog.value = LocalDataManager.IsMusicON;
        // Outside a match only the flag is stored; inside one the background track starts or stops
        // at once.
        if (UICenter.instance.CheckInGame())
        {
            if (LocalDataManager.IsMusicON)
            {
                SoundManager.instance.PlayBack(SoundType.Bk);
            }
            else
            {
                SoundManager.instance.PlayBack(SoundType.None);
            }
        }
    }

    public void SoundToggle()
    {
        LocalDataManager.IsSoundON = !LocalDataManager.IsSoundON;
        SoundTog.value = LocalDataManager.IsSoundON;
    }

    /// <summary>
    /// High, Middle and Low store quality 2, 1 and 0, the same codes InitGame's switch maps back to
    /// toggles.
    /// </summary>
    public void High()
    {
        HighTog.value = true;
        LocalDataManager.BallQuality = 2;
    }

    public void Middle() { 
        MiddleTog.value = true;
        LocalDataManager.BallQuality = 1;
    }

    public void Low() {
        LowTog.value = true;
        LocalDataManager.BallQuality = 0;
    }

    public void OnMicSet()
    {
        // MicPopup.data holds the 0-2 value given in AddItem; mic registration changes immediately
        // only during a match.
        LocalDataManager.SetTalk(System.Convert.ToInt32(MicPopup.data));
        if (UICenter.instance.CheckInGame())
        {
            if (LocalDataManager.IsTalkON)
            {

                MicPhoneCenter.instance.RegisterMic();
            }
            else
            {
                MicPhoneCenter.instance.DegisterMic();
            }
        }
    }

    public void BtnShengYiToggle()
    {
        // In a match the stored value is left as is and the toggle is reset to it, so the click
        // has no lasting effect.
        if (!UICenter.instance.CheckInGame())
        {
            LocalDataManager.ShengYIOnTeam = !LocalDataManager.ShengYIOnTeam;
        }
        btnShengYi.value = LocalDataManager.ShengYIOnTeam;
    }

    public void BtnTeamToggle()
    {
        LocalDataManager.NoTeamInvide = !LocalDataManager.NoTeamInvide;
        btnTeam.value = LocalDataManager.NoTeamInvide;
    }

    public void BtnTeamNearToggle()
    {
        LocalDataManager.NoTeamNearInvide = !LocalDataManager.NoTeamNearInvide;
        btnTeamNear.value = LocalDataManager.NoTeamNearInvide;
    }

    public void BtnFeedingToggle()
    {
        LocalDataManager.BtnIsFeeding = !LocalDataManager.BtnIsFeeding;
        btnFeeding.value = LocalDataManager.BtnIsFeeding;
    }

    public void BtnDanMu()
    {
        LocalDataManager.DanMuOpen = !LocalDataManager.DanMuOpen;
        btnDanMu.value = LocalDataManager.DanMuOpen;
        // Both danmaku panels are told about the change after the flag is stored, so they read the
        // new DanMuOpen value.
        ViewDanMuPanel.OnSetting(true);
        PlayerDanMuPanel.OnSetting();
    }

    #region 多界面调整

    /// <summary>
    /// The three Translate methods underline the selected tab title with NGUI's [u] markup, show
    /// only that tab's page, and refresh it from stored values.
    /// </summary>
    public void TranslateGame()
    {
        Title1.text = "[u]" + LanguageManager.GetLanguage(788) + "[/u]";
        Title2.text = LanguageManager.GetLanguage(789);
        Title3.text = LanguageManager.GetLanguage(4369);
        Page1GO.SetActive(true);
        Page2GO.SetActive(false);
        Page3GO.SetActive(false);
        InitGame();
    }

    public void TranslateOperation()
    {
        Title1.text = LanguageManager.GetLanguage(788);
        Title2.text = "[u]" + LanguageManager.GetLanguage(789) + "[/u]";
        Title3.text = LanguageManager.GetLanguage(4369);
        Page1GO.SetActive(false);
        Page2GO.SetActive(true);
        Page3GO.SetActive(false);
        InitOperation();
    }

    public void TranslateInGame()
    {
        Title1.text = LanguageManager.GetLanguage(788);
        Title2.text = LanguageManager.GetLanguage(789);
        Title3.text = "[u]" + LanguageManager.GetLanguage(4369) + "[/u]";
        Page1GO.SetActive(false);
        Page2GO.SetActive(false);
        Page3GO.SetActive(true);
        InitInGame();
    }
    #endregion
    #region 界面初始化

    /// <summary>
    /// 设置界面初始化
    /// </summary>
    private void InitGame()
    {
        //音乐音效
        MusicTog.value = LocalDataManager.IsMusicON;
        SoundTog.value = LocalDataManager.IsSoundON;
        //设置初始化
        btnShengYi.value = LocalDataManager.ShengYIOnTeam;
        btnTeam.value = LocalDataManager.NoTeamInvide;
        btnTeamNear.value = LocalDataManager.NoTeamNearInvide;
        btnFeeding.value = LocalDataManager.BtnIsFeeding;
        
        //画质
        switch (LocalDataManager.BallQuality)
        { 
            case 0:
                LowTog.value = true;
                break;
            case 1:
                MiddleTog.value = true;
                break;
            case 2:
                HighTog.value = true;
                break;
        }

        //语音
        MicPopup.value = MicPopup.items[LocalDataManager.GetTalk()];

        btnDanMu.value = LocalDataManager.DanMuOpen;

    }
    /// <summary>
    /// 操作界面初始化
    /// </summary>
    private void InitOperation()
    {
        // Listeners are removed before the sliders are set from stored values, so the set-up does
        // not run the change handlers, and added again at the end, so repeated calls from
        // ResetOperation never stack duplicate delegates.
        sliderFeedBtnSize.onChange.Clear();
        sliderFenLieBtnSize.onChange.Clear();
        sliderTransparentBtn.onChange.Clear();

        // Stored X is a fraction of 459 units either side of centre and stored Y a fraction of the
        // 80-unit band above -180; for example X 0.65 and Y 0.11 place the button at (298.35,
        // -171.2).
        FeedBtnTF.localPosition = new Vector3(459f * LocalDataManager.FeedBtnPos, -180f+LocalDataManager.FeedBtnPosY * 80f, 0f);
        FenLieBtnTF.localPosition = new Vector3(459f * LocalDataManager.FenLieBtnPos, -180f+LocalDataManager.FenLieBtnPosY * 80f, 0f);
        FeedBtnTF.localScale = Vector3.one * LocalDataManager.FeedBtnSize * ScreenScale;
        FenLieBtnTF.localScale = Vector3.one * LocalDataManager.FenLieBtnSize * ScreenScale;
        // Sliders cover 0 to 1 while sizes are stored 0.5 higher, so the stored default size 0.81
        // shows as slider value 0.31.
        sliderFeedBtnSize.value = LocalDataManager.FeedBtnSize-0.5f;
        sliderFenLieBtnSize.value = LocalDataManager.FenLieBtnSize - 0.5f;
        // The slider is inverted: 0 means fully opaque buttons and 1 fully transparent.
        sliderTransparentBtn.value = 1f - LocalDataManager.SkillBtnAlpha;
        BtnTransparent.alpha = LocalDataManager.SkillBtnAlpha;
        sliderFeedBtnSize.onChange.Add(new EventDelegate(() => { FeedSliderChange(); }));
        sliderFenLieBtnSize.onChange.Add(new EventDelegate(() => { FenLieSliderChange(); }));
        sliderTransparentBtn.onChange.Add(new EventDelegate(() => { AlphaSliderChange(); }));
    }
    /// <summary>
    /// 游戏内界面初始化
    /// </summary>
    private void InitInGame()
    {
        // Values other than 0 or 1 leave both cooperative toggles as they were.
        switch (LocalDataManager.NotLoginCoopRoom)
        {
            case 0:
                CoopToggle.value = true;
                break;
            case 1:
                NotCoopToggle.value = true;
                break;
        }
    }
    #endregion


    #region 技能按钮操作

    private void ResetOperation(GameObject go)
    {
        // Default layout values; InitOperation then moves, scales and fades the preview buttons to
        // match.
        LocalDataManager.FeedBtnPos = 0.65f;
        LocalDataManager.FeedBtnPosY = 0.11f;
        LocalDataManager.FenLieBtnPos = 0.8689f;
        LocalDataManager.FenLieBtnPosY = 0.02f;
        LocalDataManager.FeedBtnSize = 0.81f;
        LocalDataManager.FenLieBtnSize = 1.16f;
        LocalDataManager.SkillBtnAlpha = 1;
        InitOperation();
    }

    private void OnFeedDrag(GameObject go, Vector2 delta)
    {
        // Example: with ScreenDelta 0.593, dragging 100 pixels right from x 298.35 gives 357.65,
        // stored as 357.65 / 459 ≈ 0.779.
        Vector3 feedPos = delta * ScreenDelta;
        feedPos += FeedBtnTF.localPosition;
        feedPos.x = Mathf.Clamp(feedPos.x, -459f, 459f);
        // Y is held in the 80-unit band from -180 to -100, so the stored Y fraction always lands
        // between 0 and 1.
        feedPos.y = Mathf.Clamp(feedPos.y, -180f, -100f);
        feedPos.z =0;
        LocalDataManager.FeedBtnPos = feedPos.x / 459f;
        LocalDataManager.FeedBtnPosY = (feedPos.y + 180f) / 80f;
        FeedBtnTF.localPosition = feedPos;
    }

    private void OnFenLieDrag(GameObject go, Vector2 delta)
    {
        // Same mapping and clamping as OnFeedDrag, applied to the split button and its own stored
        // values.
        Vector3 feedPos = delta * ScreenDelta;
        feedPos += FenLieBtnTF.localPosition;
        feedPos.x = Mathf.Clamp(feedPos.x, -459f, 459f);
        feedPos.y = Mathf.Clamp(feedPos.y, -180f, -100f);
        feedPos.z = 0;
        LocalDataManager.FenLieBtnPos = feedPos.x / 459f;
        LocalDataManager.FenLieBtnPosY = (feedPos.y + 180f) / 80f;
        FenLieBtnTF.localPosition = feedPos;
    }

    private void FeedSliderChange()
    {
        // Slider range 0 to 1 gives button sizes from 0.5 to 1.5, later multiplied by ScreenScale.
        LocalDataManager.FeedBtnSize = sliderFeedBtnSize.value + 0.5f;
        FeedBtnTF.localScale = Vector3.one * LocalDataManager.FeedBtnSize * ScreenScale;
    }

    private void FenLieSliderChange()
    {
        LocalDataManager.FenLieBtnSize = sliderFenLieBtnSize.value + 0.5f;
        FenLieBtnTF.localScale = Vector3.one * LocalDataManager.FenLieBtnSize * ScreenScale;
    }

    private void AlphaSliderChange()
    {
        LocalDataManager.SkillBtnAlpha = 1f - sliderTransparentBtn.value;
        BtnTransparent.alpha = LocalDataManager.SkillBtnAlpha;
    }

    #endregion
}
