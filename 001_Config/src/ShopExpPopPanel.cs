/*
 * Previews what each shop level unlocks, one level per page. Open starts at the player's next
 * level, and refresh rebuilds the page. refresh destroys the last page's objects, shows the
 * experience slider only on the next-level page, sets the title and house image, and adds one
 * titled section for each PreviewConfig TitleIDList entry. CreateItem stacks the sections downward
 * through the shared cursor lastCenterPos, which refresh resets first. NextPage and LastPage move
 * roomLevel within 2..MaxShopLevel and rebuild.
 */
using System.Collections.Generic;
using Config.ConfigObj;
using UnityEngine;

/// <summary>
/// 商店游戏币的详细弹窗
/// </summary>
public partial class ShopExpPopPanel : BaseUIPopPanel
{
    /// <summary>
    /// Chooses which ShopUIPanel tab handler the slot-7 button calls: 1, 2, 3 or 5; any other value
    /// makes that button do nothing.
    /// </summary>
    public static int LastTitleClick = 0;

    private UILabel Title;
    private UILabel dengjiLabel;
    private UITexture fangziSp;
    private UISlider Compose;
    private UILabel ComposePrecentLabel;
    private GameObject topItem;
    private GameObject Item;
    private UIScrollView scrollView;

    private GameObject NextGO;
    private GameObject LastGO;

    private int roomLevel;

    public override void Awake()
    {
        base.Awake();

        UIReference mUIReference = GetComponent<UIReference>();
        if (mUIReference != null)
        {
            dengjiLabel = mUIReference.ObjectList[0].GetComponent<UILabel>();
            fangziSp = mUIReference.ObjectList[1].GetComponent<UITexture>();
            Compose = mUIReference.ObjectList[2].GetComponent<UISlider>();
            ComposePrecentLabel = mUIReference.ObjectList[3].GetComponent<UILabel>();
            topItem = mUIReference.ObjectList[4];
            // The header and icon templates stay hidden and are only cloned.
            topItem.SetActive(false);
            Item = mUIReference.ObjectList[6];
            Item.SetActive(false);
            mUIReference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (ShopUIPanel.instance != null)
                {
                    switch (LastTitleClick)
                    {
                        case 1:
                            ShopUIPanel.instance.SkinCenterClick(null);
                            break;
                        case 2:
                            ShopUIPanel.instance.ShellClick(null);
                            break;
                        case 3:
                            ShopUIPanel.instance.BoxClick(null);
                            break;
                        case 5:
                            ShopUIPanel.instance.VipTapClick(null);
                            break;
                    }
                }
            };
            scrollView = mUIReference.ObjectList[8].GetComponent<UIScrollView>();
  
            NextGO = mUIReference.ObjectList[9];
            mUIReference.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = NextPage;
            LastGO = mUIReference.ObjectList[10];
            mUIReference.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = LastPage;
            Title = mUIReference.ObjectList[11].GetComponent<UILabel>();
        }
    }


    public override void Open()
    {
        base.Open();
        // Example: ShopLevel 3 opens on level 4, if MaxShopLevel allows it; at the top level the
        // clamp keeps the last page.
        roomLevel = Mathf.Clamp((int)UINetData.Instance.ShopLevel + 1, 1, ShopConfig.MaxShopLevel);
        refresh();
    }

    void refresh()
    {
        clear();
        // ShopExpValue is used as a 0..1 fraction; 0.456 gives slider 0.456 and the label "45%",
        // because the cast truncates.
        if (roomLevel == (UINetData.Instance.ShopLevel + 1))
        {
            Compose.gameObject.SetActive(true);
            Compose.value = UINetData.Instance.ShopExpValue;
            ComposePrecentLabel.text = ((int)(UINetData.Instance.ShopExpValue * 100)).ToString() + "%";
        }
        else
        {
            Compose.gameObject.SetActive(false);
        }

        // Levels above the player's use a different title key than reached levels.
        if (roomLevel > UINetData.Instance.ShopLevel)
        {
            Title.text = LanguageManager.GetLanguage(8000, roomLevel);
        }
        else
        {
            Title.text = LanguageManager.GetLanguage(8027, roomLevel);
        }
        fangziSp.mainTexture = ResManager.GetResouse<Texture2D>("mofawufangzi_" + roomLevel);
        dengjiLabel.text = LanguageManager.GetLanguage(4968, roomLevel);
        // Resets the layout cursor to the header template so the first section starts at the top.
        lastCenterPos = topItem.transform.localPosition;

        List<TitleIDList> list = PreviewConfig.GetTitleIDList(roomLevel);
        if (list!=null)
        {
            int i = 0;
            foreach (var item in list)
            {
                i++;
                // Only the first section gets a visible background.
                CreateItem(item.IDList, LanguageManager.GetLanguage(item.TitleID), i == 1);
            }
        }
        

        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }

        // These checks match the clamps in NextPage and LastPage, so the arrows vanish at both
        // ends.
        NextGO.SetActive(roomLevel  < ShopConfig.MaxShopLevel);
        LastGO.SetActive(roomLevel > 2);
    }
    void clear()
    {
        // Destroys every header and icon clone; the templates are never added to itemList.
        if (itemList != null && itemList.Count > 0)
        {
            foreach (GameObject item in itemList)
            {
                GameObject.Destroy(item);
            }
        }
        itemList.Clear();
    }
    public override void Close()
    {
        base.Close();
    }


    Vector3 lastCenterPos = Vector3.zero;
    List<GameObject> itemList = new List<GameObject>();
    void CreateItem(List<int> unlockList, string titleStr, bool showback = false)
    {
        ShopConfig itemConfig;
        List<ShopConfig> shopConfigList = new List<ShopConfig>();


        // Each id is looked up with ShopConfig.getEquip; an empty id list adds no section at all.
        for (int i = 0; i < unlockList.Count; i++)
        {
            itemConfig = ShopConfig.getEquip(unlockList[i]);

            shopConfigList.Add(itemConfig);
        }
        if (shopConfigList.Count == 0)
        {
            return;
        }


        //标题
        GameObject TopObj = GameObject.Instantiate(topItem) as GameObject;
        TopObj.transform.parent = topItem.transform.parent;
        TopObj.transform.localScale = Vector3.one;
        TopObj.transform.localPosition = lastCenterPos;
        TopObj.SetActive(true);
        if (TopObj != null)
        {
            UILabel titleLable = TopObj.transform.Find("topTitle").GetComponent<UILabel>();
            titleLable.text = titleStr;
            UISprite xian = TopObj.transform.Find("xian").GetComponent<UISprite>();
            // The divider fills whatever the title leaves of 390 units.
            xian.width = 390 - titleLable.width;
        }
        itemList.Add(TopObj);
        // Icons start 58 units below the header.
        lastCenterPos = new Vector3(lastCenterPos.x, lastCenterPos.y - 58, 0);

        Vector3 lastPos = Vector3.zero;
        for (int i = 0; i < shopConfigList.Count; i++)
        {
            // Five icons per row, 80 units apart; index 6 is at column 1, row 1, that is x + 80
            // and y − 80.
            float x = i % 5 * 80f;
            float y = i / 5 * 80f;
            Vector3 iconTip = new Vector3(Item.transform.localPosition.x + x, lastCenterPos.y - y, 0);


            itemConfig = shopConfigList[i];
            GameObject iconGO = GameObject.Instantiate(Item) as GameObject;
            iconGO.transform.parent = Item.transform.parent;
            iconGO.transform.localScale = Vector3.one;
            iconGO.transform.localPosition = iconTip;
            iconGO.SetActive(true);

            ShopExpIconItem iconCell = iconGO.AddComponent<ShopExpIconItem>();
            iconCell.SetInfo(itemConfig);

            lastPos = iconTip;

            itemList.Add(iconGO);
            
        }

        if (showback)
        {
            if (TopObj != null)
            {
                TopObj.transform.Find("Back").GetComponent<UISprite>().enabled = true;
                // The height grows by 80 for each extra row; 7 icons give 120 + 1 × 80 = 200.
                TopObj.transform.Find("Back").GetComponent<UISprite>().height = 120 + (shopConfigList.Count - 1) / 5 * 80;
            }
        }
        else
        {
            if (TopObj != null)
            {
                TopObj.transform.Find("Back").GetComponent<UISprite>().enabled = false;
            }
        }


        // The next section starts 66 units below the last icon row.
        lastCenterPos = new Vector3(lastCenterPos.x, lastPos.y - 66, 0);

    }

    void NextPage( GameObject go)
    {
        // Moving past MaxShopLevel undoes the step and skips the rebuild.
        roomLevel++;
        if (roomLevel > ShopConfig.MaxShopLevel)
        {
            roomLevel = ShopConfig.MaxShopLevel;
            return;
        }
        refresh();
    }

    void LastPage(GameObject go)
    {
        // Level 2 is the lowest page reachable by paging, although Open can start at 1.
        roomLevel--;
        if (roomLevel < 2)
        {
            roomLevel = 2;
            return;
        }
        refresh();
    }
}
