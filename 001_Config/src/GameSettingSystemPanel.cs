/*
 * Drives a three-page settings panel. Awake binds toggles, a mic popup, sliders and two draggable
 * button previews to handlers, and Start opens the first page. Each page switch restyles the three
 * tab sprites, shows one page and copies the values stored in LocalDataManager into that page's
 * widgets. Most toggle handlers flip a LocalDataManager flag and then mirror it back onto the
 * widget; a few also act at once while a game is running. The operation page stores button
 * positions, sizes and transparency as normalized numbers and converts them to panel coordinates
 * whenever it is refreshed.
 */
using Config;
using ConfigObj = Config.ConfigObj;
using UnityEngine;
using usercmd;

public class GameSettingSystemPanel : BasePanel
{
    /// <summary>
    /// First-page widgets: AddScript caches them, and InitGame and the toggle methods write the
    /// stored flags back into them.
    /// </summary>
    private UIToggle MusicTog;
    private UIToggle SoundTog;
    private UIToggle HighTog;
    private UIToggle MiddleTog;
    private UIToggle LowTog;
    private UIPopupList MicPopup;

    //操作设置
    private UIToggle btnShengYi;
    private UIToggle btnTeam;
    private UIToggle btnTeamNear;
    private UIToggle btnFeeding;
    private UIToggle btnDanMu;
    private UISlider sliderFeedBtnSize;//喂喂喂按钮大小
    private UISlider sliderFenLieBtnSize;//分裂按钮大小
    private UISlider sliderTransparentBtn;//游戏中按钮的透明度
    private UISprite ShengyiSprite;
    private UIPanel BtnTransparent;
    /// <summary>
    /// Preview transforms of the two in-game buttons. The drag handlers move them, and
    /// InitOperation places and scales them from the stored normalized values.
    /// </summary>
    private Transform FeedBtnTF;
    private Transform FenLieBtnTF;

    //游戏内设置
    private UISprite Top_1;
    private UISprite Top_2;
    private UISprite Top_3;
    private GameObject Page1GO;
    private GameObject Page2GO;
    private GameObject Page3GO;

    private UIToggle CoopToggle;//允许队友开启跨房间合作
    private UIToggle NotCoopToggle;//允许队友开启跨房间
    private UIToggle NotCoopNotRecToggle;//不接收队友跨房间邀请
    /// <summary>
    /// ScreenScale multiplies the preview button scales, and ScreenDelta turns a screen-pixel drag
    /// delta into UI units; Awake sets both from the screen size and the first UIRoot's
    /// activeHeight.
    /// </summary>
    private float ScreenScale = 1;
    private float ScreenDelta = 1;

    //MIC相关
    private GameObject IOSMicModelLabel;
    private UIToggle IOSMicModelToggle;

    //私聊
    private UIToggle PCToggle_1, PCToggle_2;
    private UIToggle QCToggle;

    public GameSettingSystemPanel()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // The static SelfPanel is set to this panel before AddScript attaches the SettingButton817
        // components below.
        SettingButton817.SelfPanel = this;
        AddScript();
        // Example: at 1920x1080 with activeHeight 640, the aspect is 1.778, and 1.778 * 640 =
        // 1137.8, so ScreenScale = 900 / 1137.8 ≈ 0.79 and ScreenDelta = 640 / 1080 ≈ 0.59.
        ScreenScale = 900 / (Screen.width * 1.0f / Screen.height * UIRoot.list[0].activeHeight);
        ScreenDelta = UIRoot.list[0].activeHeight * 1f / Screen.height;
    }

    public void AddScript()
    {
        // Each added SettingButton817 is tagged with the ButtonType of the widget it sits on.
        Add<SettingButton817>(Get("Ordinary/Center/ScrollPanel/Grid/Music/SoundToggle")).Button = SettingButton817.ButtonType.SoundToggle;
        Add<SettingButton817>(Get("Ordinary/Center/ScrollPanel/Grid/Music/MusicToggle")).Button = SettingButton817.ButtonType.MusicToggle;

        Transform tmpTrans = Get("Ordinary/Center/ScrollPanel/Grid/BallQuality");
        Add<SettingButton817>(Get(tmpTrans, "High")).Button = SettingButton817.ButtonType.High;
        Add<SettingButton817>(Get(tmpTrans, "Middle")).Button = SettingButton817.ButtonType.Middle;
        Add<SettingButton817>(Get(tmpTrans, "Low")).Button = SettingButton817.ButtonType.Low;

        // The same transforms are looked up again to cache their UIToggle components for the
        // mirroring methods.
        SoundTog = Get<UIToggle>(Get("Ordinary/Center/ScrollPanel/Grid/Music/SoundToggle"));
        MusicTog = Get<UIToggle>(Get("Ordinary/Center/ScrollPanel/Grid/Music/MusicToggle"));
        HighTog = Get<UIToggle>(Get(tmpTrans, "High"));
        MiddleTog = Get<UIToggle>(Get(tmpTrans, "Middle"));
        LowTog = Get<UIToggle>(Get(tmpTrans, "Low"));

        MicPopup = Get<UIPopupList>(Get("Ordinary/Center/ScrollPanel/Grid/Mic/Mic"));

        // The popup is rebuilt with three localized entries whose data values 0, 1 and 2 are what
        // OnMicSet passes to SetTalk. The stored GetTalk value indexes items directly, so it must
        // lie in 0..2.
        MicPopup.Clear();
        MicPopup.AddItem(LanguageManager.GetLanguage("728"), 0);
        MicPopup.AddItem(LanguageManager.GetLanguage("729"), 1);
        MicPopup.AddItem(LanguageManager.GetLanguage("730"), 2);
        MicPopup.value = MicPopup.items[LocalDataManager.GetTalk()];
        MicPopup.onChange.Add(new EventDelegate(OnMicSet));

        // All remaining widgets come from fixed ObjectList indices of the UIReference; without
        // that component these fields stay null.
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            btnShengYi = reference.ObjectList[4].GetComponent<UIToggle>();
            btnShengYi.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.BtnShengYi;
            btnTeam = reference.ObjectList[5].GetComponent<UIToggle>();
            btnTeam.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.BtnTeam;
            btnFeeding = reference.ObjectList[6].GetComponent<UIToggle>();
            btnFeeding.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.BtnFeeding;
            btnDanMu = reference.ObjectList[15].GetComponent<UIToggle>();
            btnDanMu.gameObject.AddComponent<SettingButton817>().Button = SettingButton817.ButtonType.DanMu;

            sliderFeedBtnSize = reference.ObjectList[10].GetComponent<UISlider>();//喂食按钮
            sliderFenLieBtnSize = reference.ObjectList[11].GetComponent<UISlider>();//分裂按钮
            sliderTransparentBtn = reference.ObjectList[12].GetComponent<UISlider>();//透明度
            BtnTransparent = reference.ObjectList[9].GetComponent<UIPanel>();//按钮
            FeedBtnTF = reference.ObjectList[7].transform;//喂食按钮trnasform
            FenLieBtnTF = reference.ObjectList[8].transform;//分裂按钮transform
            // Dragging a preview moves that button; index 13 restores the default layout and index
            // 30 mirrors both buttons to the other side.
            reference.ObjectList[7].AddComponent<MyUIButtonListener>().onDrag = OnFeedDrag;
            reference.ObjectList[8].AddComponent<MyUIButtonListener>().onDrag = OnFenLieDrag;
            reference.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = ResetOperation;
            reference.ObjectList[30].AddComponent<MyUIButtonListener>().onClick = ResetLeftOperation;

            ShengyiSprite = reference.ObjectList[14].GetComponent<UISprite>();
            btnTeamNear = reference.ObjectList[16].GetComponent<UIToggle>();
            // This toggle uses a MyUIButtonListener click instead of a SettingButton817, calling
            // BtnTeamNearToggle directly.
            btnTeamNear.gameObject.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                BtnTeamNearToggle();
            };
            //游戏内设置
            Top_1 = reference.ObjectList[0].GetComponent<UISprite>();
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = TranslateGame;
            Top_2 = reference.ObjectList[1].GetComponent<UISprite>();
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = TranslateOperation;
            Top_3 = reference.ObjectList[19].GetComponent<UISprite>();
            reference.ObjectList[19].AddComponent<MyUIButtonListener>().onClick = TranslateInGame;

            Page1GO = reference.ObjectList[2];
            Page2GO = reference.ObjectList[3];
            Page3GO = reference.ObjectList[20];

            // Cross-room cooperation is kept as NotLoginCoopRoom 0, 1 or 2. Each of the three
            // click handlers changes the value and then calls InitInGame to re-sync all three
            // toggles.
            CoopToggle = reference.ObjectList[21].GetComponent<UIToggle>();
            reference.ObjectList[21].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                LocalDataManager.NotLoginCoopRoom = 0;
                InitInGame();
            };
            NotCoopToggle = reference.ObjectList[22].GetComponent<UIToggle>();
            // Switches between 0 and 1. A value of 2 also counts as >= 1, so from 2 it goes to 0.
            reference.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                if (LocalDataManager.NotLoginCoopRoom >= 1)
                {
                    LocalDataManager.NotLoginCoopRoom = 0;
                }
                else
                {
                    LocalDataManager.NotLoginCoopRoom = 1;
                }
                InitInGame();
            };

            NotCoopNotRecToggle = reference.ObjectList[25].GetComponent<UIToggle>();
            // From 2 it drops back to 1; from 0 or 1 it jumps to 2, which InitInGame shows with
            // the not-cooperate toggle also checked.
            reference.ObjectList[25].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                if (LocalDataManager.NotLoginCoopRoom == 2)
                {
                    LocalDataManager.NotLoginCoopRoom = 1;
                }
                else
                {
                    LocalDataManager.NotLoginCoopRoom = 2;
                }
                InitInGame();
            };

            IOSMicModelLabel = reference.ObjectList[23];
            IOSMicModelToggle = reference.ObjectList[24].GetComponent<UIToggle>();
            reference.ObjectList[24].AddComponent<MyUIButtonListener>().onClick = IOSMicModelHandler;

            // Both private-chat options share PCToggleHandler, which tells them apart by the
            // GameObject names set here.
            PCToggle_1 = reference.ObjectList[26].GetComponent<UIToggle>();
            PCToggle_1.name = "PCToggle_1";
            PCToggle_1.gameObject.AddComponent<MyUIButtonListener>().onClick = PCToggleHandler;

            PCToggle_2 = reference.ObjectList[27].GetComponent<UIToggle>();
            PCToggle_2.name = "PCToggle_2";
            PCToggle_2.gameObject.AddComponent<MyUIButtonListener>().onClick = PCToggleHandler;

            QCToggle = reference.ObjectList[28].GetComponent<UIToggle>();
            QCToggle.gameObject.AddComponent<MyUIButtonListener>().onClick = QCToggleHandler;

            reference.ObjectList[29].SetActive(false);

            if (ConfigManager.Instance.GetGameConfig("IOSMicModel") != null && ConfigManager.Instance.GetGameConfig("IOSMicModel").Key == "0")
            {
                reference.ObjectList[29].SetActive(false);
            }
        }
    }

    public override void Start()
    {
        base.Start();
        // Opens the first page at start, which also fills its widgets through InitGame.
        TranslateGame(null);

        // The third tab appears only when the InGameSettingOpen game config exists with Key "1",
        // and it is hidden regardless while a game is running.
        if (ConfigObj.GameConfig.Get("InGameSettingOpen") != null && ConfigObj.GameConfig.Get("InGameSettingOpen").Key == "1")
        {
            if (Top_3 != null)
            {
                Top_3.gameObject.SetActive(true);
            }
        }
        else
        {
            if (Top_3 != null)
            {
                Top_3.gameObject.SetActive(false);
            }
        }

        if (UICenter.instance.CheckInGame())
        {
            if (Top_3 != null)
            {
                Top_3.gameObject.SetActive(false);
            }
        }

        // The ShengYi sprite is dimmed to half alpha in game, where BtnShengYiToggle does not
        // change the flag.
        ShengyiSprite.alpha = UICenter.instance.CheckInGame() ? 0.5f : 1;
    }

    /// <summary>
    /// Outside a game only the flag and the toggle change; in game the background track is started
    /// or stopped at once.
    /// </summary>
    public void MusicToggle()
    {
        LocalDataManager.IsMusicON = !LocalDataManager.IsMusicON;
        MusicTog.value = LocalDataManager.IsMusicON;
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
    /// Quality is stored as 2 for high, 1 for middle and 0 for low; InitGame maps the values back
    /// the same way.
    /// </summary>
    public void High()
    {
        HighTog.value = true;
        LocalDataManager.BallQuality = 2;
    }

    public void Middle()
    {
        MiddleTog.value = true;
        LocalDataManager.BallQuality = 1;
    }

    public void Low()
    {
        LowTog.value = true;
        LocalDataManager.BallQuality = 0;
    }

    public void OnMicSet()
    {
        // MicPopup.data is the 0..2 value given in AddItem. After SetTalk, the mic is registered
        // or unregistered immediately in game, based on IsTalkON.
        LocalDataManager.SetTalk((int)MicPopup.data);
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
        // In game the flag stays unchanged, and the toggle is set back to the stored value, which
        // reverts the click.
        if (!UICenter.instance.CheckInGame())
        {
            LocalDataManager.ShengYIOnTeam = !LocalDataManager.ShengYIOnTeam;
        }
        btnShengYi.value = LocalDataManager.ShengYIOnTeam;
    }

    /// <summary>
    /// This method and the next two use the same flip-then-mirror pattern on their own flag.
    /// </summary>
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
        // After the flip, both bullet panels are told through OnSetting to pick up the new flag.
        ViewDanMuPanel.OnSetting(true);
        PlayerDanMuPanel.OnSetting();
    }

    /// <summary>
    /// The active tab gets the highlighted sprite name, and only its page stays active. The other
    /// two Translate methods follow the same pattern.
    /// </summary>
    public void TranslateGame(GameObject go)
    {
        Top_1.spriteName = "bg_shenglvan";
        Top_2.spriteName = "bg_baido";
        Top_3.spriteName = "bg_baido";

        Page1GO.SetActive(true);
        Page2GO.SetActive(false);
        Page3GO.SetActive(false);
        InitGame();
    }

    public void TranslateOperation(GameObject go)
    {
        Top_1.spriteName = "bg_baido";
        Top_2.spriteName = "bg_shenglvan";
        Top_3.spriteName = "bg_baido";

        Page1GO.SetActive(false);
        Page2GO.SetActive(true);
        Page3GO.SetActive(false);
        InitOperation();
    }

    public void TranslateInGame(GameObject go)
    {
        Top_1.spriteName = "bg_baido";
        Top_2.spriteName = "bg_baido";
        Top_3.spriteName = "bg_shenglvan";

        Page1GO.SetActive(false);
        Page2GO.SetActive(false);
        Page3GO.SetActive(true);
        InitInGame();
    }

    private void InitGame()
    {
        MusicTog.value = LocalDataManager.IsMusicON;
        SoundTog.value = LocalDataManager.IsSoundON;
        btnShengYi.value = LocalDataManager.ShengYIOnTeam;
        btnTeam.value = LocalDataManager.NoTeamInvide;
        btnTeamNear.value = LocalDataManager.NoTeamNearInvide;
        btnFeeding.value = LocalDataManager.BtnIsFeeding;

        // Values outside 0..2 leave every quality toggle unchanged.
        switch (LocalDataManager.BallQuality)
        {
            case 0:
                {
                    LowTog.value = true;
                    break;
                }
            case 1:
                {
                    MiddleTog.value = true;
                    break;
                }
            case 2:
                {
                    HighTog.value = true;
                    break;
                }
        }
        // Uses the same direct index into items as AddScript, so the stored value must stay in
        // 0..2.
        MicPopup.value = MicPopup.items[LocalDataManager.GetTalk()];
        btnDanMu.value = LocalDataManager.DanMuOpen;
        IOSMicModelToggle.value = LocalDataManager.IOSMicModel;
        // Chat options are shown only once PersonalSet exists. FriendTalk true selects the first
        // option; otherwise the second is selected.
        if (UINetData.Instance.PersonalSet != null)
        {
            if (UINetData.Instance.PersonalSet.FriendTalk == true)
            {
                PCToggle_1.value = true;
            }
            else
            {
                PCToggle_2.value = true;
            }
            QCToggle.value = UINetData.Instance.PersonalSet.QuickTalk;
        }
    }

    private void InitOperation()
    {
        // Callbacks are cleared before the sliders are set and re-added at the end. This keeps one
        // handler per slider on repeated calls and keeps the value writes below from running the
        // handlers.
        sliderFeedBtnSize.onChange.Clear();
        sliderFenLieBtnSize.onChange.Clear();
        sliderTransparentBtn.onChange.Clear();
        // X is stored as a fraction of 459, and Y maps 0..1 onto -180..-100 in steps of 80. For
        // example, 0.65 and 0.11 give the position (298.35, -171.2).
        FeedBtnTF.localPosition = new Vector3(459 * LocalDataManager.FeedBtnPos, -180 + LocalDataManager.FeedBtnPosY * 80, 0);
        FenLieBtnTF.localPosition = new Vector3(459 * LocalDataManager.FenLieBtnPos, -180 + LocalDataManager.FenLieBtnPosY * 80, 0);
        FeedBtnTF.localScale = Vector3.one * LocalDataManager.FeedBtnSize * ScreenScale;
        FenLieBtnTF.localScale = Vector3.one * LocalDataManager.FenLieBtnSize * ScreenScale;
        // Sliders hold size minus 0.5, so a stored 0.81 shows as 0.31; with slider values in 0..1,
        // sizes run from 0.5 to 1.5. The transparency slider is inverted: it shows 1 - alpha.
        sliderFeedBtnSize.value = LocalDataManager.FeedBtnSize - 0.5f;
        sliderFenLieBtnSize.value = LocalDataManager.FenLieBtnSize - 0.5f;
        sliderTransparentBtn.value = 1 - LocalDataManager.SkillBtnAlpha;
        BtnTransparent.alpha = LocalDataManager.SkillBtnAlpha;
        sliderFeedBtnSize.onChange.Add(new EventDelegate(FeedSliderChange));
        sliderFenLieBtnSize.onChange.Add(new EventDelegate(FenLieSliderChange));
        sliderTransparentBtn.onChange.Add(new EventDelegate(AlphaSliderChange));
    }

    /// <summary>
    /// Case 2 checks both the not-cooperate and not-receive toggles; any other value changes
    /// nothing.
    /// </summary>
    private void InitInGame()
    {

        switch (LocalDataManager.NotLoginCoopRoom)
        {
            case 0:
                {
                    CoopToggle.value = true;
                    NotCoopToggle.value = false;
                    NotCoopNotRecToggle.value = false;
                    break;
                }
            case 1:
                {
                    CoopToggle.value = false;
                    NotCoopToggle.value = true;
                    NotCoopNotRecToggle.value = false;
                    break;
                }
            case 2:
                {
                    CoopToggle.value = false;
                    NotCoopToggle.value = true;
                    NotCoopNotRecToggle.value = true;
                    break;
                }
        }
    }

    private void ResetOperation(GameObject go)
    {
        // Default layout values; InitOperation then redraws the previews and sliders from them.
        LocalDataManager.FeedBtnPos = 0.65f;
        LocalDataManager.FeedBtnPosY = 0.11f;
        LocalDataManager.FenLieBtnPos = 0.8689f;
        LocalDataManager.FenLieBtnPosY = 0.02f;
        LocalDataManager.FeedBtnSize = 0.81f;
        LocalDataManager.FenLieBtnSize = 1.16f;
        LocalDataManager.SkillBtnAlpha = 1;
        InitOperation();
    }

    private void ResetLeftOperation(GameObject go)
    {
        // Negating the X fractions mirrors both buttons around the center, so 0.65 becomes -0.65;
        // Y and sizes stay unchanged.
        LocalDataManager.FeedBtnPos = -LocalDataManager.FeedBtnPos;
        LocalDataManager.FenLieBtnPos = -LocalDataManager.FenLieBtnPos;
        InitOperation();
    }

    private void OnFeedDrag(GameObject go, Vector2 delta)
    {
        // The drag delta is scaled into UI units, added to the current position and clamped to x
        // -459..459 and y -180..-100, the range InitOperation can express. It is then stored as
        // fractions, so x 229.5 and y -140 store 0.5 and 0.5.
        Vector3 pos = delta * ScreenDelta;
        pos += FeedBtnTF.localPosition;
        pos.x = Mathf.Clamp(pos.x, -459, 459);
        pos.y = Mathf.Clamp(pos.y, -180, -100);
        pos.z = 0;
        LocalDataManager.FeedBtnPos = pos.x / 459;
        LocalDataManager.FeedBtnPosY = (pos.y + 180) / 80;
        FeedBtnTF.localPosition = pos;
    }

    private void OnFenLieDrag(GameObject go, Vector2 delta)
    {
        // Same conversion as OnFeedDrag, for the split button.
        Vector3 pos = delta * ScreenDelta;
        pos += FenLieBtnTF.localPosition;
        pos.x = Mathf.Clamp(pos.x, -459, 459);
        pos.y = Mathf.Clamp(pos.y, -180, -100);
        pos.z = 0;
        LocalDataManager.FenLieBtnPos = pos.x / 459;
        LocalDataManager.FenLieBtnPosY = (pos.y + 180) / 80;
        FenLieBtnTF.localPosition = pos;
    }

    private void FeedSliderChange()
    {
        // This reverses the InitOperation mapping: a slider value of 0.31 stores 0.81 and scales
        // the preview by 0.81 * ScreenScale.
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
        // A slider value of 0.3 stores an alpha of 0.7 and applies it to the button panel at once.
        LocalDataManager.SkillBtnAlpha = 1 - sliderTransparentBtn.value;
        BtnTransparent.alpha = LocalDataManager.SkillBtnAlpha;
    }

    private void IOSMicModelHandler(GameObject go)
    {
        // Stores the toggle state and has the mic plugin re-read it immediately.
        LocalDataManager.IOSMicModel = IOSMicModelToggle.value;
        MicPhoneCenterPlugins.instance.RefreshIOSMicModel();
    }

    private void PCToggleHandler(GameObject go)
    {
        // Sets the chosen option, updates the cached FriendTalk and sends type 0 with the new
        // value; null or any other object name is ignored.
        if (go != null)
        {
            if (go.name == "PCToggle_1")
            {
                PCToggle_1.value = true;
                if (UINetData.Instance.PersonalSet != null)
                {
                    UINetData.Instance.PersonalSet.FriendTalk = true;
                }
                chatspace.ChatModule.Instance.ToReqChatPersonalSet(0, true, null);
            }
            else if (go.name == "PCToggle_2")
            {
                PCToggle_2.value = true;
                if (UINetData.Instance.PersonalSet != null)
                {
                    UINetData.Instance.PersonalSet.FriendTalk = false;
                }
                chatspace.ChatModule.Instance.ToReqChatPersonalSet(0, false, null);
            }
        }
    }

    private void QCToggleHandler(GameObject go)
    {
        // Sends type 1 with the toggle's value, even when no PersonalSet is cached to update.
        if (UINetData.Instance.PersonalSet != null)
        {
            UINetData.Instance.PersonalSet.QuickTalk = QCToggle.value;
        }
        chatspace.ChatModule.Instance.ToReqChatPersonalSet(1, QCToggle.value, null);
    }
}
