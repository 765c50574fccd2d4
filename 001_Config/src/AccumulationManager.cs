/*
 * Owns the ladder scene as a lazily created singleton. Show loads the scene root, stores the
 * player's floor and ladder info, then builds the steps and centres the drag camera on that
 * floor's height. RefreshStepInfo regroups server entries by floor into a static dictionary and
 * pushes the self info into items that already exist. After a match, PlayAni records the new
 * floor. The coroutines move the player's model and icon from step to step and set isPlaying,
 * which blocks UseProtect while an animation runs. Dispose destroys the scene and clears the
 * shared static state.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class AccumulationManager : MonoBehaviour
{
    private static AccumulationManager instance;
    /// <summary>
    /// Reading Instance creates the scene on first use, so a call to it is never a null check.
    /// </summary>
    public static AccumulationManager Instance
    {
        get
        {
            Init();
            return instance;
        }
    }

    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = AccUtils.LoadScene("AccumulationRoot");
            instance = go.AddComponent<AccumulationManager>();
        }
    }

    public Camera DraggableCamera { get; private set; }    //放大拖动相机
    public GameObject RoleCamera { get; private set; }
    public Transform Target { get; private set; }
    public int selfStep { get; private set; }
    /// <summary>
    /// curSeason and baseFloor are static and are set only by the Show overload that takes ladder
    /// info, so Show(drag) reuses the season from the last such call.
    /// </summary>
    public static int curSeason { get; private set; }
    public static int baseFloor { get; private set; }
    public usercmd.RLadderInfo selfStepInfo { get; private set; }
    public bool isPlaying { get; private set; }
    public static Dictionary<uint, List<usercmd.RLadderInfo>> LadderInfoDic { get; private set; }
    private GameObject SceneObj;

    private GameObject TopCloud;

    void Awake()
    {
        // SelfGo is set here so that Hide can tell the component has already woken.
        SelfGo = gameObject;
        width = Screen.width * 0.12f;
        height = Screen.height * 0.12f;
        gap = Screen.height * 0.01f;
        LadderInfoDic = new Dictionary<uint, List<usercmd.RLadderInfo>>();
        NGUITools.AddMissingComponent<AccumulationCreator>(gameObject);
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            DraggableCamera = reference.Get<Camera>(0);
            Target = reference.Get<Transform>(1);
            SceneObj = reference.ObjectList[4];
            RoleCamera = reference.ObjectList[5];
            // Both queued loads check again that the manager still exists and that the GameName
            // panel is current, so a screen closed before the action runs does not spawn these
            // objects.
            Loom.QueueOnOneAction(()=> {
                if (instance == null)
                {
                    return;
                }
                if (UICenter.instance.CurUIPanel != UIPanelType.GameName)
                {
                    return;
                }
                AccUtils.LoadScene("FollowRoot",DraggableCamera.transform);
            }, false);
            Loom.QueueOnOneAction(() => {
                if (instance == null)
                {
                    return;
                }
                if (UICenter.instance.CurUIPanel != UIPanelType.GameName)
                {
                    return;
                }
                TopCloud = AccUtils.LoadScene("TopCloud",SceneObj.transform);
            }, false);
           
        }
        
    }
    float width;
    float height;
    float gap;
    void Update()
    {        
        AccumulationCreator.Instance.RefreshStepShowHide(Target);
        // Keeps the background within 350 units of the target by jumping it one 700-unit tile. For
        // example, with the target at y 1000 and the scene at 600, the gap of 400 moves the scene
        // to 1300, and the new gap of -300 is back in range.
        if (Mathf.Abs(Target.transform.localPosition.y - SceneObj.transform.localPosition.y) > 350)
        {
            if (Target.transform.localPosition.y - SceneObj.transform.localPosition.y > 0)
                SceneObj.transform.localPosition += new Vector3(0, 700f, 0);
            else
                SceneObj.transform.localPosition -= new Vector3(0, 700f, 0);
        }

        if(TopCloud != null)
        {
            // The top cloud follows the creator's current maximum height every frame.
            TopCloud.transform.localPosition = new Vector3(0,AccumulationCreator.Instance.maxHight,0);
        }
    }

    /// <summary>
    /// This overload is reached only from Show(drag) with step 0, so InitItems returns at once and
    /// no steps are built.
    /// </summary>
    private static void Show(GameObject drag,int step,bool needAni)
    {
        Init();
        instance.selfStep = step;
        instance.needCameraAni = needAni;
        if (AccumulationDragCamera.Instance == null)
        {
            drag.AddComponent<AccumulationDragCamera>();
        }
        else
        {
            AccumulationDragCamera.Instance.Init();
        }
        instance.InitItems();
    }

    public static void Show(GameObject drag,usercmd.RLadderInfo Info,bool needAni)
    {
        // The season and base floor are read from the player details before Init, so they are in
        // place for InitItems.
        curSeason = (int)UINetData.Instance.SelfPlayerDetailInfo.SeasonId;
        baseFloor = (int)UINetData.Instance.SelfPlayerDetailInfo.BFloor;
        Init();
        // selfStepInfo holds the result of ValueClone. SetEndRoomData and UseProtect change this
        // field and never touch Info.
        instance.selfStepInfo = AccUtils.ValueClone(Info);
        instance.selfStep = (int)Info.Floor;
        instance.needCameraAni = needAni;
        if (AccumulationDragCamera.Instance == null)
        {
            drag.AddComponent<AccumulationDragCamera>();
        }
        else
        {
            AccumulationDragCamera.Instance.Init();
        }
        instance.InitItems();
    }

    public static void Hide()
    {
        if(instance != null && instance.SelfGo != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// If a manager already exists it is shown again and the camera springs to the stored floor.
    /// Otherwise the fallback uses step 0, which leaves the ladder empty until a Show call with
    /// real info.
    /// </summary>
    public static void Show(GameObject drag)
    {
        if(instance != null)
        {
            instance.gameObject.SetActive(true);
            AccumulationDragCamera.Instance.SpringCenterOn(new Vector3(0,Config.ConfigObj.LadderConfig.GetHight(curSeason, instance.selfStep),0));
        }
        else
        {
            Show(drag,0,false);
        }
    }

    /// <summary>
    /// Clearing LadderInfoDic and resetting the panel's play flag matters because both outlive the
    /// destroyed GameObject.
    /// </summary>
    public static void Dispose()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        if (LadderInfoDic != null)
            LadderInfoDic.Clear();
        if(GameNameUIPanel.instance != null)
        {
            GameNameUIPanel.instance.SetAccmulationPlay(false);
        }
    }

    /// <summary>
    /// Uses the instance field directly, not Instance, so the scene must already be shown or this
    /// throws.
    /// </summary>
    public static void PlayAni(GameObject drag, usercmd.MsgEndRoom room)
    {
        instance.SetEndRoomData(room);
    }

    /// <summary>
    /// Builds a new dictionary on each call, with one list per floor. For example, entries on
    /// floors 5, 5 and 6 give key 5 with two entries and key 6 with one.
    /// </summary>
    public static void RefreshStepInfo(GameObject drag,List<usercmd.RLadderInfo> list)
    {
        int selfstep = 1;
        LadderInfoDic = new Dictionary<uint, List<usercmd.RLadderInfo>>();
        foreach (var v in list)
        {
            if (!LadderInfoDic.ContainsKey(v.Floor))
            {
                LadderInfoDic.Add(v.Floor, new List<usercmd.RLadderInfo>());
            }
            LadderInfoDic[v.Floor].Add(v);
            if (v.Id == LocalDataManager.ID)
            {
                selfstep = (int)v.Floor;
            }
        }
        // Only floors that already have a built item are updated, and each such item gets the
        // stored selfStepInfo, not the floor's own list.
        if (instance != null)
        {
            foreach (var v in LadderInfoDic)
            {
                if (AccumulationCreator.Instance.AccumulationItemDic.ContainsKey((int)v.Key))
                {
                    AccumulationBaseItem AccItem = AccumulationCreator.Instance.AccumulationItemDic[(int)v.Key];
                    AccItem.SetSelfInfo(instance.selfStepInfo);
                }
            }
        }
    }

    private void InitItems()
    {
        // Floors below 1 mean there is no ladder position yet. Steps are built only when none
        // exist, but the camera is always recentred on the floor's height.
        if (selfStep < 1) return;
        if (AccumulationCreator.Instance.AccumulationItems.Count <= 0)
            AccumulationCreator.Instance.InitStep(selfStep);
        AccumulationDragCamera.Instance.CenterOn(new Vector3(0,Config.ConfigObj.LadderConfig.GetHight(curSeason, selfStep), 0));
    }

    public void UseProtect()
    {
        // Requests are ignored while an animation is playing. With FState bit 2 set, the player
        // gets message 4439 and the popup is not shown.
        if (!isPlaying)
        {
            if((selfStepInfo.FState & 2u) != 0u)
            {
                PopMessageUIItem.Show(4439);
                return;
            }
            // The popup's callback reloads the self info from UINetData and reapplies it to the
            // current step.
            ProtectUsePopUI.Show(() => {
                selfStepInfo = UINetData.SelfLadderInfo;
                SelfStep.SetSelfInfo(selfStepInfo);
           });
        }
    }

    #region 模型

    private bool needCameraAni;
    AccumulationBaseItem SelfStep;
    GameObject SelfGo;

    /// <summary>
    /// Floor always takes the result's floor, while MaxFloor only rises. With MaxFloor 8, a result
    /// on floor 9 sets it to 9, and a result on floor 7 leaves it at 8.
    /// </summary>
    private void SetEndRoomData(usercmd.MsgEndRoom room)
    {
        EndRoom = AccUtils.ValueClone(room);
        selfStepInfo.Floor = EndRoom.LLevel.Floor;
        if(EndRoom.LLevel.Floor > selfStepInfo.MaxFloor)
        {
            selfStepInfo.MaxFloor = EndRoom.LLevel.Floor;
        }
    }

    private usercmd.MsgEndRoom EndRoom;
    IEnumerator PlayUpDown(int oldstep,int newstep)
    {
        if (isPlaying) yield break;
    }

    /// <summary>
    /// The partner of ModelHide. It turns on the role camera, sets isPlaying and tells the panel,
    /// then shows the model in place of the icon. The whole sequence takes about 3.5 seconds: a 1 s
    /// wait, then 0.8 s, then 1.667 s.
    /// </summary>
    private IEnumerator ModelShow()
    {
        if (SelfStep == null) yield break;
        RoleCamera.SetActive(true);
        isPlaying = true;
        if (GameNameUIPanel.instance != null)
        {
            GameNameUIPanel.instance.SetAccmulationPlay(true);
        }
        yield return new WaitForSeconds(1f);
        SelfStep.ShowHideModel(true);
        SelfStep.ShowHideIcon(false);

        SelfStep.Model.PlayEffect("ZhuJueChuXian", 1f);
        SelfStep.Model.PlayAni("chuxian");

        yield return new WaitForSeconds(0.8f);
        SelfStep.PlayAni("up");
        yield return new WaitForSeconds(1.667f);
    }

    /// <summary>
    /// Turns the model back into the icon, then clears isPlaying and the panel flag, which unblocks
    /// UseProtect.
    /// </summary>
    private IEnumerator ModelHide()
    {
        if (SelfStep == null) yield break;
        yield return new WaitForSeconds(0.6f);
        SelfStep.Model.PlayAni("xiaoshi");
        SelfStep.PlayAni("up");

        yield return new WaitForSeconds(0.56f);
        SelfStep.Model.PlayEffect("ZhuJueXiaoshi", 1f);
        SelfStep.ShowHideIcon(true);
        SelfStep.PlayAni("idle");
        RoleCamera.SetActive(false);
        isPlaying = false;
        if (GameNameUIPanel.instance != null)
        {
            GameNameUIPanel.instance.SetAccmulationPlay(false);
        }
    }

    /// <summary>
    /// 上一步
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpStep()
    {
        // selfStep goes up before the lookup, and the item for the next floor must already be in
        // AccumulationItemDic, or the indexer throws.
        if (SelfStep == null) yield break;
        selfStep += 1;
        AccumulationBaseItem NextStep = AccumulationCreator.Instance.AccumulationItemDic[selfStep];

        SelfStep.Model.PlayAni("shangtiao");
        SelfStep.PlayAni("up");
        SelfStep.SetSelfStep(false);
        yield return StartCoroutine(AccUtils.PlayeAni(SelfStep.Model.transform, NextStep.ModelTrans, 0.7f));

        SelfStep.PlayAni("idle");
        NextStep.PlayAni("up");

        // The next step must take over the model and icon before the old step is cleared and
        // SelfStep is moved, since both references are read from the old step.
        NextStep.SetModelIcon(SelfStep.Model, SelfStep.SelfIcon);

        SelfStep.SetModelIcon(null, null);
        SelfStep = NextStep;
        SelfStep.SetSelfStep(true);
        AccumulationDragCamera.Instance.SpringCenterOn(SelfStep.transform);
        yield return StartCoroutine(SelfStep.PlayModleEat());

        SelfStep.Model.PlayEffect("ShengLiChiBang", 2.5f);
        SelfStep.Model.PlayEffect("TiaoZhanChengGong", 2.5f);
        SelfStep.PlayAni("idle");

        SelfStep.Model.PlayAni("shengli");
        // When the floor just reached has no star reward, an extra 2.4 s wait lets the win
        // animation finish.
        if(Config.ConfigObj.LadderConfig.GetReward(selfStep).Stars == 0)
        {
            yield return new WaitForSeconds(2.4f);
        }
    }

    /// <summary>
    /// 下一步
    /// </summary>
    /// <returns></returns>
    private IEnumerator DownStep()
    {
        if (SelfStep == null) yield break;
        selfStep -= 1;
        AccumulationBaseItem NextStep = AccumulationCreator.Instance.AccumulationItemDic[selfStep];

        SelfStep.Model.PlayAni("xiatiao");
        SelfStep.SetSelfStep(false);
        SelfStep.PlayAni("up");
        yield return StartCoroutine(AccUtils.PlayeAni(SelfStep.Model.transform, NextStep.ModelTrans, 0.7f));

        SelfStep.PlayAni("idle");
        NextStep.PlayAni("up");

        NextStep.SetModelIcon(SelfStep.Model, SelfStep.SelfIcon);

        SelfStep.SetModelIcon(null, null);
        SelfStep = NextStep;
        SelfStep.SetSelfStep(true);
        SelfStep.Model.PlayEffect("ShiBaiiChiBang", 2.5f);
        SelfStep.Model.PlayEffect("TiaoZhanShiBai", 2.5f);
        AccumulationDragCamera.Instance.SpringCenterOn(SelfStep.transform);

        yield return new WaitForSeconds(0.933f);
        SelfStep.PlayAni("idle");
        SelfStep.Model.PlayAni("shibai");
        // selfStep + 1 is the floor just left. Going from 5 down to 4 checks floor 5's reward
        // before adding the 3.433 s wait.
        if (Config.ConfigObj.LadderConfig.GetReward(selfStep+1).Stars == 0)
        {
            yield return new WaitForSeconds(3.433f);
        }
    }
    #endregion
}
