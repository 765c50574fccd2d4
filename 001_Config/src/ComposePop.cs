/*
 * Shows the crafting popup for the shop item whose ID is in the static curID, which must be set
 * before Open. Open reads that item's shop config. Refresh then picks one of five ingredient
 * layouts by recipe size and sets the stars and price, and ShellInit places a preview of the
 * result item at the centre. The craft button sends a request through NetworkUpdater only when the
 * shop check passes and no request is outstanding; the static shopOk flag is that gate. On success
 * a node effect plays, and after 1.8 seconds UpOkEvent hands off to ShopUIPanel and clears the pop
 * panel, while ReturnClick does the same closing steps itself if the player leaves early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Config;
using ConfigObj = Config.ConfigObj;

public class ComposePop : BaseUIPopPanel
{
    /// <summary>
    /// Star sprites supplied from outside this class; UpOkEvent animates the one for the new level
    /// and then sets the list to null, so each list serves one craft.
    /// </summary>
    public static List<UISprite> Starts;
    /// <summary>
    /// ID of the item being crafted, read by Open, Refresh, ShellInit and the star animation. Its
    /// last digit is used as the level and the rest as the EquipLevelDic key, e.g. 1233 gives level
    /// 3 of group 123.
    /// </summary>
    public static int curID;
    public UILabel TitleLable;
    UIReference r;
    public RoadMapPage MapPage;
    public static ComposePop instance { get; private set; }
    public UILabel ComposeLable;
    GameObject mCombineBtnObj;
    int mMapNodeCount;
    Transform mSelfTrans;
    GameObject mFxObj;
    /// <summary>
    /// Both collections hold the six effects from InitFxNode; the dictionary key is the load index,
    /// which ShowNodeFx matches to the recipe's ingredient count.
    /// </summary>
    private List<GameObject> mNodeFxList;//节点列表
    private Dictionary<int, GameObject> mNodeFxDic;//节点位置特效Root字典

    /// <summary>
    /// Five layout containers in Awake order; CList[n-1] is the layout for a recipe with n
    /// ingredients and CenterList[n-1] is its centre point.
    /// </summary>
    public List<ComposePopCItem> CList = new List<ComposePopCItem>();
    private Config.ConfigObj.ShopConfig curconfig;
    public List<UISprite> Stars = new List<UISprite>();
    UILabel caidouLabel;
    UISprite caidouSp;
    UILabel ItemName;
    UIReference sr;
    private List<Vector3> CenterList = new List<Vector3>();

    public override void Awake()
    {
        base.Awake();
        mSelfTrans = transform;

        instance = this;
        r = GetComponent<UIReference>();
        TitleLable = r.ObjectList[5].GetComponent<UILabel>();
        
        mCombineBtnObj = r.ObjectList[4];
        mCombineBtnObj.AddComponent<MyUIButtonListener>().onClick = UpClick;
        r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = ReturnClick;
        // Each container is activated before AddComponent so Unity runs the new component's Awake
        // at once, filling ItemList before the loop below wires the click handlers; it is then
        // hidden until Refresh shows the one needed.
        r.ObjectList[12].SetActive(true);
        CList.Add(r.ObjectList[12].AddComponent<ComposePopCItem>());
        r.ObjectList[12].SetActive(false);

        // Object list entries 1 to 3 are the layouts for two to four ingredients, between entry 12
        // (one ingredient) and entry 16 (five).
        for (int i = 1; i < 4; i++)
        {
            r.ObjectList[i].SetActive(true);
            CList.Add(r.ObjectList[i].AddComponent<ComposePopCItem>());
            r.ObjectList[i].SetActive(false);
        }
        r.ObjectList[16].SetActive(true);
        CList.Add(r.ObjectList[16].AddComponent<ComposePopCItem>());
        r.ObjectList[16].SetActive(false);
        
        foreach (ComposePopCItem cpi in CList)
        {
            foreach (ComposeItem ci in cpi.ItemList)
            {
                ci.Listenner.onClick = EquipClick;
            }
        }
        
        // The route page is placed at z -30 and stays hidden until EquipClick opens it.
        MapPage = r.ObjectList[10].AddComponent<RoadMapPage>();
        MapPage.transform.localPosition = new Vector3(0, 0, -30);
        r.ObjectList[10].SetActive(false);
        ComposeLable = r.ObjectList[11].GetComponent<UILabel>();

        sr = r.ObjectList[0].GetComponent<UIReference>();
        foreach (GameObject go in sr.ObjectList)
        {
            Stars.Add(go.GetComponent<UISprite>());
        }

        // Centre points in the same order as CList; Refresh moves the result display (object list
        // entry 0) to the one matching the recipe size.
        CenterList.Add(r.ObjectList[13].transform.localPosition);
        CenterList.Add(r.ObjectList[7].transform.localPosition);
        CenterList.Add(r.ObjectList[8].transform.localPosition);
        CenterList.Add(r.ObjectList[9].transform.localPosition);
        CenterList.Add(r.ObjectList[17].transform.localPosition);


        // The price label and currency icon start hidden; Refresh shows them only for items that
        // have a price.
        caidouLabel = r.ObjectList[14].GetComponent<UILabel>();
        caidouLabel.gameObject.SetActive(false);
        caidouSp = r.ObjectList[15].GetComponent<UISprite>();
        caidouSp.gameObject.SetActive(false);

        InitFxNode();

        ItemName = r.ObjectList[18].GetComponent<UILabel>();

    }


    public override void Start()
    {
        transform.localPosition = new Vector3(0, 0, -100);

        base.Start();
    }

    public override void Open()
    {
        base.Open();

        // The shop panel is moved 5000 units up while this popup is open; Close puts it back at
        // the origin.
        if (ShopUIPanel.instance != null)
        {
            ShopUIPanel.instance.transform.localPosition = new Vector3(0, 5000, 0);
        }
        
        // curconfig must be read first, since Refresh and ShellInit both branch on it.
        curconfig = Config.ConfigObj.ShopConfig.getEquip(curID);

        ResetFxNode();

        Refresh();

        ShellInit();
        
        // Restores the craft button that UpOk hides and clears the effect flag that ReturnClick
        // checks.
        mCombineBtnObj.SetActive(true);
        isPlayFx = false;
    }

    public override void Close()
    {
        base.Close();

        if (ShopUIPanel.instance != null)
        {
            ShopUIPanel.instance.transform.localPosition = Vector3.zero;
            ShopUIPanel.instance.ShowBlendSuccesFx(false, null);
        }

        // Reopens the static craft gate so a later popup can send a request even if this one
        // closed while a request was outstanding.
        shopOk = true;

        instance.ResetFxNode();
    }
    
    public GameObject ShellItem;
    public void ShellInit()
    {
        // The previous preview is destroyed first; equip types not matched below get no new
        // preview.
        if (ShellItem != null)
            Destroy(ShellItem);

        // Success text defaults to string 4977; for shells and head shells whose level digit is
        // above 1 it becomes 4978, e.g. 1232 gives 4978 and 1231 keeps 4977.
        OkString = LanguageManager.GetLanguage(4977);

        // Head shells and shells load a 3D model named by Icon, parent it under the result display
        // and switch it to the UI layer; the two differ only in depth and scale.
        if (curconfig.EquipType == (int)ShopType.HeadShell)
        {
            ShellItem = ResManager.GetGameObj(ConfigObj.ShopConfig.getEquip(curID).Icon);
            ShellItem.transform.parent = r.ObjectList[0].transform;
            ShellItem.transform.localPosition = new Vector3(0, 0, -24);
            ShellItem.transform.localScale = new Vector3(800,800,16);

            UICenter.ChangeLayer(ShellItem, LayerMask.NameToLayer("UI"));
            ShellItem.SetActive(true);
            UICenter.ResetShader(ShellItem);
            if (curID % 10 > 1)
                OkString = LanguageManager.GetLanguage(4978);
        }
        else if (curconfig.EquipType == (int)ShopType.Shell)
        {
            ShellItem = ResManager.GetGameObj(ConfigObj.ShopConfig.getEquip(curID).Icon);
            ShellItem.transform.parent = r.ObjectList[0].transform;
            ShellItem.transform.localPosition = new Vector3(0, 0, -10);
            ShellItem.transform.localScale = new Vector3(130, 130, 130);

            UICenter.ChangeLayer(ShellItem, LayerMask.NameToLayer("UI"));
            ShellItem.SetActive(true);
            UICenter.ResetShader(ShellItem);
            if (curID % 10 > 1)
                OkString = LanguageManager.GetLanguage(4978);
        }
        else
        {
            // Jin and JinIcon types show the IconI texture as a 128 by 128 UITexture scaled by
            // two; Sign does the same with Icon.
            if (curconfig.EquipType == (int)ShopType.Jin || curconfig.EquipType == (int)ShopType.JinIcon)
            {
                ShellItem = new GameObject();
                UITexture texture = ShellItem.AddComponent<UITexture>();
                texture.width = 128;
                texture.height = 128;
                texture.depth = 10;
                ShellItem.transform.parent = r.ObjectList[0].transform;
                ShellItem.transform.localPosition = new Vector3(0, 0, 0);
                ShellItem.transform.localScale = new Vector3(2, 2, 2);
                texture.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
            }
            else if (curconfig.EquipType == (int)ShopType.Sign)
            {
                ShellItem = new GameObject();
                UITexture texture = ShellItem.AddComponent<UITexture>();
                texture.width = 128;
                texture.height = 128;
                texture.depth = 10;
                ShellItem.transform.parent = r.ObjectList[0].transform;
                ShellItem.transform.localPosition = new Vector3(0, 0, 0);
                ShellItem.transform.localScale = new Vector3(2, 2, 2);
                texture.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
            }
        }

    }

    public void Refresh()
    {
        int titleIndexID = 1733;
        ItemName.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(curID).Name);
        TitleLable.text = LanguageManager.GetLanguage(titleIndexID,ItemName.text);
        
        // The ingredient count picks the layout: with 3 ingredients only CList[2] is shown and
        // filled, while a count of 0 or above 5 leaves every layout hidden and the result display
        // where it was.
        mMapNodeCount = Config.ConfigObj.ShopConfig.getEquip(curID).Formula.Count;
        for (int i = 0; i < 5; i++)
        {
            ComposePopCItem item = CList[i];
            if (i + 1 == mMapNodeCount)
            {
                Vector3 pos = CenterList[i];

                r.ObjectList[0].transform.localPosition = pos;

                item.gameObject.SetActive(true);
                item.Refresh(curID);

            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        if (curconfig.EquipType == (int)ShopType.HeadShell)
        {
            // Head shells show Max - 1 stars centred in the row, with the first nowLevel - 1 of
            // them lit. E.g. with five stars and Max 4: Center = 2 - 1 = 1 and EndIndex = 4, so
            // stars 1 to 3 show, and at level 3 stars 1 and 2 get xing_2.
            int Max = Config.ConfigObj.ShopConfig.EquipLevelDic[curID / 10].Count;
            int nowLevel = curID % 10;
            int Center = Stars.Count / 2 - (Max - 1) / 2;
            int EndIndex = Center + Max - 1;
            for (int i = 0; i < Stars.Count; i++)
            {
                if (i >= Center && i < EndIndex)
                {
                    Stars[i].enabled = true;
                    if (i - Center < nowLevel - 1)
                        Stars[i].spriteName = "xing_2";
                    else
                        Stars[i].spriteName = "xing_1";
                }
                else
                {
                    Stars[i].enabled = false;
                }
            }
            // Label text 1761 is used above level 1 and 1735 at level 1; the shell branch below
            // does the same.
            ComposeLable.text = LanguageManager.GetLanguage(nowLevel > 1 ? 1761 : 1735);
        }
        else if (curconfig.EquipType == (int)ShopType.Shell)
        {
            int nowLevel = curID % 10;
            // Shells always use stars 1 to 3 of the row and light the first nowLevel of them;
            // level 2 lights stars 1 and 2.
            Stars[0].enabled = false;
            Stars[4].enabled = false;
            for (int i = 1; i < 4; i++)
            {
                Stars[i].enabled = true;
                if (i - 1 < nowLevel)
                    Stars[i].spriteName = "xing_2";
                else
                    Stars[i].spriteName = "xing_1";
            }
            ComposeLable.text = LanguageManager.GetLanguage(nowLevel > 1 ? 1761 : 1735);
        }
        else
        {
            // Any other equip type shows no stars.
            for (int i = 0; i < Stars.Count; i++)
            {
                Stars[i].enabled = false;
            }
        }

        MapPage.Refresh();

        // A price appears only when both money type and amount are positive; type 1 uses the
        // caidou icon and any other type the bbtang icon, and the compose label shrinks and moves
        // up to make room.
        if (curconfig.MoneyType > 0 && curconfig.Money > 0)
        {
            caidouSp.spriteName = curconfig.MoneyType == 1 ? "caidou" : "bbtang";
            caidouLabel.text = curconfig.Money.ToString();
            caidouLabel.gameObject.SetActive(true);
            caidouLabel.transform.localPosition = new Vector3(-10, caidouLabel.transform.localPosition.y, 0);

            caidouSp.gameObject.SetActive(true);
            ComposeLable.fontSize = 40;
            ComposeLable.transform.localPosition = new Vector3(0, 12, 0);
        }
        else
        {
            caidouLabel.gameObject.SetActive(false);
            caidouSp.gameObject.SetActive(false);
            ComposeLable.fontSize = 45;
            ComposeLable.transform.localPosition = Vector3.zero;
        }

    }

    /// <summary>
    /// Static gate against duplicate craft requests. It is cleared when a request is sent, and set
    /// again by a failed reply, the StateChanged callbacks, ReturnClick and Close.
    /// </summary>
    private static bool shopOk = true;
    public void UpClick(GameObject go)
    {
        Debuger.Log("------>>> UpClick " + go.name);

        if (!shopOk)
        {
            return;
        }
        // A ratio of at least 1 sends the request with UpOk as the reply handler; otherwise
        // message 1736 is shown and nothing is sent.
        if (ShopUIPanel.CheckComposePercent(curID) >= 1)
        {
            shopOk = false;
            NetworkUpdater.instance.RetComposeImage(UpOk, curID);
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1736), PopMessageUIItem.PopType.Success);
        }

    }

    public void ReturnClick(GameObject go)
    {
        mCombineBtnObj.SetActive(true);
        instance.ResetFxNode();
        // Stopping coroutines cancels a pending UpOkEvent. While the success effect is still
        // playing, the block below therefore does its closing steps instead, passing null rather
        // than the reply message.
        StopAllCoroutines();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);

        if (isPlayFx)
        {
            PopMessageUIItem.Show(OkString, PopMessageUIItem.PopType.Success);
            ShopUIPanel.instance.StateChanged(null, delegate
                  {
                      shopOk = true;
                  });
            isPlayFx = false;
            mCombineBtnObj.SetActive(true);
            ShopUIPanel.instance.ShowBlendSuccesFx(true);
        }

        // The gate is reopened on every return, including while a request is still waiting for its
        // reply.
        shopOk = true;
    }

    public void EquipClick(GameObject go)
    {
        int ID;

        // Ingredient slots are named by their item ID; names that do not parse as integers are
        // ignored.
        if (int.TryParse(go.name, out ID))
        {

            // An ingredient that has its own recipe opens the route page rooted at the item being
            // crafted; an ingredient without a recipe shows its tooltip instead.
            if (Config.ConfigObj.ShopConfig.getEquip(ID).Formula.Count > 0)
            {
                MapPage.curRootIDList.Clear();
                MapPage.curRootIDList.Add(curID);

                MapPage.curIDList.Clear();
                MapPage.curIDList.Add(ID);
                MapPage.Open();
            }
            else
                EquipInfoTips.instance.Show(ID);

        }
    }

    /// <summary>
    /// Success text chosen by ShellInit and shown when the craft finishes.
    /// </summary>
    string OkString = string.Empty;
    public void UpOk(usercmd.RetErrorMsg msg)
    {
        // RetCode 0 counts as success: the button is hidden, the effect for this recipe size plays
        // and UpOkEvent starts. Any other code only reopens the gate.
        if (msg.RetCode == 0)
        {
            mCombineBtnObj.SetActive(false);
            isPlayFx = true;

            ShowNodeFx(mMapNodeCount);
            SoundManager.instance.PlayEvent("UIS_Hecheng_shengyi");
            StartCoroutine(UpOkEvent(msg));

        }
        else
        {
            shopOk = true;
        }
    }

    IEnumerator UpOkEvent(usercmd.RetErrorMsg msg)
    {
        // The 1.8 second wait lets the node effect play before the success message appears.
        yield return new WaitForSeconds(1.8f);
        PopMessageUIItem.Show(OkString, PopMessageUIItem.PopType.Success);
        ShopUIPanel.instance.StateChanged(msg, delegate
           {
               shopOk = true;
               int index = 0;
               switch (curconfig.EquipType)
               {
                   case (int)ShopType.HeadShell:
                       // The star index comes from the level digit: head shells count from level 2
                       // and other types from level 1, so a curID ending in 3 gives index 1 for a
                       // head shell and 2 otherwise. A null Starts or an out-of-range index skips
                       // the animation.
                       index = curID % 10 - 2;
                       break;
                   default:
                       index = curID % 10 - 1;
                       break;
               }
               if (Starts != null && index < Starts.Count && index >= 0)
               {
                   UISprite Star = Starts[index];
                   if (Star == null)
                   {
                       return;
                   }
                   // A copy set to xing_1 stands in while the original star is hidden. At 0.5
                   // seconds the copy gets the shop particle effect; at 0.6 seconds the original
                   // returns, the copy is destroyed and Starts is cleared.
                   UISprite tempStar = (Instantiate(Star.gameObject) as GameObject).GetComponent<UISprite>();
                   tempStar.transform.parent = Star.transform.parent;
                   tempStar.transform.localPosition = Star.transform.localPosition;
                   tempStar.transform.localScale = Star.transform.localScale;

                   tempStar.transform.localRotation = Star.transform.localRotation;
                   tempStar.spriteName = "xing_1";
                   Star.gameObject.SetActive(false);

                   Loom.QueueOnMainThread(() =>
                                              {
                                                  tempStar.spriteName = "xing_1";
                                                  ShopUIPanel.instance.showPartical(tempStar);
                                              }, 0.5f);

                   Loom.QueueOnMainThread(() =>
                                              {
                                                  if (Star != null)
                                                  {
                                                      SoundManager.instance.PlayEvent("UIS_LevelUpStar");
                                                      Star.gameObject.SetActive(true);
                                                      Destroy(tempStar.gameObject);
                                                  }

                                                  Starts = null;

                                              }, 0.6f);
               }

           });
        // These steps run right after StateChanged is called, not inside its callback: the button
        // returns, the effect flag clears and the pop panel is cleared.
        mCombineBtnObj.SetActive(true);
        isPlayFx = false;
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        ShopUIPanel.instance.ShowBlendSuccesFx(true);
    }

    #region 套装节点特效

    //节点播放特效
    private void InitFxNode()
    {
        // Loads effects ShellEffect_C0 to ShellEffect_C5 once, keying each by its index; index 1
        // is shifted 139 units along x.
        mNodeFxDic = new Dictionary<int, GameObject>();
        mNodeFxList = new List<GameObject>();

        for (int i = 0; i < 6; i++)
        {
            GameObject item = LoadFxPrefabs(i);
            if (i == 1)
            {
                item.transform.localPosition = new Vector3(139, 0, 0);
            }

            UICenter.ResetShader(item);
            mNodeFxDic[i] = item;
            mNodeFxList.Add(item);
        }
    }

    public void ResetFxNode()
    {
        for (int i = 0; i < mNodeFxList.Count; i++)
        {
            GameObject fxObj = mNodeFxList[i];
            if (fxObj != null)
                fxObj.SetActive(false);
        }
    }

    public void ShowNodeFx(int _nodeId)
    {
        // Hides every effect, then shows the one keyed by the node count; the keys are 0 to 5, so
        // any other count throws on the dictionary lookup.
        for (int i = 0; i < mNodeFxList.Count; i++)
        {
            mNodeFxList[i].SetActive(false);
        }

        GameObject fxObj = mNodeFxDic[_nodeId];
        if (fxObj != null)
        {
            fxObj.SetActive(true);
            UICenter.ResetShader(fxObj);
        }
    }

    private GameObject LoadFxPrefabs(int index)
    {
        string preName = "ShellEffect_C" + index;
        // mFxObj holds the last loaded effect; when the prefab is missing, null is returned
        // without any setup.
        mFxObj = ResManager.GetGameObj(preName);
        if (mFxObj != null)
        {
            mFxObj.transform.parent = mSelfTrans;
            mFxObj.transform.localPosition = Vector3.zero;
            mFxObj.transform.eulerAngles = Vector3.zero;
            mFxObj.transform.localScale = Vector3.one;

            mFxObj.SetActive(false);
        }

        return mFxObj;
    }

    #endregion

    bool isPlayFx = false;
}

/// <summary>
/// Layout container whose referenced children each get a ComposeItem, in object list order.
/// </summary>
public class ComposePopCItem : MonoBehaviour
{

    public List<ComposeItem> ItemList = new List<ComposeItem>();

    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        for (int i = 0; i < r.ObjectList.Count; i++)
        {
            ItemList.Add(r.ObjectList[i].AddComponent<ComposeItem>());
        }
    }

    public void Refresh(int id)
    {
        int i = 0;

        // Formula keys fill the slots in the dictionary's enumeration order; keys beyond the slot
        // count are skipped.
        foreach (int formulaId in Config.ConfigObj.ShopConfig.getEquip(id).Formula.Keys)
        {
            if (i < ItemList.Count)
            {
                ItemList[i].SetInfo(id, formulaId);
            }

            i++;
        }


    }

}

/// <summary>
/// Tab background that switches sprite on selection: bg_shenglvan when selected, bg_baido
/// otherwise. Its fields stay null if the object has no UIReference.
/// </summary>
public class EquipTapItem : MonoBehaviour
{
    UISprite Icon;
    public UISprite Back;
    UILabel Lable;
    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Icon = r.ObjectList[0].GetComponent<UISprite>();
            Lable = r.ObjectList[1].GetComponent<UILabel>();
            Back = GetComponent<UISprite>();
        }
    }

    public void Set(bool click)
    {

        if (click == false)
        {
            Back.spriteName = "bg_baido";
        }
        else if (click == true)
        {
            Back.spriteName = "bg_shenglvan";
        }
    }
}
