/*
 * Opens and closes the top-level chat screen. Awake registers the singleton and wires ObjectList
 * slot 0 to the find-friends popup. Open reloads local user and chat data, resets the current
 * contact and queues the window and contact panels. Each queued panel is shown only if the chat
 * panel is still current and alive when the queued action runs. Close hides the child panels and
 * clears the current contact unless NeedSetNullContact(false) was called since the last Open.
 */
using UnityEngine;
using chatspace;

public class ChatUIPanel : BaseUIPanel
{
    public static ChatUIPanel Instance {get;private set;}

    /// <summary>
    /// Open resets this to true, so skipping the contact clear on Close has to be requested again
    /// after every Open.
    /// </summary>
    public bool needSetNullContact = true;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPanelType.ChatUIPanel;

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = FindClick;
        }
    }

    public override void Open()
    {
        base.Open();

        needSetNullContact = true;

        // User data is initialized before chat data, and both before the contact reset and the
        // queued panels that read them.
        ChatUserData.Instance.LocalDataInit();
        ChatData.Instance.LocalDataInit();

        ChatData.Instance.ResetCurContact();

        Loom.QueueOnOneAction(() =>
        {
            if (UICenter.instance.CurUIPanel == UIPanelType.ChatUIPanel)
                if (Instance != null)
                    ChatWindowPanel.Show();
        }, false);
        Loom.QueueOnOneAction(() =>
        {
            if (UICenter.instance.CurUIPanel == UIPanelType.ChatUIPanel)
                if (Instance != null)
                    ChatContactPanel.Show();
        }, false);
    }

    public override void Close()
    {
        base.Close();
        ChatContactPanel.Hide();
        ChatWindowPanel.Hide();
        ChatInfoUIPanel.Hide();

        if (needSetNullContact)
        {
            ChatData.Instance.SetNullContact();
        }
    }

    public void FindClick(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.FindFriendsPopPanel);
    }

    /// <summary>
    /// Does nothing when no chat panel has been awakened.
    /// </summary>
    public static void NeedSetNullContact(bool need)
    {
        if (Instance != null)
            Instance.needSetNullContact = need;
    }
}
