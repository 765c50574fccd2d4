// Language ids of the corps screens' texts (S-names carry their id; the others have their own ids).
public static class LanguageKey
{
    /// <summary>
    /// S00242, S00243 and S04671 carry their id in the name; the named texts from 20000001 up are
    /// numbered in order, one per text.
    /// </summary>
    public const int S00242 = 242;
    public const int S00243 = 243;
    public const int S04671 = 4671;
    public const int CreateZhanDuiQRCorde = 20000001;
    public const int ExitZhanDuiText = 20000002;
    public const int ExitZhanDuiText2 = 20000003;
    public const int FollowSuccess = 20000004;
    public const int InputZhanDuiDesText = 20000005;
    public const int JoinZhanDuiSuccessSend = 20000006;
    public const int NoRank = 20000007;
    public const int RequstJoinZhanDuiMSG = 20000008;
    public const int ZhanDuiInfoInviting = 20000009;
    public const int ZhanDuiLevelDes = 20000010;
    public const int ZhanDuiLevelMSG = 20000011;
    public const int ZhanDuiLevelTitle = 20000012;
    public const int ZhanDuiNoWatch = 20000013;
    public const int ZhanDuiSmallTips = 20000014;
    public const int ZhanDuiUpGradeDes = 20000015;
    public const int ZhanDuiUpGradeTitle = 20000016;
    public const int sZDRenShuChaoEDuan = 20000017;
    /// <summary>
    /// Base of the per-level notes titles: level 3 reads id 20000103, so levels up to 99 stay below
    /// 20000200.
    /// </summary>
    public const int ZhanDuiNotesTitle0 = 20000100; // + the corps level
}
