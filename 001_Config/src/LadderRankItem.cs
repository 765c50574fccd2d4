/*
 * Shows one row of the ladder ranking. Awake looks up the child widgets by fixed index in the
 * UIReference list, and SetInfo fills them from a ladder record and a rank number. When SetInfo
 * gets the local player's record, it also stores that row's rank in the static SelfRank, which the
 * ranking popup reads afterwards for its pinned own-row. Clicking the icon opens the player's mini
 * profile.
 */
using UnityEngine;

public class LadderRankItem : MonoBehaviour
{
    UILabel Name;
    UITexture Icon;
    UISprite State;
    GameObject Friends;
    UISprite Sex;
    UILabel Floor;
    UILabel RankLabel;
    /// <summary>
    /// Label position from the prefab, captured in Awake so that ranks above 3 can restore it after
    /// a top-3 fill has moved the label.
    /// </summary>
    Vector3 RankLabelPos;
    UISprite RankSprite;

    LevelItem Level;
    UISprite Back;

    usercmd.RLadderInfo  Info;

    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Name = r.ObjectList[0].GetComponent<UILabel>();
            Icon = r.ObjectList[1].GetComponent<UITexture>();
            NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[1]).onClick = OnClickIcon;
            State = r.ObjectList[2].GetComponent<UISprite>();
            Friends = r.ObjectList[3];
            Sex = r.ObjectList[4].GetComponent<UISprite>();
            Floor = r.ObjectList[5].GetComponent<UILabel>();
            RankLabel = r.ObjectList[6].GetComponent<UILabel>();
            RankLabelPos = RankLabel.transform.localPosition;
            RankSprite= r.ObjectList[7].GetComponent<UISprite>();
            Level = r.ObjectList[8].AddComponent<LevelItem>();
            Back = r.ObjectList[9].GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Shared by all rows and written only when SetInfo gets the local player's record, so it holds
    /// the rank from the most recent such fill.
    /// </summary>
    public static int SelfRank = 0;

    public void SetInfo(usercmd.RLadderInfo Info, int rank)
    {
        if (Info == null) { return; }
        this.Info = Info;
        DXLoad.instance.DownLoadIcon((int)Info.Icon, Info.PassIcon, (tex) =>
        {
            Icon.mainTexture = tex;
        });
        // Color and sprite visibility are reset first because rows are reused: a row that showed
        // rank 5, with the sprite hidden and the custom color, may next show rank 1.
        RankLabel.color = Color.white;
        RankSprite.enabled = true;
        if (Info.Id == LocalDataManager.ID)
        {
            Back.spriteName = "xuanze_2";
            SelfRank = rank;
            Friends.SetActive(false);
            State.enabled = false;
        }
        else
        {
            Back.spriteName = "ltkd_1";
            Friends.SetActive(true);
            State.enabled = false;
        }
        // Rank 0 shows "--" and, like any rank above 3, falls to the default branch of the switch
        // below.
        if (rank == 0)
        {
            RankLabel.text = "--";
        }
        else
        {
            RankLabel.text = rank.ToString();
        }
        switch (rank)
        {
            case 1:
                RankSprite.spriteName = "diyi";
                RankLabel.transform.localPosition = new Vector3(0, -6, 0);
                break;
            case 2:
                RankSprite.spriteName = "dier";
                RankLabel.transform.localPosition = new Vector3(0, -1.46f, 0);
                break;
            case 3:
                RankSprite.spriteName = "disan";
                RankLabel.transform.localPosition = new Vector3(0, -1.46f, 0);
                break;
            default:
                RankSprite.enabled = false;
                RankLabel.transform.localPosition = RankLabelPos;
                RankLabel.color = new Color(0.40392157f, 0.49019608f, 0.33333334f);
                break;
        }
        RankSprite.MakePixelPerfect();
        Name.text = Info.Account + UINetData.Instance.GetRemark(Info.Id, true);
        Sex.spriteName = ResNameTool.GetSex((int)Info.Sex);
        Level.SetInfo(Info.Level, Info.Scores);
        Floor.text = Info.Floor.ToString();
    }

    public void OnClickIcon(GameObject go)
    {
        if(Info == null)
        {
            return;
        }
        PlayerMiniInfoUIPanel.Show(Info.Id, null, null, true);
    }

}
