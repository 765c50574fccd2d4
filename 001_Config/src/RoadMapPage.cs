/*
 * Page that shows a crafting path. curIDList holds the chain of items from the first target down
 * to the one being viewed. Up to five RoadItem steps display the chain, ComposeItem shows the last
 * step, and one of three ComposePopCItem layouts lists its ingredients. Clicking an ingredient
 * that has its own formula extends the chain, and clicking a step trims the chain back to it. The
 * combine button sends a compose request guarded by shopOk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;
using Config;

public class RoadMapPage : BasePanel
{
    /// <summary>
    /// Parallel to curIDList: EquipClick pushes the previous last id here. Refresh reads index
    /// count - 1 of this list, so it must be at least as long as curIDList.
    /// </summary>
    public List<int> curRootIDList = new List<int>();
    public List<int> curIDList = new List<int>();

    private ComposeItem curCompose;
    private GameObject mCombineBtnObj;
    private bool isPlayFx = false;
    private List<RoadItem> RoadList = new List<RoadItem>();
    private List<ComposePopCItem> CItemList = new List<ComposePopCItem>();

    /// <summary>
    /// False while a compose request awaits its reply, so extra combine taps return early.
    /// </summary>
    bool shopOk = true;

    public override void Awake()
    {
        base.Awake();
        UIReference refer = GetComponent<UIReference>();

        // ObjectList 0-4 are path steps, 5 is the current item, 6-8 are ingredient layouts, 9 is
        // the combine button and 10 is the back button.
        for (int i = 0; i < 5; i++)
        {
            RoadList.Add(refer.ObjectList[i].AddComponent<RoadItem>());
            RoadList[i].Listener.onClick = RoadClick;
            RoadList[i].curIndex = i;
        }

        curCompose = refer.ObjectList[5].AddComponent<ComposeItem>();

        for (int i = 6; i < 9; i++)
        {
            CItemList.Add(refer.ObjectList[i].AddComponent<ComposePopCItem>());
        }

        foreach (ComposePopCItem c in CItemList)
        {
            foreach (ComposeItem item in c.ItemList)
            {
                item.Listenner.onClick = EquipClick;
            }
        }

        mCombineBtnObj = refer.ObjectList[9];
        mCombineBtnObj.AddComponent<MyUIButtonListener>().onClick = UpClick;
        refer.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = BackClick;
    }

    public override void Open()
    {
        base.Open();
        if (ComposePop.instance != null && ComposePop.instance.ShellItem != null)
        {
            ComposePop.instance.ShellItem.SetActive(false);
        }

        mCombineBtnObj.SetActive(true);
        isPlayFx = false;
        Refresh();
    }

    public override void Close()
    {
        base.Close();

        if (ComposePop.instance != null && ComposePop.instance.ShellItem != null)
        {
            ComposePop.instance.ShellItem.SetActive(true);
        }

        shopOk = true;
        curRootIDList.Clear();
        curIDList.Clear();

        // When the page closes mid-effect, this restores what UpOkEvent would have restored: the
        // button, ComposePop's effect node and its contents.
        if (isPlayFx)
        {
            mCombineBtnObj.SetActive(true);
            ComposePop.instance.ResetFxNode();
            ComposePop.instance.Refresh();
            shopOk = true;
            isPlayFx = false;
        }
    }

    public void Refresh()
    {
        int count = curIDList.Count;

        if (count <= 0)
        {
            return;
        }

        for (int i = 0; i < RoadList.Count; i++)
        {
            if (i < curIDList.Count)
            {
                RoadList[i].gameObject.SetActive(true);
                // Passing count - 1 marks the last visible step as current. With three ids, step 2
                // turns green and steps 3 and 4 are hidden.
                RoadList[i].SetInfo(curIDList[i], count - 1);
            }
            else
            {
                RoadList[i].gameObject.SetActive(false);
            }
        }

        curCompose.SetInfo(curRootIDList[count - 1], curIDList[count - 1]);

        foreach (ComposePopCItem c in CItemList)
        {
            c.gameObject.SetActive(false);
        }

        // The layout is picked by the last item's ingredient count minus two: 2 ingredients use
        // layout 0, 3 use layout 1 and 4 use layout 2. The recipe must therefore have 2 to 4
        // ingredients.
        CItemList[Config.ConfigObj.ShopConfig.getEquip(curIDList[count - 1]).Formula.Count - 2].gameObject.SetActive(true);
        CItemList[Config.ConfigObj.ShopConfig.getEquip(curIDList[count - 1]).Formula.Count - 2].Refresh(curIDList[count - 1]);
    }

    public void RoadClick(GameObject go)
    {
        int idx = 0;

        if(int.TryParse(go.name, out idx))
        {
            // Clicking the fifth slot does nothing. Otherwise every step after the clicked one is
            // dropped, so a four-step path clicked at index 1 keeps steps 0 and 1.
            if(idx < RoadList.Count - 1)
            {
                curIDList.RemoveRange(idx + 1, curIDList.Count - idx - 1);
                curRootIDList.RemoveRange(idx + 1, curRootIDList.Count - idx - 1);
                ComposePop.instance.Refresh();
            }
        }
    }

    public void EquipClick(GameObject go)
    {
        int id = 0;

        if (int.TryParse(go.name, out id))
        {
            // An ingredient with its own formula becomes the new last step, and a basic one just
            // opens its tips.
            if(Config.ConfigObj.ShopConfig.getEquip(id).Formula.Count > 0)
            {
                curRootIDList.Add(curIDList[curIDList.Count - 1]);
                curIDList.Add(id);
                ComposePop.instance.Refresh();
            }
            else
            {
                EquipInfoTips.instance.Show(id);
            }
        }
    }

    public void UpClick(GameObject go)
    {
        if (!shopOk)
        {
            return;
        }

        float value = ShopUIPanel.CheckComposePercent(curIDList[curIDList.Count - 1]);

        if (value >= 1f)
        {
            shopOk = false;
            NetworkUpdater.instance.RetComposeImage(UpOk, curIDList[curIDList.Count - 1]);
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1736), PopMessageUIItem.PopType.Success);
        }
    }

    public void BackClick(GameObject go)
    {
        Close();
    }

    public void UpOk(RetErrorMsg msg)
    {
        if (msg.RetCode == 0)
        {
            // Success effects run only after the shop state has been updated. A non-zero RetCode
            // just re-enables the button.
            ShopUIPanel.instance.StateChanged(msg, () =>
            {
                shopOk = true;
                isPlayFx = true;
                SoundManager.instance.PlayEvent("UIS_Hecheng_cailiao");
                ComposePop.instance.ShowNodeFx(0);

                mCombineBtnObj.SetActive(false);
                StartCoroutine(UpOkEvent());
            });
        }
        else
        {
            shopOk = true;
        }
    }

    IEnumerator UpOkEvent()
    {
        // After 1.6 s the pop is refreshed, and after 0.7 s more the effect is reset. If
        // curCompose.isEnough is true, the last step is then popped, and the page either redraws
        // the previous step or closes when the path is empty.
        yield return new WaitForSeconds(1.6f);

        ComposePop.instance.Refresh();

        yield return new WaitForSeconds(0.7f);

        ComposePop.instance.ResetFxNode();
        mCombineBtnObj.SetActive(true);

        PopMessageUIItem.Show(LanguageManager.GetLanguage(4977), PopMessageUIItem.PopType.Success);

        if (curCompose.isEnough)
        {
            if (curIDList.Count > 0)
            {
                curIDList.RemoveAt(curIDList.Count - 1);
            }

            // The root is popped only while ids remain. When the last id goes, the root list keeps
            // one entry until Close clears both lists.
            if (curIDList.Count > 0)
            {
                curRootIDList.RemoveAt(curRootIDList.Count - 1);
            }

            if (curIDList.Count > 0)
            {
                ComposePop.instance.Refresh();
            }
            else
            {
                Close();
            }
        }

        isPlayFx = false;
    }
}
