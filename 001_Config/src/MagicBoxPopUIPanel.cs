/*
 * Pop-up that shows how many of the boxes with ids 8001, 8002 and 8003 the player holds, reading
 * the counts from ShopUIPanel's MyWidgetDic. Tapping a box's icon opens EquipInfoTips for it, and
 * tapping its open button sends NetworkUpdater.RetOpenBox. Sending a request hides the effect and
 * clears isOk, so further open taps are ignored. OnOk shows the first returned reward, then waits
 * for ShopUIPanel.StateChanged before it re-enables the buttons and re-reads the counts.
 */
using UnityEngine;
using usercmd;
using Config;

public class MagicBoxPopUIPanel : BaseUIPopPanel
{
    public UILabel Box1CountLable;
    public UILabel Box2CountLable;
    public UILabel Box3CountLable;

    private UILabel Box1NameLable;
    private UILabel Box2NameLable;
    private UILabel Box3NameLable;

    public Transform mFxRightBoxRootTrans;
    private GameObject mFxObj;

    private int Box1Count;
    private int Box2Count;
    private int Box3Count;
    /// <summary>
    /// Gate for open requests. It turns false when a request is sent. It turns true again when
    /// OnOk's failure branch runs, when the StateChanged callback runs or when the panel closes.
    /// </summary>
    private bool isOk = true;

    public static MagicBoxPopUIPanel Instance { get; private set; }

    /// <summary>
    /// Binds children by fixed ObjectList positions: 0-2 are count labels, 3-5 are box icons that
    /// open item tips, 6-8 are name labels, 9 is the effect root, 10-12 are open buttons, and 13
    /// and 14 both close the panel. Reordering the UIReference list breaks these bindings.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPopPanelType.MagicBoxPopUIPanel;
        UIReference refer = GetComponent<UIReference>();

        if (refer != null)
        {
            Box1CountLable = refer.ObjectList[0].GetComponent<UILabel>();
            Box2CountLable = refer.ObjectList[1].GetComponent<UILabel>();
            Box3CountLable = refer.ObjectList[2].GetComponent<UILabel>();

            refer.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = Box1Click;
            refer.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = Box2Click;
            refer.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = Box3Click;

            Box1NameLable = refer.ObjectList[6].GetComponent<UILabel>();
            Box2NameLable = refer.ObjectList[7].GetComponent<UILabel>();
            Box3NameLable = refer.ObjectList[8].GetComponent<UILabel>();

            mFxRightBoxRootTrans = refer.ObjectList[9].transform;

            if (mFxRightBoxRootTrans != null)
            {
                // The effect is spawned only when the root exists, and it is kept for the panel's
                // lifetime. It is reset to the root's origin, unit scale and zero rotation so it
                // sits on that anchor.
                mFxObj = ResManager.GetGameObj("ShowBoxEffect", null);

                if (mFxObj != null)
                {
                    mFxObj.transform.parent = mFxRightBoxRootTrans;
                    mFxObj.transform.localPosition = Vector3.zero;
                    mFxObj.transform.localScale = Vector3.one;
                    mFxObj.transform.localEulerAngles = Vector3.zero;
                }
            }

            refer.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = Box1OpenClick;
            refer.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = Box2OpenClick;
            refer.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = Box3OpenClick;
            refer.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj)
            {
                CloseUI();
            };

            refer.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj)
            {
                CloseUI();
            };
        }
    }
    
    public override void Start()
    {
        base.Start();
        transform.localPosition = Vector3.forward * -100;
    }
    
    public override void Open()
    {
        base.Open();
        Refresh();
        RefreshFx();
    }

    public void RefreshFx()
    {
        if (mFxObj != null)
        {
            mFxObj.SetActive(true);
            UICenter.ResetShader(mFxObj);
        }
    }
    
    public override void Close()
    {
        base.Close();
        // Re-arms the open buttons when the panel closes with a request still pending, so the
        // buttons still respond when the panel is reopened.
        isOk = true;
    }

    void CloseUI()
    {
        // Opening the None pop type is how the panel closes itself, and both close buttons route
        // here.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void Refresh()
    {
        // An id with no entry in MyWidgetDic counts as 0, so the open handlers below refuse a box
        // the player has none of. A present entry's Num is cast to int.
        if (ShopUIPanel.instance.MyWidgetDic.ContainsKey(8001))
        {
            Box1Count = (int)ShopUIPanel.instance.MyWidgetDic[8001].Num;
        }
        else
        {
            Box1Count = 0;
        }

        if (ShopUIPanel.instance.MyWidgetDic.ContainsKey(8002))
        {
            Box2Count = (int)ShopUIPanel.instance.MyWidgetDic[8002].Num;
        }
        else
        {
            Box2Count = 0;
        }

        if (ShopUIPanel.instance.MyWidgetDic.ContainsKey(8003))
        {
            Box3Count = (int)ShopUIPanel.instance.MyWidgetDic[8003].Num;
        }
        else
        {
            Box3Count = 0;
        }

        // Each count label is language entry 1725 followed by the number, so a count of 3 renders
        // as that text plus "3". Names come from each id's ShopConfig entry.
        Box1CountLable.text = LanguageManager.GetLanguage(1725) + Box1Count;
        Box2CountLable.text = LanguageManager.GetLanguage(1725) + Box2Count;
        Box3CountLable.text = LanguageManager.GetLanguage(1725) + Box3Count;
        Box1NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(8001).Name);
        Box2NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(8002).Name);
        Box3NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(8003).Name);
    }

    public void Box1OpenClick(GameObject go)
    {
        if (isOk)
        {
            if (Box1Count > 0)
            {
                NetworkUpdater.instance.RetOpenBox(OnOk, 8001);
                // isOk is cleared right after sending, so repeated taps before the reply are
                // dropped. The effect stays hidden until OnOk's failure branch or the next Open
                // shows it again.
                isOk = false;
                
                if(mFxObj != null)
                {
                    mFxObj.SetActive(false);
                }
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1745), PopMessageUIItem.PopType.Success);
            }
        }
    }

    public void Box2OpenClick(GameObject go)
    {
        if (isOk)
        {
            if (Box2Count > 0)
            {
                NetworkUpdater.instance.RetOpenBox(OnOk, 8002);
                isOk = false;

                if (mFxObj != null)
                {
                    mFxObj.SetActive(false);
                }
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1745), PopMessageUIItem.PopType.Success);
            }
        }
    }

    public void Box3OpenClick(GameObject go)
    {
        if (isOk)
        {
            if (Box3Count > 0)
            {
                NetworkUpdater.instance.RetOpenBox(OnOk, 8003);
                isOk = false;

                if (mFxObj != null)
                {
                    mFxObj.SetActive(false);
                }
            }
            else
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(4982), PopMessageUIItem.PopType.Success);
            }
        }
    }

    void OnOk(RetOpenBox box, RetErrorMsg msg)
    {
        // Success needs no error message and a non-null reply. Only the first returned object is
        // shown in RewardPop, even when several come back.
        if (msg == null && box != null)
        {
            if (box.Objs != null && box.Objs.Count > 0)
            {
                RewardPop.Show(box.Objs[0].Id, box.Objs[0].Num);
            }

            Box1Count = 0;
            Box2Count = 0;

            // isOk stays false until the shop state has been updated, so Refresh reads post-open
            // counts from MyWidgetDic.
            ShopUIPanel.instance.StateChanged(null, delegate()
            {
                isOk = true;
                Refresh();
                ShopUIPanel.instance.ShellPageUI.CheckRed();
            });
        }
        else
        {
            // On failure, the buttons are re-armed and the effect that was hidden at tap time is
            // shown again.
            isOk = true;
            RefreshFx();
        }
    }

    public void Box1Click(GameObject go)
    {
        EquipInfoTips.instance.Show(8001);
    }

    public void Box2Click(GameObject go)
    {
        EquipInfoTips.instance.Show(8002);
    }

    public void Box3Click(GameObject go)
    {
        EquipInfoTips.instance.Show(8003);
    }
}
