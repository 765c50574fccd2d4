/*
 * Wraps PlayerPrefs in static properties and methods, each reading its own key with a fixed
 * default and writing it back at once, so an unset key yields the default shown here. Lists
 * (accounts, generated passwords, pay receipts) are stored as one '|'-joined string: GetList
 * rebuilds it on every read and SetList writes it back. Init trims the account list to
 * MaxAccounts, and AddAccount keeps the same cap on every insert. Only the receipt methods call
 * PlayerPrefs.Save; the other writes wait for Unity to save the prefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The player's local settings and records, kept in PlayerPrefs so that they survive a restart:
// the account and its history, game settings, control layout, counters and unconfirmed pay
// receipts.
public static class LocalDataManager
{
    /// <summary>
    /// Cap on saved accounts: AddAccount drops entries beyond it and Init trims a longer stored
    /// list.
    /// </summary>
    private const int MaxAccounts = 5;

    /// <summary>
    /// Thin helpers over PlayerPrefs; Bool stores a flag as the int 1 or 0 and reads any other
    /// stored int as false.
    /// </summary>
    private static string Str(string key, string def = "") { return PlayerPrefs.GetString(key, def); }
    private static int Int(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }
    private static float Float(string key, float def) { return PlayerPrefs.GetFloat(key, def); }
    private static bool Bool(string key, bool def) { return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1; }
    private static void Set(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    /// <summary>
    /// Stored as a decimal string because PlayerPrefs has no 64-bit integer; a missing or
    /// unparsable value reads as 0.
    /// </summary>
    public static ulong ID
    {
        get { ulong id; return ulong.TryParse(Str("ID", "0"), out id) ? id : 0; }
        set { PlayerPrefs.SetString("ID", value.ToString()); }
    }
    /// <summary>
    /// The string setters store null as an empty string, so the getters return an empty string
    /// rather than null.
    /// </summary>
    public static string PlayerAccount { get { return Str("PlayerAccount"); } set { PlayerPrefs.SetString("PlayerAccount", value ?? string.Empty); } }
    public static string PlayerPassword { get { return Str("PlayerPassword"); } set { PlayerPrefs.SetString("PlayerPassword", value ?? string.Empty); } }
    public static string PlayerName { get { return Str("PlayerName"); } set { PlayerPrefs.SetString("PlayerName", value ?? string.Empty); } }
    public static string Server { get { return Str("Server"); } set { PlayerPrefs.SetString("Server", value ?? string.Empty); } }

    /// <summary>
    /// Music, sound, talk, danmu and ShengYIOnTeam read as on while their keys are unset; the other
    /// flags read as off.
    /// </summary>
    public static bool IsMusicON { get { return Bool("IsMusicON", true); } set { Set("IsMusicON", value); } }
    public static bool IsSoundON { get { return Bool("IsSoundON", true); } set { Set("IsSoundON", value); } }
    public static bool IsTalkON { get { return Bool("IsTalkON", true); } set { Set("IsTalkON", value); } }
    public static bool IOSMicModel { get { return Bool("IOSMicModel", false); } set { Set("IOSMicModel", value); } }
    public static bool DanMuOpen { get { return Bool("DanMuOpen", true); } set { Set("DanMuOpen", value); } }
    public static bool BtnIsFeeding { get { return Bool("BtnIsFeeding", false); } set { Set("BtnIsFeeding", value); } }
    public static bool ShengYIOnTeam { get { return Bool("ShengYIOnTeam", true); } set { Set("ShengYIOnTeam", value); } }
    public static bool NoTeamInvide { get { return Bool("NoTeamInvide", false); } set { Set("NoTeamInvide", value); } }
    public static bool NoTeamNearInvide { get { return Bool("NoTeamNearInvide", false); } set { Set("NoTeamNearInvide", value); } }
    public static bool RightButtonOpen { get { return Bool("RightButtonOpen", false); } set { Set("RightButtonOpen", value); } }
    public static bool ShowedTipsWarring { get { return Bool("ShowedTipsWarring", false); } set { Set("ShowedTipsWarring", value); } }
    // The server's newcomer flag of the account, kept from the last login.
    public static bool NetFirstGame { get { return Bool("NetFirstGame", true); } set { Set("NetFirstGame", value); } }
    /// <summary>
    /// Read-only alias of NetFirstGame, so it is true while that key is unset.
    /// </summary>
    public static bool IsFirstGame { get { return NetFirstGame; } }
    // Whether the friend list (rather than the follow list) is asked for; nothing sets it.
    public static bool isReqFriend;

    // 0 low, 1 middle, 2 high.
    public static int BallQuality { get { return Int("BallQuality", 1); } set { PlayerPrefs.SetInt("BallQuality", value); } }
    public static int NotLoginCoopRoom { get { return Int("NotLoginCoopRoom"); } set { PlayerPrefs.SetInt("NotLoginCoopRoom", value); } }
    public static int IsLoveUseNumTip { get { return Int("IsLoveUseNumTip"); } set { PlayerPrefs.SetInt("IsLoveUseNumTip", value); } }
    public static int IsEmulator { get { return Int("IsEmulator"); } set { PlayerPrefs.SetInt("IsEmulator", value); } }
    public static int ChatVersion { get { return Int("ChatVersion"); } set { PlayerPrefs.SetInt("ChatVersion", value); } }
    public static int ChestsRewardShowHandTimes { get { return Int("ChestsRewardShowHandTimes"); } set { PlayerPrefs.SetInt("ChestsRewardShowHandTimes", value); } }
    public static int QRSharePicNum { get { return Int("QRSharePicNum", 1); } set { PlayerPrefs.SetInt("QRSharePicNum", value); } }
    public static int quickModifyNameCount { get { return Int("quickModifyNameCount"); } set { PlayerPrefs.SetInt("quickModifyNameCount", value); } }
    public static int MyWeekRank { get { return Int("MyWeekRank"); } set { PlayerPrefs.SetInt("MyWeekRank", value); } }
    public static int AttentionNum { get { return Int("AttentionNum"); } set { PlayerPrefs.SetInt("AttentionNum", value); } }
    public static int FansNum { get { return Int("FansNum"); } set { PlayerPrefs.SetInt("FansNum", value); } }
    public static int EnemyNum { get { return Int("EnemyNum"); } set { PlayerPrefs.SetInt("EnemyNum", value); } }
    public static int BansNum { get { return Int("BansNum"); } set { PlayerPrefs.SetInt("BansNum", value); } }

    // Button layout of the match screen; the defaults are the ones its reset button restores.
    public static float FeedBtnPos { get { return Float("FeedBtnPos", 0.65f); } set { PlayerPrefs.SetFloat("FeedBtnPos", value); } }
    public static float FeedBtnPosY { get { return Float("FeedBtnPosY", 0.11f); } set { PlayerPrefs.SetFloat("FeedBtnPosY", value); } }
    public static float FeedBtnSize { get { return Float("FeedBtnSize", 0.81f); } set { PlayerPrefs.SetFloat("FeedBtnSize", value); } }
    public static float FenLieBtnPos { get { return Float("FenLieBtnPos", 0.8689f); } set { PlayerPrefs.SetFloat("FenLieBtnPos", value); } }
    public static float FenLieBtnPosY { get { return Float("FenLieBtnPosY", 0.02f); } set { PlayerPrefs.SetFloat("FenLieBtnPosY", value); } }
    public static float FenLieBtnSize { get { return Float("FenLieBtnSize", 1.16f); } set { PlayerPrefs.SetFloat("FenLieBtnSize", value); } }
    public static float SkillBtnAlpha { get { return Float("SkillBtnAlpha", 1f); } set { PlayerPrefs.SetFloat("SkillBtnAlpha", value); } }

    // The order being paid and its product, for the pay reports.
    public static string PayOrderID { get { return Str("PayOrderID"); } set { PlayerPrefs.SetString("PayOrderID", value ?? string.Empty); } }
    public static string PayProductID { get { return Str("PayProductID"); } set { PlayerPrefs.SetString("PayProductID", value ?? string.Empty); } }

    /// <summary>
    /// Rewrites the stored list only when it holds more than MaxAccounts entries, keeping the first
    /// ones; AddAccount inserts at the front, so these are the newest. For example, seven saved
    /// accounts become five. The log reports the count from before trimming.
    /// </summary>
    public static void Init()
    {
        string[] accounts = GetAccountList();
        if (accounts.Length > MaxAccounts)
        {
            SetList("AccountList", new List<string>(accounts).GetRange(0, MaxAccounts));
        }
        Debuger.Log("LocalDataManager: account " + PlayerAccount + ", " + accounts.Length + " saved accounts");
    }

    // The microphone mode chosen in the settings (an index into its list).
    public static int GetTalk() { return Int("Talk"); }
    public static void SetTalk(int talk) { PlayerPrefs.SetInt("Talk", talk); }

    // 1 while a newly unlocked item of the equip type has not been looked at.
    public static int GetUnlockSign(int equipType) { return Int("UnlockSign_" + equipType); }
    public static void SetUnlockSign(int equipType, int sign) { PlayerPrefs.SetInt("UnlockSign_" + equipType, sign); }

    // The key-name skin chosen for an icon (0 none).
    public static int GetUsedKeyNameID(int iconId) { return Int("UsedKeyName_" + iconId); }
    public static void SetUsedKeyNameID(int iconId, int keyNameId) { PlayerPrefs.SetInt("UsedKeyName_" + iconId, keyNameId); }

    /// <summary>
    /// Splits the stored string on '|' and drops empty pieces, so an unset key gives an empty list
    /// and "a||b" gives two items. An item containing '|' would split in two, which is why receipts
    /// are escaped before they are stored.
    /// </summary>
    private static List<string> GetList(string key)
    {
        List<string> list = new List<string>();
        foreach (string item in Str(key).Split('|'))
        {
            if (item.Length > 0)
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// An empty list is written as an empty string, which GetList reads back as an empty list.
    /// </summary>
    private static void SetList(string key, List<string> list)
    {
        PlayerPrefs.SetString(key, string.Join("|", list.ToArray()));
    }

    // Accounts logged in on this device, newest first, each "id,account,password".
    public static string[] GetAccountList()
    {
        return GetList("AccountList").ToArray();
    }

    /// <summary>
    /// Moves the account to the front: every entry whose first comma field equals id is removed,
    /// the new entry is inserted at index 0, and entries past MaxAccounts are cut. For example,
    /// with five accounts saved and a new id, the fifth and oldest is dropped.
    /// </summary>
    public static void AddAccount(string id, string account, string password)
    {
        List<string> list = GetList("AccountList");
        list.RemoveAll(item => item.Split(',')[0] == id);
        list.Insert(0, id + "," + account + "," + password);
        if (list.Count > MaxAccounts)
        {
            list.RemoveRange(MaxAccounts, list.Count - MaxAccounts);
        }
        SetList("AccountList", list);
    }

    /// <summary>
    /// Matches on id alone; account and password are not used.
    /// </summary>
    public static void DeletAccouont(string id, string account, string password)
    {
        List<string> list = GetList("AccountList");
        list.RemoveAll(item => item.Split(',')[0] == id);
        SetList("AccountList", list);
    }

    // Passwords the server generated (phone sign-up) and the user has not replaced yet.
    public static void AddFirstPassword(string password)
    {
        // Null, empty and already stored passwords are skipped without writing anything.
        List<string> list = GetList("FirstPassword");
        if (!string.IsNullOrEmpty(password) && !list.Contains(password))
        {
            list.Add(password);
            SetList("FirstPassword", list);
        }
    }

    /// <summary>
    /// A null or empty password never counts as generated.
    /// </summary>
    public static bool isFirstPassword(string password)
    {
        return !string.IsNullOrEmpty(password) && GetList("FirstPassword").Contains(password);
    }

    // iOS receipts sent for checking but not yet acknowledged, each "order,receipt" escaped.
    public static void SavePayIOSReceipt(string orderId, string receipt)
    {
        // Both parts are escaped, so commas and '|' inside a receipt cannot break the list format.
        // The same escaped string is what ClearPayIOSReceipt looks for.
        List<string> list = GetList("PayIOSReceipt");
        string item = Uri.EscapeDataString(orderId ?? string.Empty) + "," + Uri.EscapeDataString(receipt ?? string.Empty);
        if (!list.Contains(item))
        {
            list.Add(item);
            SetList("PayIOSReceipt", list);
            // Saved to disk at once rather than at quit, so the receipt survives the app being
            // killed before the server acknowledges it.
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Builds the same escaped item as SavePayIOSReceipt and removes its first match; the list is
    /// written and saved even when nothing matched.
    /// </summary>
    public static void ClearPayIOSReceipt(string orderId, string receipt)
    {
        List<string> list = GetList("PayIOSReceipt");
        list.Remove(Uri.EscapeDataString(orderId ?? string.Empty) + "," + Uri.EscapeDataString(receipt ?? string.Empty));
        SetList("PayIOSReceipt", list);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the items still escaped; callers split each item on its comma and unescape both
    /// parts.
    /// </summary>
    public static string[] GetLostPayIOSReceipt()
    {
        return GetList("PayIOSReceipt").ToArray();
    }
}
