/*
 * Shows the player's own team after a match: its name, icon and frame, and a cup count that ticks
 * from the old total to the new one with a gain or loss label. Show builds the panel from its
 * prefab and opens it. Open looks up the player's team in the finished room and, if it is not
 * there, moves straight on. Both buttons close and destroy the panel; one continues the result
 * sequence through GameOverPop and the other skips the rest through GameOverSkipAll.
 */
using UnityEngine;
using usercmd;

public class GameResultCorpReward : BasePanel
{
    static GameResultCorpReward instance;
    UILabel Title;
    UITexture Icon;
    UITexture IconBox;
    UILabel Name;
    UILabel CupNum;
    Transform CupGlow;
    UILabel AddLabel;
    UILabel MinusLabel;
    /// <summary>
    /// The panel is created only while instance is null; Close destroys the object, so the next
    /// Show builds a fresh one.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            var panel = ResManager.GetGameObj("GameResultCorpReward");
            panel.transform.parent = UICenter.instance.Root;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            instance = panel.AddComponent<GameResultCorpReward>();
            UICenter.ResetShader(panel);
            LanguageManager.FilterUILable(panel.transform);
        }
    }
    public static void Show()

    {

        Init();

        instance.Open();

    }
    public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {


            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Next();
            };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                SkipAll();
            };
            Title = r.ObjectList[2].GetComponent<UILabel>();
            Icon = r.ObjectList[3].GetComponent<UITexture>();
            IconBox = r.ObjectList[4].GetComponent<UITexture>();
            Name = r.ObjectList[5].GetComponent<UILabel>();
            // Slot 6 is not read; the cup widgets start at slot 7.
            CupNum = r.ObjectList[7].GetComponent<UILabel>();
            CupGlow = r.ObjectList[8].transform;
            AddLabel = r.ObjectList[9].GetComponent<UILabel>();
            MinusLabel = r.ObjectList[10].GetComponent<UILabel>();
        }
    }
    public override void Open()
    {
        base.Open();
        curTempPanel = this;

        BLevelInfo.BattleNode selfInfo = null;
        // The team whose Id equals the player's CorpId is the one shown, and the loop stops at the
        // first match.
        foreach (var info in PlayerManager.instance.CurEndRoom.BLevel.Teams)
        {
            if (info.Id == UINetData.Instance.SelfPlayerDetailInfo.CorpId)
            {
                selfInfo = info;
                break;
            }
        }
        var rank = PlayerManager.instance.CurEndRoom.UserSelf.Rank;

        if (selfInfo != null)
        {
            Title.text = LanguageManager.GetLanguage(4644, rank);
            DXLoad.instance.DownLoadZhanDuiIcon((int)selfInfo.ClassicLogo, selfInfo.Logo, (tex) =>
            {
                Icon.mainTexture = tex;
            });
            IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + selfInfo.Level.ToString());
            Name.text = selfInfo.Name;
            CupNum.text = PlayerManager.instance.CurEndRoom.BLevel.OldCupNum.ToString();
            // The glow stretches to the digit count of the old total, so 1250 gives an x scale of
            // 4.
            CupGlow.localScale = new Vector3(CupNum.text.Length, 1, 1);
            int add = PlayerManager.instance.CurEndRoom.BLevel.CupNum - PlayerManager.instance.CurEndRoom.BLevel.OldCupNum;
            if (add > 0)
            {
                AddLabel.gameObject.SetActive(true);
                MinusLabel.gameObject.SetActive(false);
                AddLabel.text = "+" + add;
            }
            else
            {
                AddLabel.gameObject.SetActive(false);
                MinusLabel.gameObject.SetActive(true);
                // This branch covers both a loss and no change. Each digit d becomes the character
                // with code 97 + d, so a loss of 12 reads "-bc" and no change reads "-a".
                var minusStr = "-";
                var str = (-add) + "";
                foreach (var c in str)
                {
                    minusStr += (char)(97 + int.Parse(c + ""));
                }
                MinusLabel.text = minusStr;
            }
            // After about 1.27 seconds the old total gives way to the new one and both delta
            // labels hide. The null check skips this step once the panel has been destroyed.
            Loom.QueueOnMainThread(() =>
            {
                if (CupNum != null)
                {
                    CupNum.text = PlayerManager.instance.CurEndRoom.BLevel.CupNum.ToString();
                    AddLabel.gameObject.SetActive(false);
                    MinusLabel.gameObject.SetActive(false);
                }
            }, 1.2666667f);
        }
        else
        {
            Next();
        }
    }
    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    public void Next()
    {
        Close();
        PlayerManager.instance.GameOverPop();
    }
    public void SkipAll()
    {
        Close();
        PlayerManager.instance.GameOverSkipAll();
    }
}
