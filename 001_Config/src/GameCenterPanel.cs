/*
 * Keeps one lobby hub bar that Show creates or shows again, Hide only hides and CloseUI destroys.
 * Its two tabs change the main panel. The chat tab button follows the static chatOpen, so a
 * SetChatOpenClose call made before the bar exists still applies when Awake runs. RefreshRed adds
 * up the unread counts of contacts that are not muted for the red dot.
 */
using UnityEngine;
using chatspace;

// The lobby hub bar (tabs lobby / chat) with the unread-chat red dot.
public class GameCenterPanel : MonoBehaviour
{
    public const int TableLobby = 0;
    public const int TableChat = 1;

    public static GameCenterPanel Instance;
    /// <summary>
    /// Static, so it outlives CloseUI. It starts true until the server setting arrives.
    /// </summary>
    static bool chatOpen = true;

    public static bool IsExist
    {
        get { return Instance != null; }
    }

    GameObject chatRed;
    UILabel chatRedLabel;
    GameObject chatBtn;
    /// <summary>
    /// Kept per instance, so a bar rebuilt after CloseUI starts on the lobby tab.
    /// </summary>
    int curTable = TableLobby;

    public static void Show()
    {
        if (Instance == null)
        {
            GameObject go = ResManager.GetGameObj("GameCenterPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Instance = go.AddComponent<GameCenterPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        Instance.gameObject.SetActive(true);
        Instance.RefreshRed();
    }

    public static void Hide()
    {
        if (Instance != null)
        {
            Instance.gameObject.SetActive(false);
        }
    }

    public static void CloseUI()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
            Instance = null;
        }
    }

    // 聊天入口随服务器是否开放组队
    public static void SetChatOpenClose(bool open)
    {
        chatOpen = open;
        if (Instance != null && Instance.chatBtn != null)
        {
            Instance.chatBtn.SetActive(open);
        }
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { SetCurTable(TableLobby); };
            chatBtn = r.ObjectList[1];
            chatBtn.AddComponent<MyUIButtonListener>().onClick = (go) => { SetCurTable(TableChat); };
            chatRed = r.ObjectList[2];
            chatRedLabel = r.ObjectList[3].GetComponent<UILabel>();
            chatBtn.SetActive(chatOpen);
        }
    }

    public void SetCurTable(int table)
    {
        curTable = table;
        // Any open pop-up closes before the main panel changes.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        UICenter.instance.ChangePanel(table == TableChat ? UIPanelType.ChatUIPanel : UIPanelType.GameName);
        RefreshRed();
    }

    public void RefreshRed()
    {
        // The dot is only wired when Awake found a UIReference; without one there is nothing to
        // refresh.
        if (chatRed == null)
        {
            return;
        }
        int notRead = 0;
        foreach (ChatContact contact in Singleton<ChatData>.Instance.ChatContacList)
        {
            // Contacts with IsMianDaRao set add nothing to the count.
            if (!contact.IsMianDaRao)
            {
                notRead += contact.NotRead;
            }
        }
        // While the chat tab is the current one, the dot stays hidden whatever the count.
        chatRed.SetActive(notRead > 0 && curTable != TableChat);
        // For example, 3 unread shows "3" and 150 shows "99+". The text is updated even while the
        // dot is hidden.
        chatRedLabel.text = notRead > 99 ? "99+" : notRead.ToString();
    }
}
