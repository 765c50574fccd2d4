/*
 * Keeps an in-room ranking panel up to date: a list of player rows, a background sized to fit the
 * visible rows, the local player's own rank and a viewer count. PlayerRankAndViewer is a plain
 * class built on a transform; it finds ten Rank rows, "Label 1" through "Label 10", and the
 * self-rank widgets in UIReference slots 15–17. Each Update call fills the rows in list order,
 * resizes the background, refreshes the self rank and writes the viewer count. Each Rank clones
 * its name label to make a heart-count label.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class PlayerRankAndViewer  {
    public UISprite BK;
    public GameObject bkObj;
    public Transform BKTrans;
    /// <summary>
    /// The field initializer runs before the constructor body, so the constructor looks for exactly
    /// this many rows.
    /// </summary>
    public int MaxNum = 10;
    public List<Rank> Ranks;
    public Transform viewerNumTrans;
    public UILabel ViewerNum;
    public int distance = 2;
    private Transform SelfRankTrans;
    private UILabel SelfRankName;
    private UILabel SelfRankLabel;
    public float maxBKHeight, rankToRankDistance, rankHeight;

    //是否点击了隐藏
    public bool isHide = false;


    public UIReference r;


    public PlayerRankAndViewer(Transform trans)
    {
        BKTrans = trans.Find("Info/Rank/rank");
        BK = BKTrans.GetComponent<UISprite>();
        // The background's starting height is taken as the height for a full set of rows.
        maxBKHeight = BK.height;
        viewerNumTrans = trans.Find("Info/Rank/ViewerNum");
        ViewerNum = viewerNumTrans.Find("Num").GetComponent<UILabel>();
        ViewerNum.text = "0";

        r = trans.GetComponent<UIReference>();
        if(r != null)
        {
            SelfRankTrans = r.ObjectList[15].transform;
            SelfRankLabel = r.ObjectList[16].GetComponent<UILabel>();
            SelfRankName = r.ObjectList[17].GetComponent<UILabel>();
        }

        Ranks = new List<Rank>();

        // Each of "Label 1" to "Label 10" must exist under the background, or the lookup throws.
        for (int i = 1; i < MaxNum + 1; i++)
        {
            GameObject obj = trans.Find("Info/Rank/rank/Label " + i).gameObject;
            UILabel userName = obj.transform.Find("Label").GetComponent<UILabel>();
            Rank rank = new Rank(obj, userName);
            Ranks.Add(rank);

            // Only the first row's label height is used for every row.
            if (rankHeight == 0)
                rankHeight = userName.height;
        }
        // Spreads the spare height across MaxNum+1 gaps: a height of 420 with rows of 30 gives
        // (420 − 300) / 11 ≈ 10.9.
        rankToRankDistance = (maxBKHeight - MaxNum * rankHeight) / (MaxNum + 1);
    }



    /// <summary>
    /// 刷新排名
    /// </summary>
    public void Update(List<MsgPlayer> players, uint viewerNum )
    {
        int minNum = 0;
        // While hidden, minNum stays 0, so every row is cleared and the background height goes to
        // 0.
        if(!isHide)
        {
            if(null != players && players.Count > 0)
            {
                minNum = players.Count;
            }
        }
        // Caps visible rows at the row count: 14 players show 10 rows.
        minNum = Mathf.Min(Ranks.Count, minNum);
        UpdateRank(players, minNum);
        RefreshSelfRank();
        UpdatePos(minNum);
        UpdataViewerNum(viewerNum);
    }

    void UpdateRank(List<MsgPlayer> player, int minNum)
    {
        for (int i = 0; i < Ranks.Count; i++)
        {
            if (i < minNum)
            {
                // LifeNum becomes the heart count; rows follow the order of the incoming list.
                Ranks[i].Update(player[i].name,true,(int)player[i].LifeNum);
            }
            else
            {
                // Omitting the count uses -1, which clears the heart text.
                Ranks[i].Update(string.Empty, false);
            }
        }
    }
    /// <summary>
    /// 改变排名位置
    /// </summary>
    void UpdatePos(int minNum)
    {
        // With 3 rows of 30 and gaps of 10.9: 3×30 + 4×10.9 = 133.6, truncated to 133. Ten rows
        // give back roughly the original height.
        BK.height =  minNum == 0 ? 0 : (int)(minNum * rankHeight + (minNum + 1) * rankToRankDistance);
    }
    /// <summary>
    /// 改变观看数量
    /// </summary>
    void UpdataViewerNum(uint viewerNum)
    {
        string addnum = string.Empty;
        if(UINetData.Instance.AddWatcher != null)
        {
            if(UINetData.Instance.AddWatcher.Num != 0)
            {
                // A non-zero AddWatcher count is appended in brackets: 120 viewers plus 5 shows
                // "120(5)".
                addnum = "(" + UINetData.Instance.AddWatcher.Num.ToString() + ")";
            }
            else
            {
                addnum = string.Empty;
            }
        }
        ViewerNum.text = viewerNum.ToString() + addnum;
    }
    void RefreshSelfRank()
    {
        if(PlayerManager.instance.curRoomType != NetworkUpdater.RoomTypeEnum.rmt_Score)
        {
            // In non-score rooms the self-rank widget is hidden by zero scale rather than
            // deactivated.
            SelfRankTrans.localScale = Vector3.zero;
            return;
        }
        // Shows the rank when CurScore > 15 or SelfRank < 11; a score of 10 with rank 12 shows
        // "--".
        SelfRankLabel.text = (PlayerManager.instance.CurScore > 15 || PlayerManager.instance.SelfRank < 11) 
            ? PlayerManager.instance.SelfRank.ToString() : "--";
        PlayerBase player;
        // If the local player is not in PlayerDic, the previous name text stays.
        PlayerManager.instance.PlayerDic.TryGetValue(PlayerManager.instance.SelfPlayerID, out player);
        if(player != null)
        {
            SelfRankName.text = player.Name;
        }
    }
    /// <summary>
    /// 隐藏排名界面
    /// </summary>
    public void ClickHide()
    {
        isHide = !isHide;
        // Only the background is scaled here; the row contents are cleared on the next Update
        // through isHide.
        BKTrans.localScale = isHide ? Vector3.zero : Vector3.one;
    }
    /// <summary>
    /// 点击隐藏心数界面
    /// </summary>
    /// <param name="show"></param>
    public void ShowHideHeart(bool show)
    {
        for(int i = 0; i < Ranks.Count; i++)
        {
            Ranks[i].heartCount.enabled = show;
        }
    }
}

/// <summary>
/// One ranking row: a name label plus a heart-count label cloned from it.
/// </summary>
public class Rank
{
    public GameObject obj;
    public UILabel userName;
    public UILabel heartCount;
    private Color Original;
    public Rank(GameObject obj, UILabel userName)
    {
        this.obj = obj;
        this.userName = userName;

        // The clone shares the name label's parent and style, and is right-aligned at a fixed x
        // offset.
        heartCount = (Object.Instantiate(userName.gameObject) as GameObject).GetComponent<UILabel>();
        heartCount.transform.parent = userName.transform.parent;
        heartCount.transform.localScale = Vector3.one;
        heartCount.pivot = UIWidget.Pivot.Right;
        heartCount.transform.localPosition = new Vector3(198.3f, 0f, 0f);
        heartCount.text = string.Empty;

        userName.overflowMethod = UILabel.Overflow.ResizeHeight;
        userName.width = 150;

        // Every row starts hidden until an Update call activates it.
        obj.SetActive(false);
        Original = userName.color;
    }
    public void Update(string  pname, bool isActive,int count = -1)
    {
        userName.text = UICenter.Trim(pname);
        if(count >= 0)
        {
            heartCount.text = count.ToString();
        }
        else
        {
            heartCount.text = string.Empty;
        }

        // SetActive is called only when the state differs, which avoids redundant activation calls
        // on each refresh.
        if(obj.activeInHierarchy != isActive)
        {
            obj.SetActive(isActive);
        }
    }
}
