/*
 * Room card showing one shop level's progress and the icons it unlocks. SetInfo compares the
 * player's ShopLevel with roomLevel: the slider is full when the level is passed and shows real
 * experience when it is equal; a higher level grays the house and locks the icons. It keeps only
 * configs of exactly that level that ShopUIPanel.CheckShow accepts. It then hands icon creation
 * and a layout pass to Loom.QueueOnOneAction, with !isLock as the second argument. GetRoomBGHeight
 * returns the background height set by that layout pass.
 */
using Config.ConfigObj;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店游戏币的详细弹窗  房间
/// </summary>
public class ShopExpRoomItem : BaseUIItem
{

    private UISprite roomBG;
    private UITexture fangziSp;
    private UISlider Compose;
    private UILabel ComposePrecent;
    private GameObject Item;
    private UILabel roomTitleLabel;

    /// <summary>
    /// Filled by the queued creation actions; the layout pass pairs its entries with shopConfigList
    /// by index, so their order must match.
    /// </summary>
    List<ShopExpIconItem> iconItemList = new List<ShopExpIconItem>();

    public override void Awake()
    {
        UIReference mUIReference = GetComponent<UIReference>();
        if (mUIReference != null)
        {
            roomBG = mUIReference.ObjectList[0].GetComponent<UISprite>();
            fangziSp = mUIReference.ObjectList[1].GetComponent<UITexture>();
            Compose = mUIReference.ObjectList[2].GetComponent<UISlider>();
            // Slider and percentage start empty until SetInfo runs.
            Compose.value = 0;
            ComposePrecent = mUIReference.ObjectList[3].GetComponent<UILabel>();
            ComposePrecent.text = "0%";
            Item = mUIReference.ObjectList[4];
            Item.SetActive(false);
            roomTitleLabel = mUIReference.ObjectList[5].GetComponent<UILabel>();
        }
    }

    public void SetInfo(List<ShopConfig> unlockList, int roomLevel)
    {
        ShopConfig itemConfig;
        bool isLock = false;

        // A room level below the player's is shown as complete; equal shows the current fraction,
        // for example 0.3 → "30%".
        if (UINetData.Instance.ShopLevel > roomLevel)
        {
            Compose.value = 1;
            ComposePrecent.text = "100%";
        }
        else if (UINetData.Instance.ShopLevel == roomLevel)
        {
            Compose.value = UINetData.Instance.ShopExpValue;
            ComposePrecent.text = ((int)(UINetData.Instance.ShopExpValue * 100)).ToString() + "%";
        }
        else
        {
            isLock = true;
            GameUtils.SetTextureGray(fangziSp, true);
            
        }

        roomTitleLabel.text= roomLevel+"级魔法屋";

        List<ShopConfig> shopConfigList = new List<ShopConfig>();


        for (int i = 0; i < unlockList.Count; i++)
        {
            itemConfig = unlockList[i];

            // Only configs of exactly this room level that CheckShow accepts get icons.
            if (itemConfig.ShopLevel==roomLevel && ShopUIPanel.CheckShow(itemConfig))
            {
                shopConfigList.Add(itemConfig);
            }
        }
        for (int i = 0; i < shopConfigList.Count; i++)
        {
            // Each action clones the hidden Item template under the same parent and adds a
            // ShopExpIconItem cell; placement and content come later in the layout pass.
            Loom.QueueOnOneAction(()=> 
            {
                GameObject iconGO = GameObject.Instantiate(Item) as GameObject;
                iconGO.transform.parent = Item.transform.parent;
                iconGO.transform.localScale = Vector3.one;
                iconGO.transform.localPosition = Vector3.one;
                iconGO.SetActive(true);

                ShopExpIconItem iconCell = iconGO.AddComponent<ShopExpIconItem>();
                iconItemList.Add(iconCell);
            },!isLock);
           
        }

        Vector3 lastPos = Vector3.zero;
        int k = 0;
        Loom.QueueOnOneAction(()=> 
        {
            foreach (ShopExpIconItem item in iconItemList)
            {
                itemConfig = shopConfigList[k];
                // Four icons per row, 130 apart; k = 5 sits at x + 130 and y − 130 from the
                // template.
                float x = k % 4 * 130f;
                float y = k / 4 * 130f;
                Vector3 iconTip = new Vector3(Item.transform.localPosition.x + x, Item.transform.localPosition.y - y, 0);

                item.SetInfo(itemConfig,isLock);
                item.transform.localPosition = iconTip;

                lastPos = iconTip;
                k++;
            }
            // The background reaches 310 below the last row; if the template sits at y = −100, six
            // icons put the last one at y = −230 and the height at 540.
            roomBG.height = (int)(Mathf.Abs(lastPos.y) + 310);
        },!isLock);
    }

    public int GetRoomBGHeight()
    {
        return roomBG.height;
    }

    /// <summary>
    /// This cell has no click handler. It sizes type 3 icons to 70 and all others to 100.
    /// </summary>
    public class ShopExpIconItem : BaseUIItem
    {
        private UITexture Icon;
        public override void Awake()
        {
            base.Awake();
            Icon = transform.Find("ItemIcon").GetComponent<UITexture>();
        }

        public void SetInfo( ShopConfig curconfig , bool isLock)
        {
            switch (curconfig.EquipType)
            {
                case 3:
                    Icon.height = 70;
                    Icon.width = 70;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored");
                    break;
                case 11:
                    Icon.height = 100;
                    Icon.width = 100;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored Circle");
                    break;
                default:
                    Icon.height = 100;
                    Icon.width = 100;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored");
                    break;
            } 
            // A locked hidden item shows the mfwwenhao texture at 50×83; a locked visible item
            // keeps its icon but is grayed.
            if(isLock)
            {
                if (curconfig.IsVisiable == 0)
                {
                    Icon.width = 50;
                    Icon.height = 83;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>("mfwwenhao");
                }
                else
                {
                    GameUtils.SetTextureGray(Icon, true);  
                }
            }
        }
    }


}
