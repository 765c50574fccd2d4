/*
 * Honor-circle tab of the head popup. It pages through the circle configs four per page, marks
 * which ones the player owns (IBoxList) and which one is worn (IconBox), and opens a detail view
 * for wearing or removing one. Configs are read once in Awake from HonorConfig.GetCircleDic, and
 * player data is read on each Open from UINetData.Instance.SelfPlayerDetailInfo. A click goes
 * through Doom to SeeInfomation, which stores clickIconId for OnLoadCircle. A successful load or
 * unload writes IconBox back to the shared detail info, notifies ChangeHeadProp and redraws. Page
 * numbers are 1-based.
 */
using UnityEngine;
using Config.ConfigObj;
using System.Collections.Generic;
using usercmd;

/// <summary>
/// 荣誉光环setting页
/// </summary>
public class ChangeHonorCirclePage : BasePanel
{

    #region 字段
    /// <summary>
    /// trans
    /// </summary>
    private Transform mSelfTrans;
    /// <summary>
    /// reference
    /// </summary>
    private UIReference mPageRef;

    /// <summary>
    /// 光环详细信息界面
    /// </summary>
    private GameObject mCircleInfoObj;

    /// <summary>
    /// 光环详细信息界面动画
    /// </summary>
    private UIPlayTween mInfoPlayTween;

    /// <summary>
    /// 光环名
    /// </summary>
    private UILabel mCircleNameLable;
    /// <summary>
    /// 光环描述
    /// </summary>
    private UILabel mCircleDesLabel;
    /// <summary>
    /// 光环图标
    /// </summary>
    private UITexture mCircleIcon;
    /// <summary>
    /// 详细信息界面关闭按扭
    /// </summary>
    private GameObject mCloseInfoBtnObj;
    /// <summary>
    /// 穿戴按扭
    /// </summary>
    private GameObject mLoadBtnObj;
    /// <summary>
    /// 卸下按扭
    /// </summary>
    private GameObject mUnLoadBtnObj;
    /// <summary>
    /// 箭头父物体
    /// </summary>
    private GameObject mArrowGroupObj;
    /// <summary>
    /// 页数lable
    /// </summary>
    private UILabel mPageCountLabel;
    /// <summary>
    /// 向左箭头
    /// </summary>
    private GameObject mLeftArrowObj;
    /// <summary>
    /// 向右箭头
    /// </summary>
    private GameObject mRightArrowObj;

    /// <summary>
    /// item父物体
    /// </summary>
    private Transform mItemParentTrans;

    /// <summary>
    /// itemObj
    /// </summary>
    private GameObject mItemObj;

    /// <summary>
    /// ScrollView
    /// </summary>
    private UIScrollView mScrollView;

    /// <summary>
    /// NotGet Label
    /// </summary>
    private GameObject mNotGetMarkObj;
    private UILabel mNotGetLabel;
    /// <summary>
    /// 光环配置
    /// </summary>
    private Dictionary<int, HonorConfig> mConfigDic;

    /// <summary>
    /// 光环配置列表
    /// </summary>
    private List<HonorConfig> mConfigList;

    /// <summary>
    /// itemList
    /// </summary>
    private List<ChangeHonorCircleItem> mItemList;

    /// <summary>
    /// Cached on Open; when it or its IBoxList is null, IBoxList keeps its earlier value.
    /// </summary>
    private RetDetailInfo mRetDetailInfo;
    private List<uint> IBoxList;
    private int iconID = 0;
    private int clickIconId = 0;
    private int mPageCount = 0;
    private int mPageIndex = 0;
    private bool isPress;
    private Vector2 mDeltaDrag;
    private UIGrid Grid;
    /// <summary>
    /// Set in Awake to the most recently created page.
    /// </summary>
    private static ChangeHonorCirclePage _instance;
    #endregion

    public static ChangeHonorCirclePage Instance
    {
        get
        {
            return _instance;
        }
    }

    #region 接口
    public override void Awake()
    {
        base.Awake();

        mSelfTrans = transform;
        _instance = this;
        // Static link so ChangeHonorCircleButton clicks reach this page.
        ChangeHonorCircleButton.SelfPanel = this;
        mPageRef = transform.GetComponent<UIReference>();
        mCircleInfoObj = mPageRef.ObjectList[0];
        mInfoPlayTween = mCircleInfoObj.GetComponent<UIPlayTween>();
        mCircleIcon = mPageRef.ObjectList[1].GetComponent<UITexture>();
        mCircleNameLable = mPageRef.ObjectList[2].GetComponent<UILabel>();
        mCircleDesLabel = mPageRef.ObjectList[3].GetComponent<UILabel>();
        mCloseInfoBtnObj = mPageRef.ObjectList[5];
        mLoadBtnObj = mPageRef.ObjectList[6];
        mUnLoadBtnObj = mPageRef.ObjectList[7];
        mArrowGroupObj = mPageRef.ObjectList[8];
        mPageCountLabel = mPageRef.ObjectList[9].GetComponent<UILabel>();
        mLeftArrowObj = mPageRef.ObjectList[10];
        mRightArrowObj = mPageRef.ObjectList[11];
        Grid = mPageRef.ObjectList[12].GetComponent<UIGrid>();
        mItemParentTrans = mPageRef.ObjectList[12].transform;
        mItemObj = mPageRef.ObjectList[13];
        mScrollView = mPageRef.ObjectList[14].GetComponent<UIScrollView>();
        mNotGetMarkObj = mPageRef.ObjectList[15];
        mNotGetLabel = mPageRef.ObjectList[16].GetComponent<UILabel>();
        ChangeHonorCircleButton tmpBtnComp = mCloseInfoBtnObj.AddComponent<ChangeHonorCircleButton>();
        tmpBtnComp.Button = ChangeHonorCircleButton.ButtonType.CloseInfo;
        mLoadBtnObj.AddComponent<MyUIButtonListener>().onClick = OnLoadCircle;
        mUnLoadBtnObj.AddComponent<MyUIButtonListener>().onClick = OnUnLoadCircle;
        mLeftArrowObj.AddComponent<MyUIButtonListener>().onClick = OnPrePage;
        mRightArrowObj.AddComponent<MyUIButtonListener>().onClick = OnNextPage;
        // The detail view stays hidden until SeeInfomation opens it.
        mCircleInfoObj.SetActive(false);

        AddItem();
    }
    #endregion
    #region 内部
    /// <summary>
    /// add item
    /// </summary>
    private void AddItem()
    {
        mConfigList = new List<HonorConfig>();
        mConfigDic = HonorConfig.GetCircleDic();
        if (mConfigDic != null)
        {
            mConfigList.AddRange(mConfigDic.Values);

            if(LocalDataManager.ID != 279810)
            {
                foreach (var config in mConfigList)
                {
                    if (config.Id == 7)
                    {
                        // The loop breaks right after Remove, so only the first match is removed
                        // and the changed list is not enumerated further.
                        mConfigList.Remove(config);
                        break;
                    }
                }
            }
            mItemList = new List<ChangeHonorCircleItem>();
            // Only four item objects exist; each page reuses them with different configs.
            for (int i = 0; i < 4; i++)
            {
                GameObject tmpObj = CreatItem(i);
                ChangeHonorCircleItem tmpComp = tmpObj.AddComponent<ChangeHonorCircleItem>();
                mItemList.Add(tmpComp);
            }
            // Ceiling division: 9 configs give (9+3)/4 = 3 pages, 8 give 2 and 0 give 0.
            mPageCount = (mConfigList.Count + 3) / 4;
            // Arrows show only when there is more than one page.
            mArrowGroupObj.SetActive(mPageCount > 1);
            mPageCountLabel.text = 1 + "/" + mPageCount;
        }
    }

    /// <summary>
    /// 创建光环item物体
    /// </summary>
    private GameObject CreatItem(int i)
    {
        GameObject circleObj = Instantiate(mItemObj) as GameObject;
        circleObj.transform.parent = mItemParentTrans;
        circleObj.transform.localPosition = new Vector3(0, 0, 0);
        circleObj.transform.localScale = Vector3.one;
        // Staggers the first TweenScale in each item, so item 2 starts 0.6 s after item 0.
        circleObj.GetComponentsInChildren<TweenScale>()[0].delay += i * 0.3f;
        return circleObj;
    }
    #endregion
    #region 外部接口

    public override void Open()
    {
        base.Open();
        mPageIndex = 0;
        mRetDetailInfo = UINetData.Instance.SelfPlayerDetailInfo;        
        if (mRetDetailInfo != null && mRetDetailInfo.IBoxList != null) {
            IBoxList = mRetDetailInfo.IBoxList;
            iconID = (int)mRetDetailInfo.IconBox;
        }
        // Opening always shows page 1.
        mPageIndex = 1;
        RefreshItem();
        // The grid is laid out again after items were shown or hidden.
        Grid.Reposition();
    }

    /// <summary>
    /// 刷新item
    /// </summary>
    private void RefreshItem()
    {
        // Re-reads IconBox so the worn mark follows the latest shared data.
        if (mRetDetailInfo != null)
        {
            iconID = (int)mRetDetailInfo.IconBox;
        }
        for (int i = 0; i < 4; i++)
        {
            // Example: page 2, slot 1 gives index 5. With 6 configs, page 2 shows slots 0 and 1
            // and hides slots 2 and 3.
            int index = i + (mPageIndex - 1) * 4;
            mItemList[i].gameObject.SetActive(index < mConfigList.Count);
            if (index < mConfigList.Count)
            {
                mItemList[i].RefreshItem(i + (mPageIndex - 1) * 4, mConfigList[index]);
                mItemList[i].UpdateStatus(iconID);
                // Owned means IBoxList contains the config Id; a null list marks none as owned.
                mItemList[i].UpdateIconStatus(IBoxList != null && IBoxList.Contains(((uint)mConfigList[index].Id)));
            }
        }
        mPageCountLabel.text = mPageIndex.ToString() + "/" + mPageCount.ToString();
    }

    public void Doom(int _iconId)
    {
        // Clicks are ignored until player data and configs are loaded.
        if (mRetDetailInfo == null || mRetDetailInfo.IBoxList == null || mConfigList == null)
        {
            return;
        }
        SeeInfomation(_iconId);
    }

    public void SeeInfomation(int _iconId)
    {
        if (mConfigDic == null)
        {
            return;
        }
        clickIconId = _iconId;
        // _iconId must be a key of mConfigDic, or the dictionary indexer throws
        // KeyNotFoundException.
        HonorConfig mConfig = mConfigDic[_iconId];
        mCircleNameLable.text = LanguageManager.GetLanguage(mConfig.Name);
        mCircleDesLabel.text = LanguageManager.GetLanguage(mConfig.Descript);
        Debuger.Log("------>>> SeeInfomation  Id " + mConfig.Id);
        mCircleIcon.mainTexture = ResManager.GetResouse<Texture2D>(mConfig.Icon);
        // Owned: show wear or remove, depending on whether it is the worn one. Not owned: hide
        // both and show the not-obtained mark.
        if (IBoxList.Contains((uint)_iconId))
        {
            bool loaded = iconID == _iconId;
            mLoadBtnObj.SetActive(!loaded);
            mUnLoadBtnObj.SetActive(loaded);
            mNotGetMarkObj.SetActive(false);
        }
        else
        {
            Debuger.Log ("------>>> SeeInfomation not  Contains -----!!!"+mConfig.Id);
            mLoadBtnObj.SetActive(false);
            mUnLoadBtnObj.SetActive(false);
            mNotGetLabel.text = LanguageManager.GetLanguage("1720", string.Empty);
            mNotGetMarkObj.SetActive(true);
        }
        mCircleInfoObj.SetActive(true);
        if (mInfoPlayTween != null)
        {
            mInfoPlayTween.Play(true);
        }
    }

    public void CloseInfo()
    {
        mCircleInfoObj.SetActive(false);
    }

    /// <summary>
    /// 佩戴某个头像光环
    /// </summary>    
    public void OnLoadCircle(GameObject obj)
    {
        // Only an owned circle is sent to the server; otherwise a message naming the circle is
        // shown.
        if (IBoxList.Contains((uint)clickIconId))
        {
            NetworkUpdater.instance.RetSetIconBox((err) =>
            {
                if (err.RetCode != 0) return;
                // Unity's == treats destroyed objects as null, so a reply that arrives after the
                // popup is destroyed stops here.
                if (mLoadBtnObj == null) return;
                iconID = clickIconId;
                UINetData.Instance.SelfPlayerDetailInfo.IconBox = ((uint)iconID);
                ChangeHeadProp.Instant.OnSeted();
                mLoadBtnObj.SetActive(false);
                mUnLoadBtnObj.SetActive(true);
                RefreshItem();
            }, clickIconId);
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1720", LanguageManager.GetLanguage(mConfigDic[clickIconId].Name)), PopMessageUIItem.PopType.Success);
        }
    }
    /// <summary>
    /// 卸载头像光环
    /// </summary>
    public void OnUnLoadCircle(GameObject obj)
    {
        // Removing sends 0, and iconID is set to the same 0 this class starts with when nothing is
        // worn.
        NetworkUpdater.instance.RetSetIconBox((err) =>
        {
            if (err.RetCode != 0) return;
            if (mLoadBtnObj == null) return;
            iconID = 0;
            UINetData.Instance.SelfPlayerDetailInfo.IconBox = ((uint)iconID);
            ChangeHeadProp.Instant.OnSeted();
            mLoadBtnObj.SetActive(true);
            mUnLoadBtnObj.SetActive(false);
            RefreshItem();
        }, 0);
    }
    /// <summary>
    /// 上一页
    /// </summary>
    public void OnPrePage(GameObject obj)
    {
        // Clamp keeps the page in range: going back from page 1 yields 0, which is clamped back to
        // 1.
        mPageIndex = Mathf.Clamp(--mPageIndex, 1, mPageCount);
        RefreshItem();
    }
    /// <summary>
    /// 下一页
    /// </summary>
    public void OnNextPage(GameObject obj)
    {
        // Going forward from the last page is clamped at mPageCount.
        mPageIndex = Mathf.Clamp(++mPageIndex, 1, mPageCount);
        RefreshItem();
    }
    #endregion
}
