/*
 * Shows a paged story view of a player's levels, one page per level from 1 up to the viewed
 * player's level, with a picture, time, name, description and an optional sound. Show creates the
 * single panel on first use, stores the level, page and sound id in static fields, and opens it.
 * Open fills the labels and starts the picture download. Paging moves the shared index and either
 * reloads the picture or just refreshes labels. For the local player only, a use button sends the
 * chosen sound id to the server and refreshes the labels on success.
 */
using UnityEngine;

public class PlayerLevelStoryUIPanel : BasePanel
{
    public static usercmd.SnsUserInfo curUserInfo;
    /// <summary>
    /// Upper bound for paging; index below is the current page, from 1 to this value.
    /// </summary>
    private static int curlevel;
    private static int index;
    /// <summary>
    /// Level whose sound is selected for the user, with 0 meaning none.
    /// </summary>
    private static int m_soundID;
    /// <summary>
    /// Level of the config entry last shown by freshLable; the try and use buttons act on this
    /// value.
    /// </summary>
    private static int currLevel;

    //手动赋值区

    private UILabel PageLabel;
    private UIPlayTween MaskPlayTween;

    private UITexture MainTexture;
    private UILabel TimeLable;
    private UILabel NameLable;
    private UILabel DesLable;

    private GameObject TrySoundBtn;
    private GameObject UseSoundBtn;

    private UILabel soundLabel;
    private GameObject soundSelectIcon;

    private PlayerLevelItem levelItem;
    public bool isShowSet=false;


    //——————————————

    private static PlayerLevelStoryUIPanel instance = null;

    /// <summary>
    /// True from the start of freshTexure until its callback runs with a live MainTexture; paging
    /// is ignored while it is set.
    /// </summary>
    private bool downloading = false;

    /// <summary>
    /// Builds the panel only while instance is null, puts it under the UI root at zero offset and
    /// unit scale, then runs the language filter over its labels.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject panelObj = ResManager.GetGameObj("PlayerLevelStoryUIPanel");
            panelObj.transform.parent = UICenter.instance.Root;
            panelObj.transform.localPosition = Vector3.zero;
            panelObj.transform.localScale = Vector3.one;
            instance = panelObj.AddComponent<PlayerLevelStoryUIPanel>();

            LanguageManager.FilterUILable(panelObj.transform);
        }
    }

    public  static void Show(int level,int soundId,usercmd.SnsUserInfo userInfo)
    {
        Init();
        curUserInfo = userInfo;
        curlevel = level;
        // Paging starts on the last page, so a level 5 user opens on "5/5".
        index = level;

        m_soundID = soundId;

        // Sound setting is offered only when viewing the local player; a stored sound id above the
        // level is reset to 0 here and on the server.
        if (LocalDataManager.ID == userInfo.Uid)
        {
            instance.isShowSet = true;
            //判断等级避免出错
            if (soundId > level)
            {
                m_soundID = 0;
                NetworkUpdater.instance.SetSoundId((err) => {
                    if (err.RetCode == 0)
                    {
                        if (curUserInfo != null)
                        {
                            curUserInfo.SoundId = 0;

                        }
                        instance.freshLable();
                    }
                }, 0);
            }
        }
        else
        {
            instance.isShowSet = false;
        }
        instance.Open();
    }


    public override void Awake()
    {
        base.Awake();

        // Wiring relies on the order of ObjectList: 0 picture, 1 return, 2 previous, 3 next, 4
        // mask tween, 6 to 8 time, name and description, 9 page label, 10 level item, 11 help, 12
        // and 13 sound buttons, 14 sound label, 15 selection mark.
        UIReference reference = GetComponent<UIReference>();

        if (reference != null)
        {
            MainTexture = reference.ObjectList[0].GetComponent<UITexture>();

            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = Return;
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = PrePage;
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = NextPage;

            MaskPlayTween = reference.ObjectList[4].GetComponent<UIPlayTween>();
            

            PageLabel = reference.ObjectList[9].GetComponent<UILabel>();
            levelItem = reference.ObjectList[10].AddComponent<PlayerLevelItem>();
            TimeLable = reference.ObjectList[6].GetComponent<UILabel>();
            NameLable = reference.ObjectList[7].GetComponent<UILabel>();
            DesLable = reference.ObjectList[8].GetComponent<UILabel>();

            reference.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = (go) => { HowTipsItem.Show(LanguageManager.GetLanguage(1927), LanguageManager.GetLanguage(1928),false); };

            TrySoundBtn = reference.ObjectList[12];
            TrySoundBtn.AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    // Plays the sound of the page being shown, not the selected one.
                    Config.ConfigObj.PlayerLevelConfig config = Config.ConfigObj.PlayerLevelConfig.Get(currLevel);
                    if (config != null)
                    {
                        SoundManager.instance.PlayEvent(config.Sound,true,1f);
                    }
                };
            UseSoundBtn = reference.ObjectList[13];

            UseSoundBtn.AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                //如果正是成长音效界面则是取消
                if (soundSelectIcon.activeInHierarchy)
                {
                    // The mark being visible means this page's sound is in use, so the button
                    // clears the choice by sending 0.
                    m_soundID = 0;
                    
                    NetworkUpdater.instance.SetSoundId((err) => { if (err.RetCode == 0)
                    {
                        if (curUserInfo != null)
                        {
                            curUserInfo.SoundId = (uint)m_soundID;
                        }
                        freshLable();
                    } }, 0);

                }
                else
                {
                    // Otherwise selects this page's level as the sound id; the success message
                    // appears at once, before the server replies.
                    m_soundID = currLevel;

                    NetworkUpdater.instance.SetSoundId((err) => { if (err.RetCode == 0)
                    {
                        if (curUserInfo != null)
                        {
                            curUserInfo.SoundId = (uint)m_soundID;
                        }
                        freshLable();
                    } }, m_soundID);
                    
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(4087), PopMessageUIItem.PopType.Success);
                }
            };
            soundLabel = reference.ObjectList[14].GetComponent<UILabel>();
            soundSelectIcon = reference.ObjectList[15];

            // Stays hidden until freshLable finds a page with a sound name while isShowSet is
            // true, so other players never see it.
            UseSoundBtn.SetActive(false);
        }
    }

    public override void Open()
    {
        curTempPanel = this;
        base.Open();

        freshLable();
        // No mask on the first load, so the download is queued without delay.
        freshTexure(false);
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    

    private void freshLable()
    {
        // Shows the page against the total, e.g. "3/5", and reads the PlayerLevelConfig entry for
        // that page.
        PageLabel.text = index + "/" + curlevel;

        Config.ConfigObj.PlayerLevelConfig config = Config.ConfigObj.PlayerLevelConfig.Get(index);

        TimeLable.text = LanguageManager.GetLanguage(config.Time);

        NameLable.text = LanguageManager.GetLanguage(config.Name);

        DesLable.text = LanguageManager.GetLanguage(config.Des);

        // The try button follows SoundName for everyone; the use button is toggled only when
        // isShowSet is true.
        if (config.SoundName != string.Empty)
        {
            TrySoundBtn.SetActive(true);
            soundLabel.text = LanguageManager.GetLanguage(config.SoundName);
            if (isShowSet)
            {
                UseSoundBtn.SetActive(true);
            }

        }
        else
        {
            TrySoundBtn.SetActive(false);
            if (isShowSet)
            {
                UseSoundBtn.SetActive(false);
            }
        }

        currLevel = config.Level;

        // The selection mark is updated only for entries with a Sound, so on other pages it keeps
        // its last state.
        if (config.Sound != string.Empty)
        {
            
            if (m_soundID == config.Level)
            {
                soundSelectIcon.SetActive(true);
            }
            else
            {
                soundSelectIcon.SetActive(false);
            }
        }

        levelItem.SetInfo(index);
    }

    private void freshTexure(bool mask = true)
    {
        downloading = true;

        // Waits 0.1 s when mask is true and none otherwise, then downloads the picture for the
        // current index.
        Loom.QueueOnMainThread(() =>
        {
            DXLoad.instance.DownLoadTexture(Config.ConfigObj.PlayerLevelConfig.Get(index).Texture, (tex) =>
            {
                if (MainTexture != null)
                {
                    MaskPlayTween.Play(false);
                    MainTexture.mainTexture = tex;
                    // The texture's name is set to the config path so paging can tell whether the
                    // next page needs a new picture.
                    MainTexture.mainTexture.name = Config.ConfigObj.PlayerLevelConfig.Get(index).Texture;

                    // Labels are refreshed again once the picture arrives.
                    freshLable();

                    downloading = false;
                    ResManager.Unload();
                }
            }, Config.ConfigObj.GameConfig.Get("DownloadPicUrl").Key);
        }, mask ? 0.1f : 0);
    }

    

    public void NextPage(GameObject go)
    {
        if (downloading)
        {
            return;
        }

        // Moves forward until curlevel; on the last page message 4175 is shown instead.
        if(index < curlevel)
        {
            index++;
            // Neighbouring levels sharing one picture only refresh labels, with no mask or
            // download.
            if(MainTexture.mainTexture.name != Config.ConfigObj.PlayerLevelConfig.Get(index).Texture)
            {
                MaskPlayTween.Play(true);
                freshTexure(true);
            }
            else
            {
                freshLable();
            }
        }
        else
        {
            PopMessageUIItem.Show(4175);
        }
    }

    public void PrePage(GameObject go)
    {
        if (downloading)
        {
            return;
        }

        // The page never drops below 1; on the first page message 4174 is shown.
        if (index > 1)
        {
            index--;
            if (MainTexture.mainTexture.name != Config.ConfigObj.PlayerLevelConfig.Get(index).Texture)
            {
                MaskPlayTween.Play(true);
                freshTexure(true);
            }
            else
            {
                freshLable();
            }
        }
        else
        {
            PopMessageUIItem.Show(4174);
        }
    }

    public void Return(GameObject go)
    {
        // Closing also destroys the panel's game object.
        Close();
    }
}
