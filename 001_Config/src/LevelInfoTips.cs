/*
 * Shows a popup that describes one player level. The instance property loads the "LevelInfoTips"
 * prefab under UICenter's root on first use and keeps its component in a static field. Awake wires
 * the widgets and two click handlers from UIReference slots, and Show fills the title,
 * description, icon and frame for a level and plays the panel tween. Close destroys the object,
 * which makes the static field compare equal to null in Unity, so the next instance access builds
 * a new popup.
 */
using UnityEngine;

public class LevelInfoTips : BasePanel
{
    static LevelInfoTips minstance;
    public static LevelInfoTips instance
    {
        get
        {
            if (minstance == null)
            {
                GameObject newGrid = ResManager.GetGameObj("LevelInfoTips");
                newGrid.transform.parent = UICenter.instance.Root;
                newGrid.transform.localPosition = new Vector3(0, 0, 0);
                newGrid.transform.localScale = Vector3.one;
                minstance = newGrid.AddComponent<LevelInfoTips>();
            }
            return minstance;
        }
    }
    UIReference r;
    UITexture LevelIcon;
    UITexture LevelBox;
    UILabel LevelLable;
    UILabel Title;
    UILabel TextLable;
    public override void Awake()
    {
        base.Awake();
        r = GetComponent<UIReference>();
        if (r != null)
        {
            LevelIcon = r.ObjectList[0].GetComponent<UITexture>();
            Title = r.ObjectList[1].GetComponent<UILabel>();
            TextLable = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = Close;
            LevelBox = r.ObjectList[4].GetComponent<UITexture>();
            LevelLable = r.ObjectList[5].GetComponent<UILabel>();
            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = PLevelTipsClick;
        }
    }
    public void Close(GameObject go)
    {
        Destroy(gameObject);
    }
    public void Show(int Level)
    {
        // Stores this panel in the inherited curPopTempPanel field before the open tween plays.
        curPopTempPanel = this;
        PlayTween.Play(true);
        Title.text = LanguageManager.GetLanguage(Config.ConfigObj.PlayerLevelConfig.Get(Level).Name);
        TextLable.text = LanguageManager.GetLanguage(Config.ConfigObj.PlayerLevelConfig.Get(Level).Des);
        LevelIcon.mainTexture = ResManager.GetResouse<Texture2D>("Level" + Level);
        LevelLable.text = Level.ToString();
        // Frames come in bands of ten levels: levels 1 to 10 use "LevelBox1" and 11 to 20 use
        // "LevelBox2", so level 23 gives (22 / 10) + 1 = 3.
        LevelBox.mainTexture = ResManager.GetResouse<Texture2D>("LevelBox" + ((Level - 1) / 10 + 1));
    }
    public void PLevelTipsClick(GameObject go)
    {
        HowTipsItem.Show(LanguageManager.GetLanguage((object)1927), LanguageManager.GetLanguage((object)1928));
    }
}
