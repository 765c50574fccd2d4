/*
 * Shows short floating text messages on the UI root and pools the message objects for reuse. Show
 * and ShowTalk both get an item from Get, which either reuses one from OldItems or creates one
 * from the "PopItem" prefab. Get then sets the position, backing sprite and text, and attaches the
 * named finish callback to the item's tween. Normal messages are added to Items and push older
 * ones up by 55 units; talk messages go into TalkQueue, which is capped at MAX_TALK_NUM. When a
 * tween finishes, OnFinished or OnFinshedTalk hides the item and returns it to OldItems; all three
 * collections are static and shared.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopMessageUIItem : BaseUIItem
{
    public enum PopType
    {
        /// <summary>
        /// Numbering starts at 1, so Warning is 2, Success is 3 and Talk is 4.
        /// </summary>
        Non = 1,
        Warning,
        Success,
        Talk,
    }
    private static int MAX_TALK_NUM = 2;
    public static List<PopMessageUIItem> Items = new List<PopMessageUIItem>();
    public static Queue<PopMessageUIItem> TalkQueue = new Queue<PopMessageUIItem>();
    public static Queue<PopMessageUIItem> OldItems = new Queue<PopMessageUIItem>();

    public UISprite back;
    public UILabel Text;
    public UIPlayTween PlayTween;
    public UIPanel Panel;
    public PopType popType = PopType.Non;

    public override void Start()
    {
        base.Start();
    }

    public void OnFinished()
    {
        Items.Remove(this);
        SelfGO.SetActive(false);
        OldItems.Enqueue(this);
    }

    /// <summary>
    /// Works on the head of TalkQueue rather than on this instance, so talk items are expected to
    /// finish in the order they were queued.
    /// </summary>
    public void OnFinshedTalk()
    {
        var msg = TalkQueue.Dequeue();
        msg.SelfGO.SetActive(false);
        OldItems.Enqueue(msg);
    }

    /// <summary>
    /// Enables and plays every current message's tween, including stay messages whose tween was
    /// left disabled, so each one runs to its finish callback.
    /// </summary>
    public static void HideStayShow()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].PlayTween.enabled = true;
            Items[i].PlayTween.Play(true);
        }
    }

    public static void Show(int languageid)
    {
        Show(LanguageManager.GetLanguage(languageid), PopType.Success);
    }

    /// <summary>
    /// Null or empty text shows nothing. Only Success and Warning set a colour; any other type
    /// keeps the label's current colour.
    /// </summary>
    public static void Show(string text, PopType type = PopType.Success, bool stay = false)
    {
        if (string.IsNullOrEmpty(text))
            return;
        var msg = Get(text, new Vector3(0f, 150f, -100f), type, "OnFinished", stay);
        if (msg == null)
            return;
        switch (type)
        {
            case PopType.Success:
                msg.Text.color = new Color(0.52f, 0.61f, 0.45f);
                break;
            case PopType.Warning:
                msg.Text.color = new Color(1f, 0f, 0f);
                break;
        }
        // Older messages move up before the new one is added at y 150. With two earlier messages,
        // they end at 205 and 260.
        foreach (var m in Items)
        {
            m.SelfTF.localPosition += Vector3.up * 55f;
        }
        Items.Add(msg);
    }

    public static void ShowTalk(string text)
    {
        var msg = Get(text, Vector3.down * 280f, PopType.Talk, "OnFinshedTalk");
        if (msg == null)
            return;
        msg.Text.color = Color.yellow;
        // Once the cap is reached, the oldest talk item is destroyed rather than pooled; with a
        // cap of 2, a third talk removes the first.
        if (TalkQueue.Count >= MAX_TALK_NUM)
        {
            var item = TalkQueue.Dequeue();
            GameObject.Destroy(item.SelfGO);
        }

        foreach (var m in TalkQueue)
        {
            m.SelfTF.localPosition += Vector3.up * 55f;
        }
        TalkQueue.Enqueue(msg);
    }

    /// <summary>
    /// A pooled item has its tween set to reset and restart, and its previous finish callbacks are
    /// cleared, so only OnFinshedFunc runs, called by name on the item. For a stay item the tween
    /// is disabled and not played, so the message remains until HideStayShow. Alpha is reset to 1
    /// because a reused panel may have been faded out.
    /// </summary>
    public static PopMessageUIItem Get(string text, Vector3 pos, PopType popType, string OnFinshedFunc, bool stay = false)
    {
        PopMessageUIItem item = null;
        if (OldItems.Count > 0)
        {
            item = OldItems.Dequeue();
            item.PlayTween.resetIfDisabled = true;
            item.PlayTween.resetOnPlay = true;
            item.SelfGO.SetActive(true);
        }
        else
        {
            var go = ResManager.GetGameObj("PopItem");
            item = go.AddComponent<PopMessageUIItem>();
            item.Text = go.transform.Find("Label").GetComponent<UILabel>();
            item.back = go.transform.Find("Back").GetComponent<UISprite>();
            item.popType = popType;
            item.PlayTween = go.GetComponent<UIPlayTween>();
            item.Panel = go.GetComponent<UIPanel>();
            // Sorting order and render queue are set only when an item is created; pooled items
            // keep these values.
            item.Panel.sortingOrder = 3200;
            item.Panel.startingRenderQueue = 3200;
        }
        if (item == null)
            return null;
        item.Panel.alpha = 1f;
        item.PlayTween.enabled = !stay;
        item.PlayTween.onFinished.Clear();
        item.PlayTween.onFinished.Add(new EventDelegate(item, OnFinshedFunc));
        if (!stay)
            item.PlayTween.Play(true);

        switch (popType)
        {
            case PopType.Talk:
                item.back.spriteName = "bantouheidi";
                break;
            default:
                item.back.spriteName = "tishi";
                break;
        }
        item.SelfTF.parent = UICenter.instance.Root;
        item.SelfTF.localPosition = pos;
        item.SelfTF.localScale = Vector3.one;
        item.Text.text = text;
        return item;
    }

}
