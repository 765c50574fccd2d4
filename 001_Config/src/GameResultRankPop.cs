/*
 * Shows a rank popup in one of three styles. Show stores rank, roomType and type, then opens. Open
 * writes the same localized rank text into three labels, shows the Best, Normal or Faile object
 * for type 1, 2 or 3, and queues the matching sound through Loom. Any other type shows none of the
 * three objects and plays no sound.
 */
using UnityEngine;

public class GameResultRankPop : BasePanel
{
    static GameResultRankPop instance;

    UILabel Content;
    UILabel Content1;
    UILabel Content2;

    UILabel Title1;
    UILabel Title2;
    UILabel Title3;
    GameObject Best;
    GameObject Normal;
    GameObject Faile;

    int rank;
    RoomType roomType;
    /// <summary>
    /// Created from its prefab only while instance is null; Close destroys it, so the next Show
    /// rebuilds it.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            var panel = ResManager.GetGameObj("GameResultRankPop");
            panel.transform.parent = UICenter.instance.Root;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            instance = panel.AddComponent<GameResultRankPop>();
            LanguageManager.FilterUILable(panel.transform);
        }
    }
    int type;
    public static void Show(int rank, RoomType roomType, int type)

    {

        Init();
        instance.rank = rank;
        instance.roomType = roomType;
        instance.type = type;
        instance.Open();

    }

    public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {


            // Slot 0 closes and continues with GameOverPop; slot 9 closes and skips the rest with
            // GameOverSkipAll.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
              {
                  Close();
                  PlayerManager.instance.GameOverSkipAll();
              };
            Content = r.ObjectList[1].GetComponent<UILabel>();
            Content1 = r.ObjectList[2].GetComponent<UILabel>();
            Content2 = r.ObjectList[3].GetComponent<UILabel>();
            Best = r.ObjectList[5];
            Normal = r.ObjectList[6];
            Faile = r.ObjectList[7];
            UICenter.ResetShader(gameObject);

        }
    }

    public override void Open()
    {
        curTempPanel = this;
        base.Open();

        // All three labels carry the same text: string 285 formatted with rank.
        Content2.text = Content1.text = Content.text = LanguageManager.GetLanguage(285, rank);
        Best.SetActive(type == 1);
        Normal.SetActive(type == 2);
        Faile.SetActive(type == 3);

        // The sound is handed to Loom's queue instead of being played inside Open.
        Loom.QueueOnOneAction(() => {
            switch (type)
            {
                case 1:
                    SoundManager.instance.PlayEvent("UIS_WinGold");
                    break;
                case 2:
                    SoundManager.instance.PlayEvent("UIS_WinGreen");
                    break;
                case 3:
                    SoundManager.instance.PlayEvent("UIS_White");
                    break;
            }
        },false);
    }


    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    public void CloseButton(GameObject go)
    {
        Close();
        PlayerManager.instance.GameOverPop();
    }
}
