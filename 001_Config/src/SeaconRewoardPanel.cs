/*
 * Presents season-end rewards over up to three clicks on one panel that is created on demand. A
 * login reward is first copied field by field into a season check result. Show then stores it,
 * resets Step and opens page 1 with the old rank, the currency amount, an optional medal and an
 * optional icon box. Clicke moves from Step 1 to the team page when a team season result exists,
 * and otherwise straight to page 2. From the team page it goes to page 2, and from page 2 it
 * closes. Each page toggles pag1 and pag2, lays out its reward slots and replays the tween.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;
using Config;
using ConfigObj = Config.ConfigObj;

public class SeaconRewoardPanel : MonoBehaviour
{
    /// <summary>
    /// Backing field for the panel created on demand; the delayed sound in Page2Open checks it to
    /// tell whether the panel still exists.
    /// </summary>
    static SeaconRewoardPanel minstance = null;
    usercmd.RetCheckSeason curReward = null;

    /// <summary>
    /// Click state used by Clicke: 1 on page 1, 2 on the team page, 3 on page 2.
    /// </summary>
    int Step = 1;

    UILabel TopTitle;

    UILabel  Title1;
    LevelBigItem Level1;
    UILabel BBtCountLable;
    UISprite HonorSprite;
    UISprite Reward1Sprite;
    UILabel HonorNameLable;
    UITexture IconBoxSprite;
    UILabel IconBoxLable;

    UILabel Title2;
    LevelBigItem Level2;

    GameObject pag1;
    GameObject pag2;

    UIPlayTween PlayTween;

    Transform R1;
    Transform R2;
    Transform R3;

    UITexture ZhanduiHornor;

    public static SeaconRewoardPanel instance 

    {

        get
        {
            if (minstance == null)
            {
                GameObject UIObj = ResManager.GetGameObj("SeaconRewoardPanel", null);
                UIObj.transform.parent = UICenter.instance.Root;
                UIObj.transform.localPosition = Vector3.zero;
                UIObj.transform.localScale = Vector3.one;
                minstance = UIObj.AddComponent<SeaconRewoardPanel>();
                LanguageManager.FilterUILable(UIObj.transform);
            }


            return minstance;
        }

    }


    /// <summary>
    /// Reads the widgets by fixed index from the UIReference list; index 7 is the page 2 level
    /// badge and index 8 is its title.
    /// </summary>
    public void Awake()
    {
        UIReference r = this.GetComponent<UIReference>();
        if (r != null)
        {
            PlayTween = this.GetComponent<UIPlayTween>();

            Level1 = LevelBigItem.Create(r.ObjectList[0].transform);
            Title1 = r.ObjectList[1].GetComponent<UILabel>();
            BBtCountLable = r.ObjectList[2].GetComponent<UILabel>();
            HonorNameLable = r.ObjectList[3].GetComponent<UILabel>();
            IconBoxLable = r.ObjectList[4].GetComponent<UILabel>();
            HonorSprite = r.ObjectList[5].GetComponent<UISprite>();
            IconBoxSprite = r.ObjectList[6].GetComponent<UITexture>();
           
            Title2 = r.ObjectList[8].GetComponent<UILabel>();
            Level2 = LevelBigItem.Create(r.ObjectList[7].transform);

            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = this.Close;
            r.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = this.Clicke;

            pag1 = r.ObjectList[10];
            pag2 = r.ObjectList[11];

            // Slots R1 to R3 are read only when the reference list has more than 13 entries.
            if (r.ObjectList.Count > 13)
            {
                R1 = r.ObjectList[13].transform;
                R2 = r.ObjectList[14].transform;
                R3 = r.ObjectList[15].transform;
            }

            ZhanduiHornor = r.ObjectList[16].GetComponent<UITexture>();
            TopTitle = r.ObjectList[17].GetComponent<UILabel>();
            Reward1Sprite = r.ObjectList[18].GetComponent<UISprite>();
        }
    }

    public void Show(usercmd.RetLoginMsg.SReward reward)
    {
        RetCheckSeason r = new RetCheckSeason();
        r.OldSeason = reward.OldSeason;
        r.OldLevel = reward.OldLevel;
        r.OldScores = reward.OldScores;
        r.NewLevel = reward.NewLevel;
        r.NewScores = reward.NewScores;
        r.EMoney = reward.EMoney;
        r.Medal = reward.Medal;
        r.IconBox = reward.IconBox;

        // The team part is copied only when it is present, and a non-null team part is what sends
        // Clicke to the team page.
        if (reward.CorpSeason != null)
        {
            r.CorpSeason = new RetCorpSeason();

            r.CorpSeason.CorpId = reward.CorpSeason.CorpId;
            r.CorpSeason.Emoney = reward.CorpSeason.EMoney;
            r.CorpSeason.NewCup = reward.CorpSeason.NewCup;
            r.CorpSeason.NewLevel = reward.CorpSeason.NewLevel;
            r.CorpSeason.OldSeason = reward.CorpSeason.OldSeason;
            r.CorpSeason.OldLevel = reward.CorpSeason.OldLevel;
            r.CorpSeason.OldCup = reward.CorpSeason.OldCup;
            r.CorpSeason.MushroomNum = reward.CorpSeason.MushroomNum;
        }

        Show(r);
    }


    public void Show(usercmd.RetCheckSeason reward)
    {
        curReward = reward;

        // Resetting Step means a newly shown reward starts on page 1, whatever page was open
        // before.
        Step = 1;

        Page1Open();
    }


    void Page1Open()
    {
        SoundManager.instance.PlayEvent("UIS_Jiesuan_jiemian", true, 1f);

        pag1.SetActive(true);
        pag2.SetActive(false);

        ZhanduiHornor.enabled = false;
        List<Transform> RList = new List<Transform>();

        // The rank name is looked up from both the old level and the old scores, then placed into
        // text 1657.
        Title1.text = LanguageManager.GetLanguage("1657", LanguageManager.GetLanguage(
           Config.ConfigObj.LevelConfig.GetNameByID((int)curReward.OldLevel, (int)curReward.OldScores)));
        TopTitle.text = LanguageManager.GetLanguage(1658);

        BBtCountLable.text = LanguageManager.GetLanguage(4499, curReward.EMoney, LanguageManager.GetLanguage(756));

        Reward1Sprite.spriteName = "bbtang";
        Reward1Sprite.width = 54;
        Reward1Sprite.height = 62;

        RList.Add(R1);

        // The reward sounds are staggered at 1.2, 1.35 and 1.5 seconds, one for each slot that is
        // shown.
        Loom.QueueOnMainThread(() =>
        {
            SoundManager.instance.PlayEvent("UIS_Jiesuan_jiangli_1", true, 1f);
        }, 1.2f);

        // A medal of 0 means no medal, so slot R2 is hidden and left out of the layout below.
        if (curReward.Medal > 0)
        {
            HonorSprite.spriteName = Config.ConfigObj.HonorConfig.GetHonorIconByID((int)curReward.Medal);
            HonorNameLable.text = LanguageManager.GetLanguage(4265,
                LanguageManager.GetLanguage(Config.ConfigObj.HonorConfig.GetHonorDicNameByID((int)curReward.Medal)));

            R2.gameObject.SetActive(true);
            RList.Add(R2);

            Loom.QueueOnMainThread(() =>
            {
                SoundManager.instance.PlayEvent("UIS_Jiesuan_jiangli_2", true, 1f);
            }, 1.35f);
        }
        else
        {
            R2.gameObject.SetActive(false);
        }

        if (curReward.OldLevel >= 12)
        {
            SoundManager.instance.PlayEvent("UIS_Jiesuan_chaofan", true, 1f);
        }

        Level1.InitInfo((int)curReward.OldLevel, (int)curReward.OldScores);

        // The icon box works the same way: 0 hides R3, and otherwise its texture and name come
        // from the honor config's circle entry.
        if (curReward.IconBox > 0)
        {

            IconBoxSprite.mainTexture = (Texture)ResManager.GetResouse<Texture2D>(
                Config.ConfigObj.HonorConfig.GetCircleIconByID((int)curReward.IconBox));
            IconBoxLable.text = LanguageManager.GetLanguage(Config.ConfigObj.HonorConfig.GetCircleConfigByID((int)curReward.IconBox).Name);

            R3.gameObject.SetActive(true);
            RList.Add(R3);

            Loom.QueueOnMainThread(() =>
            {
                SoundManager.instance.PlayEvent("UIS_Jiesuan_jiangli_3", true, 1f);
            }, 1.5f);

        }
        else
        {
            R3.gameObject.SetActive(false);
        }

        // Centres the visible slots 165 units apart at y -97. With three slots, start x is -165,
        // giving -165, 0 and 165; two slots sit at -82.5 and 82.5; one slot sits at 0.
        Vector3 start = new Vector3(-165 * (RList.Count - 1) / 2f, -97, 0);

        for (int i = 0; i < RList.Count; ++i)
        {
            RList[i].localPosition = start + Vector3.right * i * 165;
        }

        PlayTween.resetOnPlay = true;
        PlayTween.Play(true);
    }

    void Page1ZhanduiOpen()
    {
        pag1.SetActive(true);
        pag2.SetActive(false);

        // The team page hides the personal rank badge and shows a team honor texture named from
        // the new team level. In this method the medal slot is hidden and the box slot shown
        // without any condition.
        Level1.gameObject.SetActive(false);
        ZhanduiHornor.enabled = true;
        List<Transform> RList = new List<Transform>();

        TopTitle.text = LanguageManager.GetLanguage(4909);

        Title1.text = LanguageManager.GetLanguage("4784", curReward.CorpSeason.NewLevel);
      

        ZhanduiHornor.mainTexture = (Texture)ResManager.GetResouse<Texture2D>("zdrongyu_" + curReward.CorpSeason.NewLevel);

        BBtCountLable.text = LanguageManager.GetLanguage(4499, curReward.CorpSeason.MushroomNum, LanguageManager.GetLanguage(4750));

        Reward1Sprite.spriteName = "mogu";
        // The fixed size set after MakePixelPerfect overrides it, so the sprite ends up 50 by 50.
        Reward1Sprite.MakePixelPerfect();
        Reward1Sprite.width = 50;
        Reward1Sprite.height = 50;

        RList.Add(R1);

        R2.gameObject.SetActive(false);

        IconBoxSprite.mainTexture = (Texture)ResManager.GetResouse<Texture2D>("zdbox_" + curReward.CorpSeason.NewLevel);
            IconBoxLable.text = LanguageManager.GetLanguage(4785);

            R3.gameObject.SetActive(true);
            RList.Add(R3);

        Vector3 start = new Vector3(-165 * (RList.Count - 1) / 2f, -97, 0);

        for (int i = 0; i < RList.Count; ++i)
        {
            RList[i].localPosition = start + Vector3.right * i * 165;
        }

        PlayTween.resetOnPlay = true;
        PlayTween.Play(true);
    }

    void Page2Open()
    {
        SoundManager.instance.PlayEvent("UIS_LevelUpOpen", true, 1f);
        pag1.SetActive(false);
        pag2.SetActive(true);

        PlayTween.resetOnPlay = true;
        PlayTween.Play(true);

       
            // The star sound waits 1 second plus 0.1 per new score; for example, 5 scores gives
            // 1.5 seconds.
            Loom.QueueOnMainThread(() =>
            {
                //防止面板被强杀后调用声音
                if(minstance != null)
                    SoundManager.instance.PlayEvent("UIS_LevelUpStar", true, 1f);
            }, 1f + (float)curReward.NewScores * 0.1f);

        Level2.InitInfo((int)curReward.NewLevel, (int)curReward.NewScores);

        // Unlike page 1, this looks up the new rank name by level alone.
        Title2.text = LanguageManager.GetLanguage("1657",
           LanguageManager.GetLanguage(ConfigObj.LevelConfig.GetNameByID((int)curReward.NewLevel)));



    }

    public void Close(GameObject go)
    {
        SoundManager.instance.PlayEvent("UIS_LevelUpHide", true, 1f);
        // Destroys the panel through minstance, so once it is destroyed, the next access to
        // instance builds a fresh panel from the prefab.
        GameObject.Destroy(minstance.gameObject);
    }

    public void Clicke(GameObject go)
    {
        // Clicks are ignored while pag1's local y is below -101, and before any reward has been
        // shown.
        if (pag1.transform.localPosition.y < -101)
            return;

        if (curReward == null)
            return;

        switch (Step)
        {
            case 1:
                if (curReward.CorpSeason != null)
                {
                    Page1ZhanduiOpen();
                    Step=2;
                }
                else
                {
                    Page2Open();
                    Step = 3;
                }
                break;

            case 2:
              
                Page2Open();
                Step = 3;
                break;

            case 3:
                // Close does not use its argument, so null is passed here.
                Close(null);
                break;
        }
    }

}
