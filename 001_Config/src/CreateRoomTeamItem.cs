/*
 * One slot in the team list of the create-room popup. SetInfo shows it as empty, selected or
 * unselected by comparing its team with CreateRoomPopUI's current selection, and flags the local
 * player's team. A click writes this slot's team id back into that selection and asks the popup to
 * RefreshTeam.
 */
using System;
using System.Linq;
using UnityEngine;

public class CreateRoomTeamItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel Count;
    GameObject SelectBack;
    GameObject NormalBack;
    GameObject EmptyBack;

    GameObject SelfGO;

    usercmd.RetRoomTeamList.TeamData curTeamData;
    uint curTid;

    /// <summary>
    /// ObjectList order: 0 name, 1 count, 2 selected background, 3 normal background, 4 empty
    /// background, 5 own-team marker; the marker clicks like the normal background.
    /// </summary>
    public void Awake()
    {
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            Name = reference.ObjectList[0].GetComponent<UILabel>();
            Count = reference.ObjectList[1].GetComponent<UILabel>();
            SelectBack = reference.ObjectList[2];
            NormalBack = reference.ObjectList[3];
            NormalBack.AddComponent<MyUIButtonListener>().onClick = NormalBackClick;
            EmptyBack = reference.ObjectList[4];
            EmptyBack.AddComponent<MyUIButtonListener>().onClick = EmptyBackClick;
            SelfGO = reference.ObjectList[5];
            SelfGO.AddComponent<MyUIButtonListener>().onClick = NormalBackClick;
        }
    }

    public void SetInfo(usercmd.RetRoomTeamList.TeamData tdata,uint tid)
    {
        // The raw data is stored before the empty-team check, so a team with no members still has
        // curTeamData and its empty background stays clickable; only null data blocks clicks.
        curTid = tid;
        curTeamData = tdata;
        if (tdata != null && tdata.Mems.Count == 0)
        {
            tdata = null;
        }

        EmptyBack.gameObject.SetActive(tdata == null);
        SelectBack.gameObject.SetActive(false);
        NormalBack.gameObject.SetActive(false);
        Name.gameObject.SetActive(tdata != null);
        Count.gameObject.SetActive(tdata != null);
        SelfGO.SetActive(false);
        if (tdata == null)
        {
            return;
        }
        // Exactly one of the selected and normal backgrounds ends up active for a non-empty team.
        SelectBack.gameObject.SetActive(tdata.TId == CreateRoomPopUI.instance.curSelectTeamID);
        NormalBack.gameObject.SetActive(tdata.TId != CreateRoomPopUI.instance.curSelectTeamID);
        // An unnamed team shows a localized prefix plus its id, so TId 3 reads as that prefix
        // followed by "3".
        Name.text = string.IsNullOrEmpty(tdata.Name)
            ? LanguageManager.GetLanguage(4034) + tdata.TId
            : tdata.Name;
        // Members are counted against the room's per-team capacity from the popup's current room
        // data.
        Count.text = string.Format("({0}/{1})", tdata.Mems.Count, CreateRoomPopUI.curRoomData.MemNum);

        // The marker appears only if the local player's id is among this team's members.
        foreach (var mem in tdata.Mems)
        {
            if (mem.UId == LocalDataManager.ID)
            {
                SelfGO.SetActive(true);
                break;
            }
        }

    }

    public void NormalBackClick(GameObject go)
    {
        if (curTeamData == null)
        {
            return;
        }
        CreateRoomPopUI.instance.curSelectTeamID = (int)curTeamData.TId;
        CreateRoomPopUI.instance.RefreshTeam();
    }

    public void EmptyBackClick(GameObject go)
    {
        if (curTeamData == null)
        {
            return;
        }
        // Empty slots select by the tid passed to SetInfo, since the team data may carry no useful
        // TId.
        CreateRoomPopUI.instance.curSelectTeamID = (int)curTid;
        CreateRoomPopUI.instance.RefreshTeam();
    }
}
