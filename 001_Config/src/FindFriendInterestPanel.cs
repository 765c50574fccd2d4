/*
 * Shows a grid of recommended players that is refetched from the server page by page. Each fetch
 * hides every card and fills one card per returned player. It then advances a shared page counter
 * that cycles from 1 to 8.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;
public class FindFriendInterestPanel : MonoBehaviour {

    GameObject Item;
    GameObject randomBtn;
    List<InterestPeopleItem> interestItemList = new List<InterestPeopleItem>();
    /// <summary>
    /// Static, so the page position is shared by all instances and kept after the panel closes.
    /// </summary>
    public static int currPage = 1;    //page 1-8 

    void Awake()
    {
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            Item = reference.ObjectList[0];
            Item.SetActive(false);
            randomBtn = reference.ObjectList[1];
            randomBtn.AddComponent<MyUIButtonListener>().onClick = GetInterestList;
            // Six cards in 3 columns by 2 rows, 310 apart horizontally and 211 vertically: i = 4
            // gives column 1, row 1, offset (310, -211) from the template.
            for (int i = 0; i < 6; i++)
            {
                float x = (i % 3) * 310;
                float y = ((int)(i / 3)) * 211;
                Vector3 pos = new Vector3(Item.transform.localPosition.x + x, Item.transform.localPosition.y - y, 0);
                GameObject itemObj = Instantiate(Item) as GameObject;
                itemObj.transform.parent = Item.transform.parent;
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = pos;

                itemObj.SetActive(true);
                InterestPeopleItem item = itemObj.AddComponent<InterestPeopleItem>();
                interestItemList.Add(item);
            }

            
        }
    }

    public void Open()
    {
        //清空之前
        GetInterestList(null);
    }

    void GetInterestList(GameObject go)
    {
        // Hiding all cards first keeps stale players from showing when a page returns fewer than
        // six.
        foreach (InterestPeopleItem item in interestItemList)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }

        NetworkUpdater.instance.GetInterestList((info,err) =>
        {
            if (info != null && err == null)
            {
                
                for (int i = 0; i < info.Players.Count; i++)
                {
                    // Players beyond the six cards are ignored.
                    if (interestItemList.Count > i)
                    {
                        interestItemList[i].gameObject.SetActive(true);
                        interestItemList[i].SetInfo(info.Players[i]);
                    }
                }

                // The page only advances on a successful response; after page 8 it wraps back to
                // 1.
                currPage++;
                if (currPage >= 9)
                {
                    currPage = 1;
                }
                
            }
        }, currPage);
    }
}
