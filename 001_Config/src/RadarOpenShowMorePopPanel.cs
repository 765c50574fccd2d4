/*
 * Shows, eight at a time, the full nearby-player list handed over by the radar screen, with paging
 * and a follow-all button. Show creates the single instance from a prefab when none is live. Awake
 * wires the buttons and clones eight avatar cells once, in a grid of four columns and two rows.
 * SetInfo stores the list, resets to the first page and computes the last page index. ShowPage
 * hides every cell, updates the page label and fills the cells for the current page. Close
 * destroys the object, so the next Show rebuilds the panel and its cells.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

/// <summary>
/// 雷达开启后 剩余的人物列表
/// </summary>
public class RadarOpenShowMorePopPanel : BaseUIPopPanel
{
    static RadarOpenShowMorePopPanel instance;
    public static RadarOpenShowMorePopPanel Instant
    {
        get { return instance; }
    }

	private static void Init()
	{
        // A live instance is reused; after Close destroys it, Unity's null comparison treats the
        // field as null and a new panel is built.
        if (instance == null)
		{
			GameObject go = ResManager.GetGameObj ("RadarOpenShowMorePopPanel");;
			go.transform.parent = UICenter.instance.Root;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
            instance = go.AddComponent<RadarOpenShowMorePopPanel>();
			LanguageManager.FilterUILable(go.transform);
		}
	}
	
	public static void Show()
	{
		Init ();
		instance.Open ();
	}

    #region UI组件元素
    //玩家块
    public GameObject personItem;

    //页数
    public UILabel numLabel;

    #endregion

    #region 锁定范围元素

    //当前玩家锁定集合
    private List<RadarPersonItem> currItemList = new List<RadarPersonItem>();

    /// <summary>
    /// 当前显示的页数
    /// </summary>
    private int currindex;

    /// <summary>
    /// 最大页数
    /// </summary>
    private int maxCount;

    /// <summary>
    /// 当前索引的玩家信息
    /// </summary>
    private List<RetUser> currUserList;
    #endregion

    public override void Awake()
	{
		base.Awake();
        curPanel = UIPopPanelType.RadarOpenShowMorePopPanel;
        UIReference popref = GetComponent<UIReference>();
        if (popref != null)
        {
            // UIReference slots are positional: 0 and 1 both close, 2 is the cell template, 3 and
            // 4 page back and forward, 5 follows everyone, 6 is the page label.
            popref.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Close();
            };
            //关闭按钮
            popref.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Close();
            };

            personItem = popref.ObjectList[2];

            //上页
            popref.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => 
            {
                // Together with the forward check, this keeps currindex within 0 to maxCount, so a
                // press past either end is ignored.
                if (currindex > 0)
                {
                    currindex--;
                    ShowPage();
                }
            };
            //下页
            popref.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => 
            {
                if (currindex < maxCount)
                {
                    currindex++;
                    ShowPage();
                }
            };
            //添加关注按钮
            popref.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => 
            {
                // Joins every listed id with "|" and cuts the leading bar, so ids 3 and 8 become
                // "3|8". The player's own id is not filtered here.
                string UIDList = string.Empty;
                if(currUserList != null)
                {
                    foreach (var item in currUserList)
                    {
                        UIDList += "|" + item.Id.ToString();
                    }
                    UIDList = UIDList.Substring(1);

                    // Each returned follow sets RelType on the matching entry and redraws the
                    // current page. SetInfo keeps the caller's list object, so the radar screen's
                    // list sees the same change.
                    NetworkUpdater.instance.BatchAddFollow((BatchAddFollowRet info, RetErrorMsg err) =>
                    {
                        if(err == null)
                        {
                            foreach(var item in info.RetFollow)
                            {
                                foreach(var user in currUserList)
                                if (user.Id == item.UID)
                                {
                                    user.RelType = item.RelType;
                                    ShowPage();
                                }
                            }
                        }
                    }, UIDList, 0);
                }
            };
            numLabel = popref.ObjectList[6].GetComponent<UILabel>();

            // Builds the eight cells once. i%4 picks a column, 210 apart from x -320, and i/4
            // picks a row, 150 apart from y 136. For example, i=5 lands at (-110, -14).
            for (int i = 0; i < 8; i++)
            {
                float x = (i%4)*210f;
                float y = (i/4) * 150f;
                Vector3 pos = new Vector3(-320f + x, 136f - y, 0f);
                RadarPersonItem item = ClonePersonItem(pos);
                currItemList.Add(item);
            }


        }
	}
    public void SetInfo(List<RetUser> _currUserList)
    {
        currUserList = _currUserList;
        currindex = 0;
        // maxCount is the zero-based last page index: 17 users give ceil(17/8)-1 = 2, which is
        // three pages. An empty list gives -1, which is raised to 0.
        maxCount = Mathf.Max(0, Mathf.CeilToInt(currUserList.Count / 8f) - 1);
        ShowPage();
    }
    private void ShowPage()
    {
        foreach (RadarPersonItem item in currItemList)
        {
            if (item != null && item.gameObject != null)
            {
                item.gameObject.SetActive(false);
            }
        }
        // Shows the page as one-based current over total, for example "1/3".
        numLabel.text = (currindex + 1).ToString()+"/"+(maxCount+1).ToString();

        if (currUserList != null)
        {
            List<RetUser> loaclUsers = new List<RetUser>();
            int count = 8;
            // Only the last page can be short. With 17 users, page 2 takes 17-16 = 1 user from
            // index 16; earlier pages take 8.
            if (currindex == maxCount)
            {
                count = currUserList.Count - currindex * 8;
            }
            loaclUsers = currUserList.GetRange(currindex * 8, count);

            int index = 0;
            foreach (RetUser user in loaclUsers)
            {
                // Cells are filled in order from the first, and cells past the page's last user
                // stay hidden by the loop above.
                RadarPersonItem item = currItemList[index];
                if (item != null && item.gameObject != null)
                {
                    item.gameObject.SetActive(true);
                }
                item.SetInfo(user);
                index++;
            }
        }
    }
    /// <summary>
    /// Adds a RadarPersonItem to each copy and leaves it active; ShowPage hides the cells it does
    /// not fill.
    /// </summary>
    private RadarPersonItem ClonePersonItem(Vector3 pos)
    {
        if (personItem != null)
        {
            GameObject go = Instantiate(personItem) as GameObject;
            go.transform.parent = personItem.transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = pos;
            go.SetActive(true);
            return go.AddComponent<RadarPersonItem>();
        }
        return null;
    }

    public override void Start()
    {
        base.Start();

    }

	public override void Close ()
	{
        // Runs the base close and then destroys the panel, so Show builds a new one next time.
        base.Close();
		Destroy(gameObject);
	}
}
