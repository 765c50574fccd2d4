/*
 * Shows at most two rows of users who reached three or more likes. Start clones the two rows from
 * the template in UIReference. SetLoverInfo sends each qualifying user to a row and then reorders
 * the rows so the higher like count sits above.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 直播状态时,处理弹幕上赞人数的迟滞关系
/// </summary>
public class LateDanMuLoveList : MonoBehaviour
{
    public enum PanelType { PlayerGame, LookPlayerGame }
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static LateDanMuLoveList instante;

    private List<LateDanMuLoveItem> lateDanMuLoveList = new List<LateDanMuLoveItem>();
    private GameObject itemObj;
    /// <summary>
    /// Y of the last cloned row. Each new row goes 43 lower, so the two rows sit at -43 and -86.
    /// </summary>
    private float lastY;
    private PanelType currPanelType;

    void Awake()
    {
        instante = this;
    }

    void Start()
    {
        UIReference UIR = gameObject.GetComponent<UIReference>();
        if (UIR != null)
        {
            itemObj = UIR.ObjectList[0];
            itemObj.AddComponent<LateDanMuLoveItem>();
        }

        // Exactly two rows are created, alternating the two background sprites.
        for (int i = 0; i < 2; i++)
        {
            AddLateDanMuItem(i);
        } 
    }

    public void SetPanelType(PanelType panelType)
    {
        currPanelType = panelType;
    }

    public void SetLoverInfo(usercmd.Lovers msg)
    {
        for (int i = 0; i < msg.LoveUsers.Count; i++)
        {
            usercmd.LoveUser item = msg.LoveUsers[i];
            if (item != null)
            {
                // Users with fewer than three likes are ignored.
                if (item.LoveCnt >= 3)
                {
                    checkDanMuLoveItem(item);
                    RefreshLocation();
                }
            }
        }
    }

    private void RefreshLocation()
    {

        // Both rows exist once Start has run. The row with more likes moves to -43 (upper); on a
        // tie, stayItem stays upper.
        LateDanMuLoveItem stayItem = lateDanMuLoveList[0];
        LateDanMuLoveItem moveItem = lateDanMuLoveList[1];

        if (stayItem != null && moveItem != null)
        {
            if (stayItem.currLoveNum < moveItem.currLoveNum)
            {
                stayItem.gameObject.transform.localPosition = Vector3.up * -86f;
                moveItem.gameObject.transform.localPosition = Vector3.up * -43f;

            }
            else
            {
                moveItem.gameObject.transform.localPosition = Vector3.up * -86f;
                stayItem.gameObject.transform.localPosition = Vector3.up * -43f;
            }
        }

    }

    private void checkDanMuLoveItem(usercmd.LoveUser user)
    {
        // A row already showing the same account is refreshed in place. Otherwise the last empty
        // row found is used, and if no row is empty, row 0 is overwritten.
        LateDanMuLoveItem equalItem = null;
        foreach (LateDanMuLoveItem item in lateDanMuLoveList)
        {
            if(item.CurrAccount != string.Empty)
            {
                if (item.CurrAccount == user.Account)
                {
                    item.SetInfo(user);
                    return;
                }
            }
            else
            {
                equalItem = item;
            }
            
        }
        if (equalItem != null)
        {
            equalItem.SetInfo(user);
        }
        else
        {
            lateDanMuLoveList[0].SetInfo(user);
        } 
    }

    private LateDanMuLoveItem AddLateDanMuItem(int index)
    {
        GameObject obj = (GameObject)Instantiate(itemObj);
        obj.transform.parent = itemObj.transform.parent;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.up * (lastY - 43f);
        lastY = obj.transform.localPosition.y;

        LateDanMuLoveItem itemScript = obj.GetComponent<LateDanMuLoveItem>();
        if (index % 2 == 0)
        {
            itemScript.SetBG("gzk_1");
        }
        else
        {
            itemScript.SetBG("gzk_2");
        }
        lateDanMuLoveList.Add(itemScript);
        return itemScript;
    }



}
