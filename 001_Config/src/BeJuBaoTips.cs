/*
 * Shows a popup telling the local player how many reports of each kind were filed against them,
 * one kind at a time. OnGetBeReportMsg counts the server list into the static queue BeReportList
 * and calls Show. Show creates the single panel instance on demand and opens it. Each Open takes
 * the head of the queue into the label, and Close reopens while entries remain or destroys the
 * panel once the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeJuBaoTips : BasePanel
{
    private static BeJuBaoTips instance;
    private UILabel Text;

    /// <summary>
    /// Queue of (report kind, count) pairs shared by all instances; Open consumes from the front,
    /// so it must hold at least one entry whenever Open runs.
    /// </summary>
    private static List<KeyValuePair<ReprotType, int>> BeReportList = new List<KeyValuePair<ReprotType, int>>();

    /// <summary>
    /// Unity's overloaded null check treats a destroyed instance as null, so after Close destroys
    /// the panel the next Show builds a fresh one.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("BeJuBaoTips", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<BeJuBaoTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show()
    {
        Init();
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Text = r.ObjectList[0].GetComponent<UILabel>();
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
                Close();
            };
        }
    }

    public override void Open()
    {
        BasePanel.curPopTempPanel = this;
        base.Open();
        // Taking and removing the head here advances the queue, so each Close that calls Open
        // shows the next kind.
        KeyValuePair<ReprotType, int> report = BeReportList[0];
        BeReportList.RemoveAt(0);
        switch (report.Key)
        {
            case ReprotType.Message:
                Text.text = LanguageManager.GetLanguage("1922", report.Value);
                break;
            case ReprotType.Photo:
                Text.text = LanguageManager.GetLanguage("1921", report.Value);
                break;
            case ReprotType.Record:
                Text.text = LanguageManager.GetLanguage("1923", report.Value);
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        if (BeReportList.Count > 0)
        {
            Open();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void OnGetBeReportMsg(usercmd.RetReportMsgList list, usercmd.RetErrorMsg msg)
    {
        if (list != null && msg == null)
        {
            // Counts reports per kind; for example, classes Photo, Photo, Message give Photo→2 and
            // Message→1, which become two queued popups.
            Dictionary<ReprotType, int> counts = new Dictionary<ReprotType, int>();
            foreach (usercmd.RetReportMsgList.ReportMsg report in list.Data)
            {
                ReprotType type = (ReprotType)report.RClass;
                if (counts.ContainsKey(type))
                {
                    counts[type] = counts[type] + 1;
                }
                else
                {
                    counts.Add(type, 1);
                }
            }

            // Clearing first replaces any entries still queued from an earlier message.
            BeReportList.Clear();
            foreach (ReprotType type in counts.Keys)
            {
                BeReportList.Add(new KeyValuePair<ReprotType, int>(type, counts[type]));
            }

            if (BeReportList.Count > 0)
            {
                Show();
            }
        }
    }
}
