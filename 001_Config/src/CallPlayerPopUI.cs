/*
 * Builds a singleton popup that lists recall users from UINetData.RecallList, sorted by CallType,
 * with a count title and a countdown to UINetData.CallPlayerEndTime. Awake fills the first row at
 * once and queues the rest through Loom, one row per action, each cloned below the previous one.
 * Update then hides rows that have scrolled out of view and refreshes the countdown about once a
 * second, closing the popup when time runs out. Open refreshes the labels and asks the server for
 * the recall list only the first time, through the static opened flag. Close destroys the object
 * and clears the cached instance, so the next access rebuilds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CallPlayerPopUI : BasePanel {
    private static CallPlayerPopUI minstance = null;
    public static CallPlayerPopUI instance {
        get {
            // The popup is created on first access from the "CallPlayerPopUI" resource and
            // parented to the UI root; Close sets minstance back to null.
            if (minstance == null) {
                GameObject go = ResManager.GetGameObj("CallPlayerPopUI", null);
                go.transform.parent = UICenter.instance.Root;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                minstance = go.AddComponent<CallPlayerPopUI>();
                LanguageManager.FilterUILable(go.transform);
            }
            return minstance;
        }
    }

    /// <summary>
    /// 唤醒界面
    /// </summary>
    public static void Show() {
        instance.Open();
    }

    private UILabel Title;
    private UILabel TimeTitle;
    private UIScrollView Scroll;

    /// <summary>
    /// Row components in display order; row k shows entry k of the sorted list, and each new row is
    /// placed relative to the last one.
    /// </summary>
    private List<CallPlayerItem> ItemList = new List<CallPlayerItem>();

    /// <summary>
    /// Static, so it stays true after Close, and the recall list request in Open is sent once per
    /// run of the program.
    /// </summary>
    public static bool opened;

    public override void Awake() {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null) {
            // Slots 0 and 1 both close the popup; slot 2 shows a help tip.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) {
                this.Close();
                return;
            };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) {
                this.Close();
                return;
            };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj) {
                HowTipsItem.Show(LanguageManager.GetLanguage((object)4413), LanguageManager.GetLanguage((object)4423), false);
                return;
            };
            Title = r.ObjectList[3].GetComponent<UILabel>();
            TimeTitle = r.ObjectList[4].GetComponent<UILabel>();

            Scroll = r.ObjectList[5].GetComponent<UIScrollView>();
            ItemList.Add(r.ObjectList[6].AddComponent<CallPlayerItem>());
            // The list is copied so that sorting leaves UINetData.RecallList.Users in its own
            // order.
            List<usercmd.RetRecallList.RecallUser> list = new List<usercmd.RetRecallList.RecallUser>(UINetData.RecallList.Users);
            // Ranks CallType 3 as 5, 2 as 4, 4 as 3, 0 as 2, 1 as 1 and anything else as 0, and
            // returns bi - ai so higher ranks come first; for a.CallType 1 and b.CallType 3 it
            // returns 5 - 1 = 4, which puts b before a.
            list.Sort(delegate(usercmd.RetRecallList.RecallUser a, usercmd.RetRecallList.RecallUser b) {
                int ai = 0;
                int bi = 0;

                switch (a.CallType) {
                    case 0:
                        ai = 2;
                        break;
                    case 1:
                        ai = 1;
                        break;
                    case 2:
                        ai = 4;
                        break;
                    case 3:
                        ai = 5;
                        break;
                    case 4:
                        ai = 3;
                        break;
                }
                switch (b.CallType) {
                    case 0:
                        bi = 2;
                        break;
                    case 1:
                        bi = 1;
                        break;
                    case 2:
                        bi = 4;
                        break;
                    case 3:
                        bi = 5;
                        break;
                    case 4:
                        bi = 3;
                        break;
                }
                return bi - ai;
            });
            // The row already in the prefab shows the first entry, so the loop only creates rows
            // for entries 1 onward.
            ItemList[0].SetInfo(list[0]);
            int page = list.Count;
            for (int i = 1; i < page; i++) {
                // Each action adds one row and picks its entry by the new ItemList count rather
                // than by i, so rows and entries stay aligned while the actions run in queue
                // order. The r check skips the row once the reference component has been
                // destroyed.
                Loom.QueueOnOneAction(() => {
                    if (r == null) {
                        return;
                    }
                    GameObject g = UnityEngine.Object.Instantiate(r.ObjectList[6]) as GameObject;
                    g.SetActive(true);
                    g.transform.parent = Scroll.transform;
                    // Each row sits 71 units below the previous one, so row k is 71 * k below the
                    // first.
                    g.transform.localPosition = ItemList[ItemList.Count - 1].transform.localPosition - Vector3.up * 71;
                    g.transform.localScale = Vector3.one;
                    ItemList.Add(g.GetComponent<CallPlayerItem>());
                    ItemList[ItemList.Count - 1].SetInfo(list[ItemList.Count - 1]);
                }, false);
            }
        }
    }

    public override void Open() {
        base.Open();
        Refresh();
        if (!opened) {
            opened = true;
            NetworkUpdater.instance.ViewRecallList(null);
        }
    }

    public void Refresh() {
        int c = 0;
        foreach (usercmd.RetRecallList.RecallUser d in UINetData.RecallList.Users) {
            // Counts entries with CallType above 2 (3, 4 or higher) and shows them against a fixed
            // 10, e.g. "(3/10)".
            if (d.CallType > 2) {
                c++;
            }
        }
        Title.text = LanguageManager.GetLanguage((object)4414) + string.Format("({0}/{1})", c, 10);
        // Shows the seconds left until CallPlayerEndTime, formatted by QQMath.GetOneTime; Update
        // keeps this label current.
        TimeTitle.text = LanguageManager.GetLanguage((object)4029) + ":" + QQMath.GetOneTime((UINetData.CallPlayerEndTime - System.DateTime.Now).TotalSeconds);
        if (RightButtonPanel.instance != null) {
            RightButtonPanel.instance.CheckCallPlayerOpen();
        }
    }

    private float ctime = 0f;
    private double endtime;

    private float pos;

    public override void Update() {
        for (int i = 0; i < ItemList.Count; i++) {
            // Takes the row's y plus the scroll view's y; rows outside -450..350 are deactivated,
            // so only rows near the view stay active.
            pos = Scroll.transform.localPosition.y + ItemList[i].transform.localPosition.y;
            if (pos > 350 || pos < -450) {
                if (ItemList[i].gameObject.activeInHierarchy) {
                    ItemList[i].gameObject.SetActive(false);
                }
            } else {
                if (!ItemList[i].gameObject.activeInHierarchy) {
                    ItemList[i].gameObject.SetActive(true);
                }
            }
        }
        // ctime is a one-second countdown that starts at 0, so the first refresh runs on the
        // second frame and then once per second.
        if (ctime < 0f) {
            endtime = (UINetData.CallPlayerEndTime - System.DateTime.Now).TotalSeconds;
            TimeTitle.text = LanguageManager.GetLanguage((object)4029) + ":" + QQMath.GetOneTime(endtime);
            ctime = 1f;
            // Less than half a second left counts as expired: the right button panel rechecks its
            // state and the popup closes.
            if (endtime < 0.5) {
                if (RightButtonPanel.instance != null) {
                    RightButtonPanel.instance.CheckCallPlayerOpen();
                }
                Close();
            }
        }
        ctime -= Time.deltaTime;
    }

    public override void Close() {
        base.Close();
        Debuger.Log("Close");
        // Clearing the static reference makes the next instance access create a fresh popup
        // instead of returning the destroyed one.
        CallPlayerPopUI.minstance = null;
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
