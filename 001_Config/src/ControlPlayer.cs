/*
 * Drives a player ball on the client. Its DrawCircle draws the player shape, and each frame Update
 * follows server movement through NetMoveing, then turns a direction arrow toward NetVelocity. On
 * enable, each decoration is queued as its own action, guarded by the ball's ID captured at that
 * moment. The microphone and ShowSuperMan states are applied at once. SetPlayer takes the icon and
 * key skin from PlayerManager's record for the player.
 */
using UnityEngine;

public class ControlPlayer : ControlBase
{
    /// <summary>
    /// Prefab template shared by every player ball. It is loaded on the first ShowArrow call and
    /// then cloned, so it is never reloaded.
    /// </summary>
    private static GameObject BallArrowGO = null;

    private Transform BallArrow;

    protected override void Awake()
    {
        base.Awake();

        SelfDC.curDrawType = DrawCircle.DrawType.Player;
    }

    protected override void OnEnable()
    {
        base.OnEnable();        

        // Each queued action compares this captured ID with the current one and does nothing if
        // the object has since been given to another ball or deactivated.
        uint id = ID;
        if(PlayerManager.instance.PlayerDic.ContainsKey(PlayerID) && PlayerManager.instance.PlayerDic[PlayerID].IconID != 70)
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

        ShowMic(MicPhoneCenter.instance.TalkingPlayerID == PlayerID);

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
                ShowArrow();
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

        ArrowUpdate();
    }

    protected void ShowArrow()
    {
        if (BallArrow == null)
        {
            if (BallArrowGO == null)
            {
                BallArrowGO = ResManager.GetResouse<GameObject>("BallArrow");
                UICenter.ResetShader(BallArrowGO);
                // The template is kept inactive so it never appears by itself; clones start
                // inactive too and are switched on below.
                BallArrowGO.SetActive(false);
            }

            BallArrow = (Instantiate(BallArrowGO) as GameObject).transform;
            BallArrow.parent = SelfTF;
            BallArrow.localPosition = Vector3.zero;
            BallArrow.localRotation = Quaternion.identity;
            BallArrow.localScale = Vector3.one;
            BallArrow.gameObject.SetActive(true);
        }
    }

    protected void ArrowUpdate()
    {
        if (BallArrow != null && NetVelocity.sqrMagnitude > 0.001f)
        {
            if (!BallArrow.gameObject.activeInHierarchy)
            {
                BallArrow.gameObject.SetActive(true);
            }
            // The arrow art points along local +x. Each frame it turns 12·deltaTime of the
            // remaining angle toward the velocity, e.g. 0.2 at 60 fps; below about 0.03 speed it
            // keeps its last heading.
            BallArrow.localRotation = Quaternion.Lerp(BallArrow.localRotation, Quaternion.FromToRotation(Vector3.right, NetVelocity), 12f * Time.deltaTime);
        }
    }

    public override void SetPlayer(ulong playerid, string pname)
    {
        // A zero id is ignored; any other id must be a key in PlayerDic, whose IconID and
        // BallKeySkinID become the ball's material and key skin.
        if(playerid > 0)
        {
            base.SetPlayer(playerid, pname);

            SelfDC.SetIconID(PlayerManager.instance.PlayerDic[playerid].IconID, 0, PlayerManager.instance.PlayerDic[playerid].BallKeySkinID);
        }
    }
}
