/*
 * Shows one reward prop on a step. SetInfo chooses a model by prop id and loads it, and a click
 * opens the ladder tips for that id.
 */
using UnityEngine;

public class AccumulationPropItem : MonoBehaviour
{
    private Transform PropTrans;
    private UIReference r;
    private GameObject PropModel;

    public int propid { get; private set; }
    void Awake()
    {
        if(r == null)
        {
            r = GetComponent<UIReference>();
            PropTrans = r.ObjectList[0].transform;
            NGUITools.AddMissingComponent<MyUIButtonListener>(PropTrans.gameObject).onClick = PropClick;
        }
    }

    /// <summary>
    /// Calling this always makes the item visible again after EatProp has hidden it.
    /// </summary>
    public void SetInfo(int id)
    {
        ShowHide(true);
        propid = id;
        string model = string.Empty;
        switch(id)
        {
            // The ids -1 and -2 map to fixed models. Any other id takes its model name from the
            // shop config's icon.
            case -1:
                model = "ItemWenHao"; break;
            case -2:
                model = "ItemStar"; break;
            default:
                Config.ConfigObj.ShopConfig info = Config.ConfigObj.ShopConfig.getEquip(id);
                model = "Item" + info.Icon; break;
        }
        // The model is loaded only on the first call. Later calls change propid and the object
        // name, but keep the first model.
        if(PropModel == null)
        {
            PropModel = AccUtils.LoadModel(model, PropTrans);
        }
        name = id.ToString();
    }

    public void ShowHide(bool isshow)
    {
        gameObject.SetActive(isshow);
    }

    public void PropClick(GameObject go)
    {
        // A propid of 0 means SetInfo has not run, so the click is ignored.
        if (propid == 0) return;
        EquipInfoTips.instance.ShowLadder(propid);
    }
}
