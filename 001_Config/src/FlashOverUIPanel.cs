/*
 * Each Open fills the blitz end panel from UINetData.FlashResult and the static RewardList. Its
 * single button leaves the room.
 */
using UnityEngine;
using usercmd;

// The end screen of a flash (blitz) match: rank, time alive and the reward of RetEndQRoom.
public class FlashOverUIPanel : BaseUIPanel
{
    /// <summary>
    /// Set from outside before the panel opens; Open shows this number as it stands.
    /// </summary>
    public static int RewardList;

    UILabel RankLabel;
    UILabel TimeLabel;
    UILabel RewardLabel;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.FlashOver;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            RankLabel = r.ObjectList[0].GetComponent<UILabel>();
            TimeLabel = r.ObjectList[1].GetComponent<UILabel>();
            RewardLabel = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = ExitClick;
        }
    }

    public override void Open()
    {
        base.Open();
        RetEndQRoom result = UINetData.Instance.FlashResult;
        // Without a result, rank and time keep whatever text they had before, but the reward line
        // is still rewritten.
        if (result != null)
        {
            RankLabel.text = result.Rank.ToString();
            TimeLabel.text = QQMath.GetTime(result.LifeTime);
        }
        RewardLabel.text = RewardList.ToString();
    }

    public void ExitClick(GameObject go)
    {
        PlayerManager.instance.LeaveRoom();
    }
}
