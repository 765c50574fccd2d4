/*
 * A result row for the local player that, on top of the base fill, shows the OutLabel object only
 * when there is no rank data.
 */
using UnityEngine;

public class SelfResultUIItem : BaseRankUIItem
{
    GameObject NORankObj;
    public SelfResultUIItem(Transform parentTrans)
        : base(parentTrans)
    {
        NORankObj = parentTrans.Find("OutLabel").gameObject;
    }

    public override void SetRankData(PlayerResultData data)
    {
        base.SetRankData(data);
        NORankObj.SetActive(data == null ? true : false);
    }
}
