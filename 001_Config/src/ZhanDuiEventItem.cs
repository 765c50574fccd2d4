/*
 * Renders one corps routine entry in a list, i.e. a vote or a war report, from a CorpRoutine whose
 * Param field holds JSON. SetInfo resets the row and picks a payload shape by RoutineType and
 * SubType, then deserializes Param into one of the nested classes or reads it as loose JsonData.
 * From that it sets the tint, builds the text with highlighted account names, and for an open vote
 * the local user hasn't answered yet it shows the agree and refuse buttons. Last, SetInfo sizes
 * the background to its content. The buttons call YesOrNo, which sends the reply with the stored
 * routine and target id, and on success asks the event page to refresh this row.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;
using LitJson;

public class ZhanDuiEventItem : BaseUIItem
{
    /// <summary>
    /// Target user in several payloads: the account name shown in text and the id sent back with a
    /// vote.
    /// </summary>
    public class BeUserInfo
    {
        public string Account;
        public ulong Id;
    }
    public class ChangeLeader
    {
        public string OldLeader;
        public BeUserInfo NewLeader;
    }
    public class CreateCorp
    {
        public string Leader;
        public string[] MemList;
    }
    public class JoinCorp
    {
        public string SrcAcc;
        public string DestAcc;
    }
    /// <summary>
    /// Vote payloads: NeedMemId lists the members who must vote, and AgreedId and DisAgreedId list
    /// those who already did. Either of the last two may be absent, which is why each use is
    /// checked for null.
    /// </summary>
    public class ChangeLeaderRoutine
    {
        public string Leader;
        public uint NeedNum;
        public BeUserInfo NewLeader;
        public ulong[] NeedMemId;
        public ulong[] AgreedId;
        public ulong[] DisAgreedId;
    }

    public class KickMemberRoutine
    {
        public string Leader;
        public uint NeedNum;
        public BeUserInfo KickedMem;
        public ulong[] NeedMemId;
        public ulong[] AgreedId;
        public ulong[] DisAgreedId;
    }

    UILabel TimeLable;
    UILabel ContextLable;
    UISprite ContextBack;
    UISprite Back;
    GameObject NOGO;
    GameObject YesGO;
    GameObject NewGO;

    /// <summary>
    /// Routine last passed to SetInfo; YesOrNo reads its id and subtype.
    /// </summary>
    public CorpRoutine curRountine;

    /// <summary>
    /// Scratch list reused in SetInfo: first the voters required, then the agreed list, then the
    /// disagreed list.
    /// </summary>
    List<ulong> idlist;
    /// <summary>
    /// User the vote concerns, either the proposed new leader or the member to kick. It is set only
    /// where the vote buttons are shown, and YesOrNo sends it.
    /// </summary>
    ulong beUserID;

    /// <summary>
    /// Both default to white, so report rows given these colors look untinted unless other code
    /// assigns new values to these public statics.
    /// </summary>
    public static Color RedColor = Color.white;
    public static Color GreenColor = Color.white;
    /// <summary>
    /// Yellow tints vote rows; HighLineColor is the green that EncodeColor wraps around names in
    /// the text.
    /// </summary>
    public static Color YellowColor = new Color(1f, 242f / 255f, 146f / 255f);
    public static Color HighLineColor = new Color(28f / 255f, 178f / 255f, 0);

    /// <summary>
    /// Bottom edge of the row: local position minus background height. E.g. local y -100 with
    /// height 80 gives y -180. The setter places the row so that its bottom lands on the given
    /// point.
    /// </summary>
    public Vector3 DownPos
    {
        get
        {
            return SelfTF.localPosition - Vector3.up * Back.height;
        }
        set
        {
            SelfTF.localPosition = value + Vector3.up * Back.height;
        }
    }

    /// <summary>
    /// Top edge of the row, which is simply its local position.
    /// </summary>
    public Vector3 UpPos
    {
        get
        {
            return SelfTF.localPosition;
        }
        set
        {
            SelfTF.localPosition = value;
        }
    }

    /// <summary>
    /// Binds UIReference slots 0 to 5 to the time label, text label, text background, refuse
    /// button, agree button and new marker; the background sprite is on this object itself. The
    /// refuse button replies 0 and the agree button replies 1.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            TimeLable = reference.ObjectList[0].GetComponent<UILabel>();
            ContextLable = reference.ObjectList[1].GetComponent<UILabel>();
            ContextBack = reference.ObjectList[2].GetComponent<UISprite>();
            Back = GetComponent<UISprite>();
            NOGO = reference.ObjectList[3];
            NOGO.AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                YesOrNo(0);
            };
            YesGO = reference.ObjectList[4];
            YesGO.AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                YesOrNo(1);
            };
            NewGO = reference.ObjectList[5];
        }
    }
    /// <summary>
    /// Must run after Awake, since it writes to the bound widgets. It can be called again for a new
    /// routine, because it resets the row before setting it.
    /// </summary>
    public void SetInfo(CorpRoutine routine)
    {
        curRountine = routine;
        TimeLable.text = QQMath.YearMouthDay(routine.StartTime);
        // Hides the vote widgets first, so only the vote branch below can turn them back on.
        ContextBack.gameObject.SetActive(false);
        NOGO.SetActive(false);
        YesGO.SetActive(false);
        // The new marker shows only while Flag is 0.
        NewGO.SetActive(routine.Flag == 0);
        #region 战队事件
        switch (routine.RoutineType)
        {
            case (uint)CorpRoutineType.Meeting://议事事件
                switch (routine.SubType)
                {
                    case (uint)CorpRoutineSubType.ChangeLeader:

                        ChangeLeaderRoutine lr = LitJson.JsonMapper.ToObject<ChangeLeaderRoutine>(routine.Param);
                        idlist = new List<ulong>(lr.NeedMemId);
                        // The text background shows only while the vote is open: State 1 and the
                        // end time still after the server's current time.
                        ContextBack.gameObject.SetActive(routine.State == 1 && routine.EndTime > routine.NowTime);
                        Back.color = YellowColor;

                        // Only required voters get the personal status; anyone else sees the plain
                        // progress text.
                        if (idlist.Contains(LocalDataManager.ID))
                        {
                            // Agreed is checked before disagreed, so an id found in both lists
                            // ends as 0.
                            int WhatITdo = -1;//-1-我还没做决定  0-我不同意  1-我同意
                            idlist.Clear();
                            if (lr.AgreedId != null)
                                idlist.AddRange(lr.AgreedId);
                            if (idlist.Contains(LocalDataManager.ID))
                            {
                                WhatITdo = 1;
                            }
                            idlist.Clear();
                            if (lr.DisAgreedId != null)
                                idlist.AddRange(lr.DisAgreedId);
                            if (idlist.Contains(LocalDataManager.ID))
                            {
                                WhatITdo = 0;
                            }

                            // Names are colored on the parsed copy only, just before they go into
                            // the text.
                            lr.Leader = NGUIText.EncodeColor(lr.Leader, HighLineColor);
                            lr.NewLeader.Account = NGUIText.EncodeColor(lr.NewLeader.Account, HighLineColor);

                            switch (WhatITdo)
                            {
                                case -1:    //-1-我还没做决定
                                    // Undecided on an open vote: show both buttons, remember the
                                    // target id and append the extra prompt key. On a closed vote
                                    // the progress text is shown with no buttons.
                                    if (routine.State == 1 && routine.EndTime > routine.NowTime)
                                    {
                                        NOGO.SetActive(true);
                                        YesGO.SetActive(true);

                                        beUserID = lr.NewLeader.Id;
                                        // The arguments are the leader, the proposed leader, the
                                        // agreed count (0 when the list is absent) and the number
                                        // needed.
                                        ContextLable.text = LanguageManager.GetLanguage("L0128", lr.Leader, lr.NewLeader.Account, lr.AgreedId == null ? 0 : lr.AgreedId.Length, lr.NeedNum) + LanguageManager.GetLanguage("L0241");
                                    }
                                    else
                                    {
                                        ContextLable.text = LanguageManager.GetLanguage("L0128", lr.Leader, lr.NewLeader.Account, lr.AgreedId == null ? 0 : lr.AgreedId.Length, lr.NeedNum);
                                    }
                                    break;
                                case 0://0-我不同意
                                    // Once the user has voted, a different key is used and the
                                    // user's choice is added as a fifth argument, L0097 for refuse
                                    // or L0098 for agree.
                                    ContextLable.text = LanguageManager.GetLanguage("L0130", lr.Leader, lr.NewLeader.Account, lr.AgreedId == null ? 0 : lr.AgreedId.Length, lr.NeedNum, LanguageManager.GetLanguage("L0097"));
                                    break;
                                case 1://1-我同意
                                    ContextLable.text = LanguageManager.GetLanguage("L0130", lr.Leader, lr.NewLeader.Account, lr.AgreedId == null ? 0 : lr.AgreedId.Length, lr.NeedNum, LanguageManager.GetLanguage("L0098"));
                                    break;
                            }
                        }
                        else
                        {
                            ContextLable.text = LanguageManager.GetLanguage("L0128", lr.Leader, lr.NewLeader.Account, lr.AgreedId == null ? 0 : lr.AgreedId.Length, lr.NeedNum);
                        }
                        break;
                    // Follows the same voting flow as the leader change, with the kicked member as
                    // the target and its own text keys.
                    case (uint)CorpRoutineSubType.KickMem:
                        KickMemberRoutine km = LitJson.JsonMapper.ToObject<KickMemberRoutine>(routine.Param);
                        idlist = new List<ulong>(km.NeedMemId);
                        ContextBack.gameObject.SetActive(routine.State == 1 && routine.EndTime > routine.NowTime);
                        Back.color = YellowColor;

                        if (idlist.Contains(LocalDataManager.ID))
                        {
                            int WhatITdo = -1;//-1-我还没做决定  0-我不同意  1-我同意
                            idlist.Clear();
                            if (km.AgreedId != null)
                                idlist.AddRange(km.AgreedId);
                            if (idlist.Contains(LocalDataManager.ID))
                            {
                                WhatITdo = 1;
                            }
                            idlist.Clear();
                            if (km.DisAgreedId != null)
                                idlist.AddRange(km.DisAgreedId);
                            if (idlist.Contains(LocalDataManager.ID))
                            {
                                WhatITdo = 0;
                            }

                            km.Leader = NGUIText.EncodeColor(km.Leader, HighLineColor);
                            km.KickedMem.Account = NGUIText.EncodeColor(km.KickedMem.Account, HighLineColor);
                            switch (WhatITdo)
                            {
                                case -1:    //-1-我还没做决定
                                    if (routine.State == 1 && routine.EndTime > routine.NowTime)
                                    {
                                        NOGO.SetActive(true);
                                        YesGO.SetActive(true);
                                        // The kicked member's id becomes the target sent with the
                                        // reply.
                                        beUserID = km.KickedMem.Id;
                                        ContextLable.text = LanguageManager.GetLanguage("L0127", km.Leader, km.KickedMem.Account, km.AgreedId == null ? 0 : km.AgreedId.Length, km.NeedNum) + LanguageManager.GetLanguage("L0241");
                                    }
                                    else
                                    {
                                        ContextLable.text = LanguageManager.GetLanguage("L0127", km.Leader, km.KickedMem.Account, km.AgreedId == null ? 0 : km.AgreedId.Length, km.NeedNum);
                                    }
                                    break;
                                case 0://0-我不同意
                                    ContextLable.text = LanguageManager.GetLanguage("L0129", km.Leader, km.KickedMem.Account, km.AgreedId == null ? 0 : km.AgreedId.Length, km.NeedNum, LanguageManager.GetLanguage("L0097"));
                                    break;
                                case 1://1-我同意
                                    ContextLable.text = LanguageManager.GetLanguage("L0129", km.Leader, km.KickedMem.Account, km.AgreedId == null ? 0 : km.AgreedId.Length, km.NeedNum, LanguageManager.GetLanguage("L0098"));
                                    break;
                            }
                        }
                        else
                        {
                            ContextLable.text = LanguageManager.GetLanguage("L0127", km.Leader, km.KickedMem.Account, km.AgreedId == null ? 0 : km.AgreedId.Length, km.NeedNum);
                        }
                        break;
                }
                break;
            case (uint)CorpRoutineType.WarInfo://战报事件
                // Param is also parsed as loose JsonData, which the subtypes that read single
                // fields by key use; the other subtypes deserialize Param again into their own
                // class.
                JsonData param = LitJson.JsonMapper.ToObject(routine.Param) as JsonData;
                switch (routine.SubType)
                {
                    case (uint)CorpRoutineSubType.XiuGai:
                        Back.color = RedColor;
                        BeUserInfo info = LitJson.JsonMapper.ToObject<BeUserInfo>(routine.Param);
                        ContextLable.text = LanguageManager.GetLanguage("L0133", NGUIText.EncodeColor(info.Account, HighLineColor));
                        break;
                    case (uint)CorpRoutineSubType.ChengZhang:
                        Back.color = RedColor;
                        ChangeLeader cl = LitJson.JsonMapper.ToObject<ChangeLeader>(routine.Param);
                        cl.OldLeader = NGUIText.EncodeColor(cl.OldLeader, HighLineColor);
                        cl.NewLeader.Account = NGUIText.EncodeColor(cl.NewLeader.Account, HighLineColor);
                        // The new leader's account fills both the second and the third slot of the
                        // text.
                        ContextLable.text = LanguageManager.GetLanguage("L0137", cl.OldLeader, cl.NewLeader.Account, cl.NewLeader.Account);
                        break;
                    case (uint)CorpRoutineSubType.ChuangJian:
                        Back.color = GreenColor;
                        CreateCorp cc = LitJson.JsonMapper.ToObject<CreateCorp>(routine.Param);
                        cc.Leader = NGUIText.EncodeColor(cc.Leader, HighLineColor);
                        // Every member name gets the highlight, but only the first four are used
                        // below.
                        for (int i = 0; i < cc.MemList.Length; i++)
                        {
                            cc.MemList[i] = NGUIText.EncodeColor(cc.MemList[i], HighLineColor);
                        }
                        // Missing member slots become empty strings; e.g. a list of two fills
                        // slots one and two, and slots three and four are empty.
                        ContextLable.text = LanguageManager.GetLanguage("L0131", cc.Leader, cc.MemList.Length > 0 ? cc.MemList[0] : string.Empty, cc.MemList.Length > 1 ? cc.MemList[1] : string.Empty, cc.MemList.Length > 2 ? cc.MemList[2] : string.Empty, cc.MemList.Length > 3 ? cc.MemList[3] : string.Empty);
                        break;
                    case (uint)CorpRoutineSubType.JoinCorp:
                        Back.color = GreenColor;
                        JoinCorp jc = LitJson.JsonMapper.ToObject<JoinCorp>(routine.Param);
                        jc.SrcAcc = NGUIText.EncodeColor(jc.SrcAcc, HighLineColor);
                        jc.DestAcc = NGUIText.EncodeColor(jc.DestAcc, HighLineColor);
                        ContextLable.text = LanguageManager.GetLanguage("L0132", jc.SrcAcc, jc.DestAcc);
                        break;
                    case (uint)CorpRoutineSubType.TuiChu:
                        Back.color = RedColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0134", NGUIText.EncodeColor(param["Account"].ToString(), HighLineColor));
                        break;
                    case (uint)CorpRoutineSubType.DengJi:
                        Back.color = GreenColor;
                        // The season is passed as is, while the level is turned to text, parsed to
                        // uint and mapped to a display name.
                        ContextLable.text = LanguageManager.GetLanguage("L0135", param["Season"], ZhanDuiInfoPage.GetZhanduiLevelName(uint.Parse(param["Level"].ToString())));
                        break;
                    case (uint)CorpRoutineSubType.XiuGai2:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0139", NGUIText.EncodeColor(param["OldLeader"].ToString(), HighLineColor), NGUIText.EncodeColor(param["NewLeader"].ToString(), HighLineColor));
                        break;
                    case (uint)CorpRoutineSubType.TuiHui:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0141", NGUIText.EncodeColor(param["Account"].ToString(), HighLineColor));
                        break;
                    case (uint)CorpRoutineSubType.ShiBai:
                        Back.color = RedColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0142", NGUIText.EncodeColor(param["Account"].ToString(), HighLineColor));
                        break;
                    case (uint)CorpRoutineSubType.ChengGong:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0143", NGUIText.EncodeColor(param["Leader"].ToString(), HighLineColor));
                        break;
                    case (uint)CorpRoutineSubType.ShiJi:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0144", param["FansNum"]);
                        break;
                    case (uint)CorpRoutineSubType.GongHui:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0505", param["Grade"]);
                        break;
                    case (uint)CorpRoutineSubType.ZiGe:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0506", param["MaxMemCnt"]);
                        break;
                    case (uint)CorpRoutineSubType.QuanXian:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0507", param["Grade"], param["MaxMemCnt"]);
                        break;
                    case (uint)CorpRoutineSubType.JinRu:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0623", NGUIText.EncodeColor(param["Account"].ToString(), HighLineColor));
                        break;
                    // Both subtypes share one text key built from the level name.
                    case (uint)CorpRoutineSubType.ZaiJi:
                    case (uint)CorpRoutineSubType.ZaiJi2:
                        Back.color = GreenColor;
                        ContextLable.text = LanguageManager.GetLanguage("L0625", ZhanDuiInfoPage.GetZhanduiLevelName(uint.Parse(param["Level"].ToString())));
                        break;
                }
                break;
        }
        #endregion

        // Sizes the background once the content is set. If the agree button is visible, the height
        // reaches 23 below it, e.g. button y -120 gives 143. Otherwise it reaches the label's
        // bottom, e.g. label y -30 and height 60 give 90.
        if (YesGO.activeInHierarchy)
            Back.height = (int)(-YesGO.transform.localPosition.y + 23);
        else
            Back.height = (int)(-ContextLable.transform.localPosition.y + ContextLable.height);
    }

    /// <summary>
    /// Sends the vote reply with the routine id, subtype, 0 or 1, the stored target user and the
    /// current corps id. Only when the server returns RetCode 0 does the event page refresh this
    /// row; on any other code nothing changes.
    /// </summary>
    public void YesOrNo(int agree)
    {
         NetworkUpdater.instance.RoutineReply((err) =>
         {
             if (err.RetCode == 0)
             {
                 ZhanDuiEventPage.instance.RefreshCurrent(this);
             }
         },
            curRountine.RoutineId,
            curRountine.SubType,
            agree,
            beUserID,
            ZhanDuiMainInfoPage.curCorpInfo.CorpId);
    }
}
