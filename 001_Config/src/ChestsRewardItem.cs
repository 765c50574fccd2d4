/*
 * Builds and maintains the grouped reward list for the chest result screen. A group lays out one
 * reward cell per item id in its grid, reusing cells parked under a shared unused root. Each cell
 * shows the item's icon, name, quality and an owned/needed count taken from shop config and player
 * data. Every cell a group fills is also recorded in a static id-to-cell map, so other code can
 * reach a cell by item id through GetChestsRewardItem and later call SetCount on it when a reward
 * lands. SetInfo relies on Awake having fetched the widgets, and Clean returns the group's cells
 * to the unused root for the next fill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChestsRewardGroupItem : MonoBehaviour
{
    private UILabel TimeLabel;
    private UILabel NameLabel;
    private UISprite LineSprite;
    private UIGrid Grid;
    private UIReference r;
    private Transform UnUseRoot;

    private List<ChestsRewardItem> ChestsRewardItems = new List<ChestsRewardItem>();
    /// <summary>
    /// Shared by all groups and never cleared here, so an id keeps pointing at the last cell that
    /// showed it, even after Clean parks that cell; a later fill with the same id overwrites the
    /// entry.
    /// </summary>
    public static Dictionary<int, ChestsRewardItem> ChestsRewardItemDic = new Dictionary<int, ChestsRewardItem>();
    private TimeSpan finishTime;

    private void Awake()
    {
        // The null check makes the widget lookup run once; the UIReference slot indexes 0 to 3
        // must match the prefab's order.
        if (r == null)
        {
            r = GetComponent<UIReference>();
            NameLabel = r.Get<UILabel>(0);
            TimeLabel = r.Get<UILabel>(1);
            Grid = r.Get<UIGrid>(2);
            LineSprite = r.Get<UISprite>(3);
        }
    }

    /// <summary>
    /// Returns null and logs when no group's SetInfo has registered the id.
    /// </summary>
    public static ChestsRewardItem GetChestsRewardItem(int id)
    {
        if (ChestsRewardItemDic != null && ChestsRewardItemDic.ContainsKey(id))
        {
            return ChestsRewardItemDic[id];
        }
        else
        {
            Debuger.Log("not find key:" + id);
            return null;
        }
    }

    public void SetInfo(GameObject mRewardItem, Transform UnUseRoot, List<int> list, string name)
    {
        this.UnUseRoot = UnUseRoot;
        NameLabel.text = name;
        TimeLabel.text = string.Empty;
        // Line width is 392 minus the name width, so the two together stay at a fixed total: a
        // name 152 wide gives a line of 340 - (152 - 52) = 240.
        LineSprite.width = 340 - (NameLabel.width - 52);

        for (int i = 0; i < list.Count; i++)
        {
            // A parked cell is reused first; a new one is instantiated from the given prefab under
            // the grid only when none is available.
            ChestsRewardItem chestsRewardItem = CommonUtil.GetItemFromUnUse<ChestsRewardItem>(Grid.transform, UnUseRoot);
            if (chestsRewardItem == null)
            {
                chestsRewardItem = NGUITools.AddChild(Grid.gameObject, mRewardItem).GetComponent<ChestsRewardItem>();
            }
            chestsRewardItem.SetInfo(list[i]);
            if (chestsRewardItem != null)
            {
                // The Contains check keeps a reused cell from being listed twice, so SetGray and
                // Clean visit it once.
                if (!ChestsRewardItems.Contains(chestsRewardItem)) ChestsRewardItems.Add(chestsRewardItem);
                ChestsRewardItemDic[list[i]] = chestsRewardItem;
            }
        }
        // Reposition runs once, after all cells are added, so the grid lays them out in one pass.
        Grid.Reposition();
    }

    /// <summary>
    /// Passes the grey state to every listed cell, where it only toggles the obtained effect.
    /// </summary>
    public void SetGray(bool isgray)
    {
        for (int i = 0; i < ChestsRewardItems.Count; i++)
        {
            ChestsRewardItems[i].SetGray(isgray);
        }
    }

    public void Clean()
    {
        for (int i = 0; i < ChestsRewardItems.Count; i++)
        {
            CommonUtil.RemoveToUnUse(ChestsRewardItems[i], UnUseRoot);
        }
        // Clearing the list lets the next SetInfo start empty; the static map is left as it is.
        ChestsRewardItems.Clear();
    }
}


public class ChestsRewardItem : MonoBehaviour
{
    UITexture Icon;
    UILabel Name;
    UILabel Count;
    GameObject FxObj;
    UISprite Back;
    private UIReference r;

    UITexture QualitySprite;
    UILabel QualityLabel;

    /// <summary>
    /// Zero means no item; a click then shows a message instead of the item tips.
    /// </summary>
    public int id = 0;
    Config.ConfigObj.ShopConfig config;

    private void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();

            Icon = r.Get<UITexture>(0);
            Name = r.Get<UILabel>(1);
            Count = r.Get<UILabel>(2);
            // The glow effect starts hidden and is turned on only when SetCount receives a
            // positive count.
            FxObj = r.ObjectList[3];
            FxObj.SetActive(false);
            Back = r.Get<UISprite>(4);

            QualitySprite = r.Get<UITexture>(5);
            QualityLabel = r.Get<UILabel>(6);

            // AddMissingComponent reuses an existing listener if the object already has one.
            NGUITools.AddMissingComponent<MyUIButtonListener>(gameObject).onClick = ChestsItemClick;
            GetedFX = r.ObjectList[7];
            GoodFX = r.ObjectList[8];
        }
    }

    GameObject GetedFX;
    GameObject GoodFX;
    public void SetInfo(int id)
    {
        this.id = id;
        // An Id of 0 on the returned config marks a missing table row, per the check below; the
        // else branch then shows a placeholder icon and blank texts.
        config = Config.ConfigObj.ShopConfig.getEquip(id);
        if (config.Id != 0)//配置表有数据
        {
            Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getIcon(config.Id));
            Name.text = LanguageManager.GetLanguage(config.Name);
            this.name = id.ToString();

            if (config.Quality > 0)
            {
                QualitySprite.enabled = true;
                Config.ConfigObj.ShopConfig.SetQulityInfo(QualitySprite, QualityLabel, config.Quality);
            }
            else
            {
                QualitySprite.enabled = false;
                QualityLabel.text = string.Empty;
            }

            //设置第一个选择的道具 箭头的位置
            if (!ChestsResultPanel.Instance.HandGO.activeInHierarchy)
            {
                // With the hand not already showing, it appears on the first type-2 item while the
                // stored counter is 0, then on the first type-7 item once the counter is 1. Each
                // show bumps the counter, so after both it is not shown here again.
                if ((config.EquipType == 7 && LocalDataManager.ChestsRewardShowHandTimes == 1) || (config.EquipType == 2 && LocalDataManager.ChestsRewardShowHandTimes == 0))
                {
                    ChestsResultPanel.Instance.HandGO.SetActive(true);
                    ChestsResultPanel.Instance.HandGO.transform.position = transform.position;
                    LocalDataManager.ChestsRewardShowHandTimes++;
                }
            }



            // Highlight only for types 7 and 2, the same types that get the hand pointer and a
            // popup in SetCount.
            GoodFX.SetActive(config.EquipType == 7 || config.EquipType == 2 || false);

            // Seeds the old shop snapshot from the current one on first use, so
            // GetMyWidgetOldCount has data to read.
            if (UINetData.Instance.WidgetOldShop == null)
            {
                UINetData.Instance.WidgetOldShop = UINetData.Instance.WidgetShop;
            }
            int number = (int)UINetData.Instance.GetMyWidgetOldCount(id);
            // Type 1 clears the count, since setcount(0) gives empty text. Types 2, 3 and 4 show
            // owned/1, and types 7 and 13 show owned over the amount the composed item needs. Any
            // other type leaves Count as it was.
            switch (config.EquipType)
            {
                case 1://金币
                    setcount(0);
                    break;
                case 2://光环
                case 3://宠物
                case 4://兑换码
                    setcount(number, 1);
                    break;
                case 7://圣遗物
                case 13://勋章
                    int current = 0;
                    int translate = 0;
                    bool isBreak = false;
                    // With source items, GetWidgetLevel fills current by ref; otherwise the
                    // composable target id is looked up from config.
                    if (config.SourceItem.Count > 0)
                    {
                        UINetData.Instance.GetWidgetLevel(config.SourceItem, ref translate, ref current, ref isBreak);
                    }
                    else
                    {
                        current = Config.ConfigObj.ShopConfig.GetCanToComposeID(config.Id);
                    }
                    Config.ConfigObj.ShopConfig _cg = Config.ConfigObj.ShopConfig.getEquip(current);
                    // This is the amount of this item in the target's formula, or 0 when it is not
                    // listed, in which case setcount shows the bare owned number.
                    int needConut = _cg.AllFormulaDic.ContainsKey(config.Id) ? _cg.AllFormulaDic[config.Id] : 0;
                    setcount(number, needConut);
                    break;
            }
        }
        else
        {
            Icon.mainTexture = ResManager.GetResouse<Texture2D>("mfwwenhao");
            Name.text = string.Empty;
            QualitySprite.enabled = false;
            QualityLabel.text = string.Empty;
            this.name = id.ToString();
            Count.text = string.Empty;
        }
    }

    public void SetGray(bool isgray)
    {
        // Greying hides the obtained effect; SetCount calls this with false to show it.
        GetedFX.SetActive(!isgray);
    }

    //显示数量
    int oldcount;
    /// <summary>
    /// oldcount keeps the count last shown, so SetCount can compare it with the new maximum before
    /// overwriting it.
    /// </summary>
    private void setcount(int count, int max = 0)
    {
        oldcount = count;
        if (count != 0)
        {
            // Count 3 with max 5 gives "3/5"; max 0 gives "3"; count 0 gives empty text whatever
            // the max.
            Count.text = max == 0 ? count.ToString() : string.Format("{0}/{1}", count, max);
        }
        else
        {
            Count.text = string.Empty;
        }
    }

    public void SetCount(int count, int max = 0)
    {
        if (count > 0)
        {
            SoundManager.instance.PlayEvent("BaoXiang_FlyEnd", false, 1f);
            Back.spriteName = "xuanze_2";
            FxObj.SetActive(true);
            SetGray(false);
            // Compares the previous display's count with the new max. With oldcount 0 and max 1,
            // the popup opens for types 2 and 7; with oldcount 4 and max 3 it does not.
            if (oldcount <= max)
            {
                if (config.EquipType == 2)
                {
                    RewardGuangHuanPop.Show(config.Id);
                }
                else if (config.EquipType == 7)
                {
                    RewardShengYiPop.Show(config.Id);
                }
            }
        }
        setcount(count, max);
    }

    private void ChestsItemClick(GameObject obj)
    {
        // Clicks are ignored while the result panel is open and still playing.
        if (ChestsResultPanel.isOpening && ChestsResultPanel.Instance.isPlaying) return;
        if (id == 0)
        {
            PopMessageUIItem.Show(8002);
            return;
        }
        ShopNormalTips.Show(id);
        //第一次打开Tips后 箭头消失
        ChestsResultPanel.Instance.HandGO.SetActive(false);
    }
}
