/*
 * Drives a bot ball that looks like a player. It draws the player shape and follows server
 * movement each frame, but has no direction arrow. On enable it queues the same decorations as a
 * player ball, each checking the captured ID and active state before it runs.
 */
using UnityEngine;

public class ControlPlayerNpc : ControlBase
{
    protected override void Awake()
    {
        base.Awake();

        SelfDC.curDrawType = DrawCircle.DrawType.Player;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // If ID has changed by the time a queued action runs, that action does nothing, so a
        // reused object never shows the previous ball's decorations.
        uint id = ID;

        if (PlayerManager.instance.PlayerDic.ContainsKey(PlayerID) && PlayerManager.instance.PlayerDic[PlayerID].IconID != 70)
        {
            Loom.QueueOnOneAction(() =>
            {
                if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
                {
                    ShowName();                    
                }
            });
            Loom.QueueOnOneAction(() =>
            {
                if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
                {
                    ShowHand();                    
                }
            });
            Loom.QueueOnOneAction(() =>
            {
                if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
                {
                    ShowLocal();
                }
            });
        }

        Loom.QueueOnOneAction(() =>
        {
            if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
            {
                ShowEffect();
            }
        });

        Loom.QueueOnOneAction(() =>
        {
            if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
            {
                ShowTW();
            }
        });

        Loom.QueueOnOneAction(() =>
        {
            if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
            {
                ShowEquip();
            }
        });
        ShowSuperMan();
        Loom.QueueOnOneAction(() =>
        {
            if (id == ID && SelfGO != null && SelfGO.activeInHierarchy)
            {
                // Here the microphone indicator is deferred and guarded too, whereas the player
                // ball applies it immediately.
                ShowMic(MicPhoneCenter.instance.TalkingPlayerID == PlayerID);
            }
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        toDisable();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected void Update()
    {
        NetMoveing();
    }

    public override void SetPlayer(ulong playerid, string pname)
    {
        if (playerid > 0)
        {
            base.SetPlayer(playerid, pname);

            // playerid must be a key in PlayerDic; IconID sets the material and BallKeySkinID the
            // key skin.
            SelfDC.SetIconID(PlayerManager.instance.PlayerDic[playerid].IconID, 0, PlayerManager.instance.PlayerDic[playerid].BallKeySkinID);
        }
    }
}
