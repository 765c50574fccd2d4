/*
 * Shows an MVP popup with a count filled into a localized message, and plays its sound after
 * opening. Show must set count before Open, because Open reads it. Two buttons close the popup and
 * continue the result sequence through GameOverPop; a third closes it and skips the rest through
 * GameOverSkipAll.
 */
using UnityEngine;

public class GameResultMvpPop : BasePanel
{
    static GameResultMvpPop instance;

    UILabel Content;

    int count;
    /// <summary>
    /// Built from its prefab only while instance is null; Close destroys the object, so each Show
    /// after a close builds a new one.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            var panel = ResManager.GetGameObj("GameResultMvpPop");
            panel.transform.parent = UICenter.instance.Root;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            instance = panel.AddComponent<GameResultMvpPop>();
            LanguageManager.FilterUILable(panel.transform);
        }
    }
    public static void Show(int count)

    {

        Init();
        instance.count = count;
        instance.Open();
        SoundManager.instance.PlayEvent("UIS_MVP");
    }

    public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {


            // Slots 0 and 2 both continue the sequence, slot 3 skips it, and slot 1 holds the
            // message label.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
              {
                  Close();
                  PlayerManager.instance.GameOverSkipAll();
              };

            Content = r.ObjectList[1].GetComponent<UILabel>();

            UICenter.ResetShader(gameObject);

        }
    }

    public override void Open()
    {
        curTempPanel = this;
        base.Open();

        Content.text = LanguageManager.GetLanguage(4193, count);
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
