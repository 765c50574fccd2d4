/*
 * Wires the old game-name panel's buttons in Awake. Four objects from the UIReference list call
 * the base panel's start, invite, ranking and create-room actions, and objects 22 to 27 become
 * clickable characters. Each character's Animation holds clips named after the object plus "0" and
 * "1". Clip 1 sits on a higher layer, so a click can replay it over clip 0 along with a "Role_"
 * sound.
 */
using System;
using UnityEngine;

public class GameNameOldUIPanel : BaseGameNameUIPanel
{
    #region 基础

    public GameNameOldUIPanel() { }

    public override void Awake()
    {
        // Any exception during wiring is only logged, and the bindings after the failing step are
        // left unset.
        try
        {
            base.Awake();
            instance = this;
            curPanel = UIPanelType.GameName;
            if (r != null && r.ObjectList.Count > 1)
            {
                r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { StartGame(); };
                r.ObjectList[30].AddComponent<MyUIButtonListener>().onClick = (go) => { Invide(); };
                r.ObjectList[31].AddComponent<MyUIButtonListener>().onClick = (go) => { FlashPanel(); };
                r.ObjectList[32].AddComponent<MyUIButtonListener>().onClick = (go) => { CreateRoomClick(); };
                for (int i = 22; i < 28; i++)
                {
                    r.ObjectList[i].AddComponent<MyUIButtonListener>().onClick = AnimationClick;
                    Animation ator = r.ObjectList[i].GetComponent<Animation>();
                    if (ator != null)
                    {
                        ator[r.ObjectList[i].name + "0"].layer = 0;
                        ator[r.ObjectList[i].name + "1"].layer = 1;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@GameNameUIPanel Awake" + e.Message);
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

    public void AnimationClick(GameObject go)
    {
        if (go != null)
        {
            Animation ator = go.GetComponent<Animation>();
            if (ator != null)
            {
                // Stopping first makes Play restart the clip from its beginning even when it is
                // already running.
                ator.Stop(go.name + "1");
                ator.Play(go.name + "1");
                SoundManager.instance.PlayEvent("Role_" + go.name, true, 1);
            }
        }
    }
    #endregion
}
