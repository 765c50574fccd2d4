/*
 * Settings popup for music, sound, ball quality and a mic option, each stored through
 * LocalDataManager. AddScript tags named children with SettingButton types and caches their
 * toggles. Start copies the stored values into the toggles, and the public methods flip or set a
 * value and keep the matching toggle in step.
 */
using UnityEngine;

public class SettingPopPanel : BaseUIPopPanel
{
    UIToggle MusicTog;
    UIToggle SoundTog;
    UIToggle HighTog;
    UIToggle MiddleTog;
    UIToggle LowTog;
    UIPopupList MicPopup;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.SettingPanel;
        // SettingButton.SelfPanel is static, so it holds the SettingPopPanel that woke most
        // recently.
        SettingButton.SelfPanel = this;
        AddScript();
    }

    public void AddScript()
    {
        Add<SettingButton>(Get("SoundToggle")).Button = SettingButton.ButtonType.SoundToggle;
        Add<SettingButton>(Get("MusicToggle")).Button = SettingButton.ButtonType.MusicToggle;
        Add<SettingButton>(Get("CloseBtn")).Button = SettingButton.ButtonType.Close;
        Add<SettingButton>(Get("Collider")).Button = SettingButton.ButtonType.Close;
        Transform ball = Get("BallQuality");
        Add<SettingButton>(Get(ball, "High")).Button = SettingButton.ButtonType.High;
        Add<SettingButton>(Get(ball, "Middle")).Button = SettingButton.ButtonType.Middle;
        Add<SettingButton>(Get(ball, "Low")).Button = SettingButton.ButtonType.Low;

        SoundTog = Get<UIToggle>(Get("SoundToggle"));
        MusicTog = Get<UIToggle>(Get("MusicToggle"));
        HighTog = Get<UIToggle>(Get(ball, "High"));
        MiddleTog = Get<UIToggle>(Get(ball, "Middle"));
        LowTog = Get<UIToggle>(Get(ball, "Low"));
        MicPopup = Get<UIPopupList>(Get("Mic"));
        // Entries 0, 1 and 2 carry their index as data; GetTalk() must return 0..2 to index items,
        // and OnMicSet stores the chosen entry's data.
        MicPopup.Clear();
        MicPopup.AddItem(LanguageManager.GetLanguage("728"), 0);
        MicPopup.AddItem(LanguageManager.GetLanguage("729"), 1);
        MicPopup.AddItem(LanguageManager.GetLanguage("730"), 2);
        MicPopup.value = MicPopup.items[LocalDataManager.GetTalk()];
        MicPopup.onChange.Add(new EventDelegate(OnMicSet));
    }


    public override void Start()
    {
        base.Start();
        MusicTog.value = LocalDataManager.IsMusicON;
        SoundTog.value = LocalDataManager.IsSoundON;
        // BallQuality 0, 1 and 2 map to Low, Middle and High; any other value leaves every quality
        // toggle as the prefab set it.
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
    }

    public void MusicToggle()
    {
        // Flips the stored flag first and writes the toggle from it, so the toggle follows
        // storage.
        bool isOn = !LocalDataManager.IsMusicON;
        LocalDataManager.IsMusicON = isOn;
        MusicTog.value = isOn;
    }

    public void SoundToggle()
    {
        bool isOn = !LocalDataManager.IsSoundON;
        LocalDataManager.IsSoundON = isOn;
        SoundTog.value = isOn;
    }

    /// <summary>
    /// 最高画质
    /// </summary>
    public void High()
    {
        // Quality values are 2 high, 1 middle and 0 low, matching the switch in Start.
        HighTog.value = true;
        LocalDataManager.BallQuality = 2;
    }

    /// <summary>
    /// 中等画质
    /// </summary>
    public void Middle()
    {
        MiddleTog.value = true;
        LocalDataManager.BallQuality = 1;

    }

    /// <summary>
    /// 最低画质
    /// </summary>
    public void Low()
    {
        LowTog.value = true;
        LocalDataManager.BallQuality = 0;
    }

    public void OnMicSet()
    {
        LocalDataManager.SetTalk((int)MicPopup.data);
    }
}
