/*
 * Shows a one-off popup with the current room mode's name and either a win view or a loss view,
 * and plays a matching sound. Show builds the popup lazily under the UI root, stores the mode and
 * outcome on the single instance, then opens it. Open reads those fields, so they must be set
 * before it runs. Either button destroys the popup, so the next Show loads a fresh one.
 */
using UnityEngine;

public class GameResultWinPop : BasePanel
{
    private static GameResultWinPop instance;

    private RoomType roomType;
    UILabel Title;
    UILabel Title2;

    GameObject Win;
    GameObject NotWin;
    bool iswin = true;
    /// <summary>
    /// Builds only when no instance exists. A destroyed Unity object compares equal to null here,
    /// so a closed popup is rebuilt on the next Show.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("GameResultWinPop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<GameResultWinPop>();
            LanguageManager.FilterUILable(go.transform);
        }

    }

    //房间类型
    public static void Show(RoomType roomType, bool iswin)
    {
        Init();
        instance.roomType = roomType;
        instance.iswin = iswin;
        instance.Open();
    }


    public override void Awake()
    {
        base.Awake();
        var reference = GetComponent<UIReference>();
        if (reference != null)
        {
            // The first button moves on to the next game-over step through GameOverPop. The sixth
            // button (index 5) skips every remaining step through GameOverSkipAll.
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                Close();
                PlayerManager.instance.GameOverSkipAll();
            };
            Title = reference.ObjectList[1].GetComponent<UILabel>();
            Title2 = reference.ObjectList[2].GetComponent<UILabel>();
            Win = reference.ObjectList[3];
            NotWin = reference.ObjectList[4];
            UICenter.ResetShader(gameObject);
        }
    }

    public override void Open()
    {
        BasePanel.curTempPanel = this;
        base.Open();
        var str = GameUtils.GetRoomTypeStr(roomType);
        // Both title labels show the same room-mode text.
        Title2.text = Title.text = str;
        Win.SetActive(iswin);
        NotWin.SetActive(!iswin);
        SoundManager.instance.PlayEvent(iswin ? "UIS_WinGold" : "UIS_FaileWhite");
    }


    public override void Close()
    {
        base.Close();
        // Destroying the object, rather than only hiding it, makes Init build a new popup next
        // time.
        Destroy(gameObject);
    }

    public void CloseButton(GameObject go)
    {
        PlayerManager.instance.GameOverPop();
        Close();
    }
}
