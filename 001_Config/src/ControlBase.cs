using System;
using System.Collections;
using UnityEngine;
using usercmd;

// The client side of one ball of the room: it takes the server's ball record when enabled,
// follows the server's moves between updates, and carries the player's decorations (name, friend
// mark, place, microphone, effect, tail and armour). The decoration prefabs without a Create
// method load by the name of their class without "Scale".
public class ControlBase : MonoBehaviour
{
    // The server's ball step: NetVelocity is the move over one step.
    private const float ServerStep = 0.1f;

    public uint ID;
    public ulong PlayerID;
    public string PlayerName = string.Empty;
    public MsgBall BallInfo;
    public ControlType curControlType;

    public DrawCircle SelfDC;
    public GameObject SelfGO;
    public Transform SelfTF;

    public Vector3 NetVelocity;
    private Vector3 netPos;
    private float netTime;

    public TargetNameScale TName;
    public TargetFriendsScale TFriend;
    public TargetLocalScale TLocal;
    public TargetMicScale TMic;
    public TargetEffectScale TEffect;
    public TargetTWScale TTW;
    public TargetEquipments TEquipments;
    public bool IsSuperMan;

    protected virtual void Awake()
    {
        SelfGO = gameObject;
        SelfTF = transform;
        if (SelfDC == null)
        {
            SelfDC = GetComponent<DrawCircle>();
        }
        SelfDC.target = this;
    }

    protected virtual void Start()
    {
    }

    // Takes the ball record set before the object was switched on.
    protected virtual void OnEnable()
    {
        if (BallInfo == null)
        {
            return;
        }
        ID = BallInfo.id;
        SelfDC.ID = ID;
        netPos = GameData.ToVec3(BallInfo.x, BallInfo.y);
        NetVelocity = Vector3.zero;
        netTime = 0f;
        Vector3 pos = SelfTF.localPosition;
        SelfTF.localPosition = new Vector3(netPos.x, netPos.y, pos.z);
        PlayerBase player;
        SetPlayer(BallInfo.own, PlayerManager.instance.PlayerDic.TryGetValue(BallInfo.own, out player) ? player.Name : string.Empty);
        SelfDC.Set(BallInfo.score / 100f, BallInfo.color / 255f);
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void SetPlayer(ulong playerid, string pname)
    {
        PlayerID = playerid;
        PlayerName = pname ?? string.Empty;
    }

    private PlayerBase Player
    {
        get
        {
            PlayerBase player;
            return PlayerManager.instance.PlayerDic.TryGetValue(PlayerID, out player) ? player : null;
        }
    }

    public void SetNetMovePos(Vector3 pos)
    {
        netPos = pos;
        netTime = 0f;
    }

    public void SetNetSpeed(Vector3 velocity)
    {
        NetVelocity = velocity;
    }

    // Seconds already gone since the server sent the move.
    public void SetNetOffsetPos(float offset)
    {
        netTime = offset;
    }

    // Moves toward where the server's move puts the ball by now.
    public void NetMoveing()
    {
        netTime += Time.deltaTime;
        Vector3 target = netPos + NetVelocity * Mathf.Min(netTime / ServerStep, 1f);
        Vector3 pos = SelfTF.localPosition;
        Vector3 next = Vector3.Lerp(pos, target, Mathf.Clamp01(12f * Time.deltaTime));
        SelfTF.localPosition = new Vector3(next.x, next.y, pos.z);
    }

    private T LoadTarget<T>(string name) where T : Component
    {
        GameObject go = ResManager.GetGameObj(name);
        if (go == null)
        {
            return null;
        }
        go.transform.parent = SelfTF;
        go.transform.localScale = Vector3.zero;
        return go.AddComponent<T>();
    }

    public void ShowName()
    {
        PlayerBase player = Player;
        if (player == null)
        {
            return;
        }
        if (TName == null)
        {
            TName = TargetNameScale.Create(SelfTF);
        }
        TName.gameObject.SetActive(true);
        player.AddLable(TName);
    }

    // The hand mark over balls of team mates and mutual friends.
    public void ShowHand()
    {
        bool show = PlayerID != PlayerManager.instance.SelfPlayerID
            && (PlayerManager.instance.TeamMemberList.Contains(PlayerID) || UINetData.Instance.CheckRelation(PlayerID) == (uint)FollowType.MeAndYou);
        if (show && TFriend == null)
        {
            TFriend = LoadTarget<TargetFriendsScale>("TargetFriends");
            if (TFriend != null)
            {
                TFriend.Parent = SelfTF;
            }
        }
        if (TFriend != null)
        {
            TFriend.gameObject.SetActive(show);
        }
    }

    public void ShowLocal()
    {
        PlayerBase player = Player;
        if (player == null || (player.Contry == 0 && player.City == 0))
        {
            return;
        }
        if (TLocal == null)
        {
            TLocal = LoadTarget<TargetLocalScale>("TargetLocal");
        }
        if (TLocal != null)
        {
            TLocal.Parent = SelfTF;
            TLocal.gameObject.SetActive(true);
            TLocal.set(player.Contry, player.City, SelfDC);
        }
    }

    public void ShowMic(bool show)
    {
        if (show && TMic == null)
        {
            TMic = LoadTarget<TargetMicScale>("TargetMic");
            if (TMic != null)
            {
                TMic.Parent = SelfTF;
            }
        }
        if (TMic != null)
        {
            TMic.gameObject.SetActive(show);
        }
    }

    public void ShowEffect()
    {
        PlayerBase player = Player;
        int id = player == null ? 0 : player.BallEffectID;
        if (id > 0 && TEffect == null)
        {
            TEffect = TargetEffectScale.Create(SelfTF, SelfDC);
        }
        if (TEffect != null)
        {
            TEffect.gameObject.SetActive(id > 0);
            if (id > 0)
            {
                TEffect.SetEffect(id);
            }
        }
    }

    // The tail.
    public void ShowTW()
    {
        PlayerBase player = Player;
        int id = player == null ? 0 : player.BallTouWeiID;
        if (id > 0 && TTW == null)
        {
            TTW = TargetTWScale.Create(this);
        }
        if (TTW != null)
        {
            TTW.gameObject.SetActive(id > 0);
            if (id > 0)
            {
                TTW.SetEffect(id);
            }
        }
    }

    // The armour (ShengYi); in team rooms only when the setting allows it.
    public void ShowEquip()
    {
        PlayerBase player = Player;
        int id = player == null ? 0 : player.BallShengYiID;
        if (PlayerManager.instance.curRoomType == RoomType.Team && !LocalDataManager.ShengYIOnTeam)
        {
            id = 0;
        }
        if (id > 0 && TEquipments == null)
        {
            TEquipments = TargetEquipments.Create(SelfTF, this);
        }
        if (TEquipments != null)
        {
            TEquipments.gameObject.SetActive(id > 0);
            if (id > 0)
            {
                TEquipments.Set(id);
            }
        }
    }

    // The protected state after a relife, while the player's super time lasts.
    public void ShowSuperMan()
    {
        PlayerBase player = Player;
        IsSuperMan = player != null && player.SuperState != 0 && player.SuperEndTime > Time.time;
        SelfDC.SetRender(!IsSuperMan || Mathf.Repeat(Time.time, 0.5f) < 0.25f);
    }

    // The local player's ball split: the player's split effect plays once on the ball.
    public void OnBreak()
    {
        PlayerBase player = Player;
        if (player == null || player.BallFenLieID <= 0)
        {
            return;
        }
        GameObject fx = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(player.BallFenLieID).IconP);
        if (fx != null)
        {
            fx.transform.parent = SelfTF;
            fx.transform.localPosition = Vector3.zero;
            fx.transform.localScale = Vector3.one;
            Destroy(fx, 1f);
        }
    }

    // The local player's ball fed; the lost mass arrives with the next scene update.
    public void OnFeed()
    {
    }

    // An eaten ball flies into the eater and shrinks, then done runs.
    public void StartDeathMove(Transform target, Action done)
    {
        StartCoroutine(DeathMove(target, done));
    }

    private IEnumerator DeathMove(Transform target, Action done)
    {
        const float Duration = 0.3f;
        Vector3 from = SelfTF.position;
        Vector3 scale = SelfTF.localScale;
        for (float t = 0f; t < Duration; t += Time.deltaTime)
        {
            SelfTF.position = Vector3.Lerp(from, target.position, t / Duration);
            SelfTF.localScale = Vector3.Lerp(scale, Vector3.zero, t / Duration);
            yield return null;
        }
        done();
    }

    // Detaches the decorations when the ball is switched off for reuse.
    public void toDisable()
    {
        PlayerBase player = Player;
        if (TName != null)
        {
            if (player != null)
            {
                player.RemoveLabel(TName);
            }
            TName.gameObject.SetActive(false);
        }
        ShowMic(false);
        IsSuperMan = false;
    }
}
