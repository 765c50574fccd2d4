/*
 * Small pop-up for a newly received box, described by the static Info. Show stores the info and a
 * close callback in statics. When IsAdded is set, Show builds the panel on demand and opens it;
 * otherwise it hands the callback straight to NewFriendPopPanel. A tap plays an animation that
 * flies the icon to a target and then closes the panel. Close destroys the panel and passes the
 * stored callback on to NewFriendPopPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using usercmd;
using Config;
using ConfigObj = Config.ConfigObj;

public class RewardLittlePop : BasePanel
{
    public static RewardLittlePop Instance
    {
        get;
        private set;
    }

    int teamcount = 0;
    int opencount = 0;
    UILabel DesLabel;
    RetTeamBoxInfo TeamBoxInfo;
    ConfigObj.ShopConfig config;
    Transform Trans;
    GameObject FxClose;
    Animator mAnimator;
    GameObject SelfGo;
    GameObject LookGO;
    UILabel Title;
    UITexture Icon;

    public static NewBoxInfo Info = null;
    RetNewBoxList.BoxSlot BInfo = null;
    bool isplay = false;

    /// <summary>
    /// Callback that Close hands to NewFriendPopPanel. It is cleared after that use, and LookBtn
    /// also clears it.
    /// </summary>
    static System.Action OnClose = null;

    /// <summary>
    /// Close destroys the object, which makes Instance compare equal to null under Unity's object
    /// equality. The next Show therefore builds a fresh panel from the prefab.
    /// </summary>
    static void Init()
    {
        if (Instance == null)
        {
            GameObject go = ResManager.GetGameObj("RewardLittlePop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Instance = go.AddComponent<RewardLittlePop>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(NewBoxInfo info, System.Action onclose = null)
    {
        if (info == null)
        {
            return;
        }
        OnClose = onclose;
        Info = info;

        if (info.IsAdded)
        {
            Init();
            Instance.Open();
        }
        else
        {
            NewFriendPopPanel.Show(OnClose);
        }
    }

    public override void Awake()
    {
        base.Awake();
        SelfGo = gameObject;
        UIReference refer = GetComponent<UIReference>();

        if (refer != null)
        {
            // ObjectList positions: 0 is the description, 1 the icon, 2 the tap area that starts
            // ToClose, 3 the title, 4 the fly target, 5 the animator, 6 the closing effect and 7
            // the look button.
            DesLabel = refer.ObjectList[0].GetComponent<UILabel>();
            Icon = refer.ObjectList[1].GetComponent<UITexture>();
            refer.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
        { StartCoroutine(ToClose()); };

            Title = refer.ObjectList[3].GetComponent<UILabel>();
            Trans = refer.ObjectList[4].transform;
            mAnimator = refer.ObjectList[5].GetComponent<Animator>();
            FxClose = refer.ObjectList[6];

            refer.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                LookBtn();
            };

            LookGO = refer.ObjectList[7];
        }
    }

    public override void Open()
    {
        base.Open();
        curTempPanel = this;
        config = Config.ConfigObj.ShopConfig.getEquip((int)Info.ObjId);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(config.Icon);

        if (Info.IsAdded)
        {
            SoundManager.instance.PlayEvent("BaoXiang_Get");
            BInfo = UINetData.Instance.GetChsetsInfo(Info.Index);

            // A missing slot, or one whose Id is 0, leaves nothing to show, so the pop-up closes
            // before setting its title.
            if (BInfo == null || BInfo.Id == 0)
            {
                Close();
                return;
            }
            Title.text = LanguageManager.GetLanguage(4858, LanguageManager.GetLanguage(config.Name));
            GameUtils.SetTextureGray(Icon, false);
        }
        else
        {
            Title.text = LanguageManager.GetLanguage(4952);
            GameUtils.SetTextureGray(Icon, true);
        }
    }

    public void LookBtn()
    {
        // Clearing the callback first means a later Close passes null to NewFriendPopPanel, and
        // the caller's action is dropped in favour of the chest result panel.
        OnClose = null;
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        ChestsResultPanel.Show(BInfo);
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
        NewFriendPopPanel.Show(OnClose);

        OnClose = null;
    }

    public IEnumerator ToClose()
    {
        LookGO.SetActive(false);
        if (Info.IsAdded == false)
        {
            Close();
            yield break;
        }
        // isplay turns repeated taps during the animation into no-ops. It is never reset, because
        // the panel is destroyed at the end.
        if (isplay)
            yield break;
        isplay = true;

        mAnimator.Play("dianji");
        yield return new WaitForSeconds(0.5f);
        // The animator is disabled after the 0.5 s wait, before the icon moves. The 0.7 s move's
        // callback hides both texts and shows the closing effect, and after another 0.9 s the
        // panel closes.
        mAnimator.enabled = false;
        SoundManager.instance.PlayEvent("BaoXiang_In");
        yield return StartCoroutine(AccUtils.MoveTo(Icon.transform,
            Icon.transform.position, Trans.position, 0.7f, delegate()
            {
                Title.enabled = false;
                DesLabel.enabled = false;
                FxClose.SetActive(true);
            }));
        yield return new WaitForSeconds(0.9f);

        Close();
    }
}
