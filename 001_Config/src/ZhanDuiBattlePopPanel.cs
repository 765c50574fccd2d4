/*
 * A battle pop panel that registers as ZhanDuiBattlePanel and, in Awake, binds its title,
 * countdown and score labels, a ZhanDuiLevelItem, one ZhanDuiBattleItem seat and three buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class ZhanDuiBattlePopPanel : BaseUIPopPanel
{
    UILabel Title;
    UILabel CountDownTime;
    UILabel ScoreLable;
    ZhanDuiLevelItem Level;

    UISprite StartSprite;
    UISprite InvideSprite;

    List<ZhanDuiBattleItem> BattlerList = new List<ZhanDuiBattleItem>();

    public override void Awake()
    {
        base.Awake();
        // Fixes the panel type used for this panel's pop-panel bookkeeping.
        curPanel = UIPopPanelType.ZhanDuiBattlePanel;
        UIReference re = GetComponent<UIReference>();
        if (re != null)
        {
            Title = re.ObjectList[0].GetComponent<UILabel>();
            CountDownTime = re.ObjectList[1].GetComponent<UILabel>();
            re.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) => { Tips(); };
            ScoreLable = re.ObjectList[3].GetComponent<UILabel>();
            Level = re.ObjectList[4].AddComponent<ZhanDuiLevelItem>();
            // Only the one seat at ObjectList[5] goes into BattlerList.
            BattlerList.Add(re.ObjectList[5].AddComponent<ZhanDuiBattleItem>());
            StartSprite = re.ObjectList[6].GetComponent<UISprite>();
            // Uses GetComponent, so the prefab must already have a MyUIButtonListener on slots 6
            // and 7.
            re.ObjectList[6].GetComponent<MyUIButtonListener>().onClick = (go) => { Start(); };
            InvideSprite = re.ObjectList[7].GetComponent<UISprite>();
            re.ObjectList[7].GetComponent<MyUIButtonListener>().onClick = (go) => { Invide(); };
        }
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }

    void Tips()
    {
    }

    void Start()
    {
    }

    void Invide()
    {
    }


}
