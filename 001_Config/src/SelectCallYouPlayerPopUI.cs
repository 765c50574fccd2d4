/*
 * Shows a popup that lists players from UINetData.RecallList.Calleds, lets the user pick one and
 * reports the choice to the server. Show sets the list before Open, which clones a hidden template
 * row under a grid for each entry; Update hides rows far from view. Selection is shared through
 * the static SelectAction delegate. Every row subscribes to it, and pressing any row's button
 * invokes all rows' handlers: the pressed row toggles itself and selectUser, and the others reset.
 * Sending and confirmed closing both end in SetRecallUser, which sends the selected id, or 0 when
 * nothing is chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class CallYouPlayerItem : MonoBehaviour {
    UIReference r;
    public Transform mParent;
    Transform SelfTrans;
    GameObject SelfObj;
    UILabel Name;
    UITexture Icon;
    UISprite Back;
    UISprite Sex;

    GameObject SelectBtn;

    UISprite IsSelect;
    UISprite IsOnline;

    public void Awake() {
        SelfTrans = transform;
        SelfObj = gameObject;
        // The grandparent is used for culling; for rows added under the grid it is the grid's
        // parent.
        mParent = SelfTrans.parent.parent;

        if (r == null) {
            r = GetComponent<UIReference>();
            Back = r.Get<UISprite>(0);
            Icon = r.Get<UITexture>(1);
            Icon.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = OnClickIcon;
            Sex = r.Get<UISprite>(2);
            Name = r.Get<UILabel>(3);

            // Static delegate shared by all rows; closing the popup sets it to null, so rows built
            // later do not join old handlers.
            SelectAction += OnSelectClick;
            SelectBtn = r.ObjectList[4];
            SelectBtn.AddMissingComponent<MyUIButtonListener>().onClick = delegate (GameObject obj) {
                SelectAction(obj);
            };
            IsSelect = r.Get<UISprite>(5);
            IsOnline = r.Get<UISprite>(6);
        }
    }

    public void UpdateActive() {
        // The row is deactivated when its y plus the grandparent's y goes beyond plus or minus
        // 1200.
        if (mParent.localPosition.y + SelfTrans.localPosition.y > 1200 || mParent.localPosition.y + SelfTrans.localPosition.y < -1200) {
            if (SelfObj.activeSelf) {
                SelfObj.SetActive(false);
            }
        } else {
            if (!SelfObj.activeSelf) {
                SelfObj.SetActive(true);
            }
        }
    }

    public static Action<GameObject> SelectAction;
    RetRecallList.RecalledUser Info;
    public void SetInfo(RetRecallList.RecalledUser Info) {
        if (Info == null) {
            return;
        }
        this.Info = Info;
        // The icon arrives through a callback and is set when the download finishes; the other
        // fields are set at once.
        DXLoad.instance.DownLoadIcon((int)Info.Icon, Info.PassIcon, delegate (Texture2D tex) {
            Icon.mainTexture = tex;
        });
        Name.text = Info.Account;
        IsOnline.enabled = false;
        Sex.spriteName = ResNameTool.GetSex((int)Info.Sex);
    }

    public void OnClickIcon(GameObject go) {
        if (Info == null) {
            return;
        }
        // A player with Id 0 opens no info panel.
        if (Info.Id == 0) {
            return;
        }
        PlayerMiniInfoUIPanel.Show(Info.Id);
    }

    /// <summary>
    /// 选择点击
    /// </summary>
    /// <param name="go"></param>
    public void OnSelectClick(GameObject go) {
        if (Info == null) {
            return;
        }
        // Every subscribed row gets this call, and only the row whose button was pressed toggles;
        // pressing it twice selects and then clears selectUser. The other rows show the unselected
        // colour, so at most one row looks selected.
        if (go == SelectBtn) {
            if (SelectCallYouPlayerPopUI.Instance.selectUser == Info) {
                Back.color = new Color32(177, 195, 153, 255);
                IsSelect.enabled = false;
                SelectCallYouPlayerPopUI.Instance.selectUser = null;
            } else {
                Back.color = new Color32(133, 156, 114, 255);
                IsSelect.enabled = true;
                SelectCallYouPlayerPopUI.Instance.selectUser = Info;
            }
        } else {
            Back.color = new Color32(177, 195, 153, 255);
            IsSelect.enabled = false;
        }
    }

}

/// <summary>
/// 选择回归玩家
/// </summary>
public class SelectCallYouPlayerPopUI : BaseUIPopPanel {
    static SelectCallYouPlayerPopUI instance;
    public static SelectCallYouPlayerPopUI Instance {
        get {
            if (instance == null) {
                GameObject g = ResManager.GetGameObj("SelectCallYouPlayerPopUI");
                g.transform.parent = UICenter.instance.Root;
                g.transform.localPosition = Vector3.zero;
                g.transform.localScale = Vector3.one;
                instance = g.AddComponent<SelectCallYouPlayerPopUI>();
                LanguageManager.FilterUILable(g.transform);
            }
            return instance;
        }
    }

    public static void Show() {
        // Must be set before Open, which builds one row for each entry of this list.
        Instance.RecalledUserList = UINetData.RecallList.Calleds;
        Instance.Open();
    }

    public static void Hide() {
        if (Instance != null) {
            Instance.Close();
        }
    }

    CallYouPlayerItem mCallYouPlayerItem;
    UIScrollView mUIScrollView;
    UIGrid mUIGrid;

    public override void Awake() {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        ItemList = new List<CallYouPlayerItem>();
        if (r != null) {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = this.CloseClick;
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = this.CloseClick;
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = this.SendClick;
            // Template row, kept hidden; Open clones it for each entry.
            mCallYouPlayerItem = r.ObjectList[3].AddMissingComponent<CallYouPlayerItem>();
            mCallYouPlayerItem.gameObject.SetActive(false);
            mUIGrid = r.ObjectList[4].GetComponent<UIGrid>();
            mUIScrollView = r.ObjectList[5].GetComponent<UIScrollView>();
        }
    }
    public override void Update() {
        base.Update();
        for (int i = 0; i < ItemList.Count; i++) {
            ItemList[i].UpdateActive();
        }
    }

    List<CallYouPlayerItem> ItemList;

    public override void Open() {
        base.Open();
        CallYouPlayerItem item;
        for (int i = 0; i < RecalledUserList.Count; i++) {
            // NGUITools.AddChild places each clone under the grid, and Reposition afterwards lays
            // them out.
            item = NGUITools.AddChild(mUIGrid.gameObject, mCallYouPlayerItem.gameObject).GetComponent<CallYouPlayerItem>();
            item.gameObject.SetActive(true);
            item.SetInfo(RecalledUserList[i]);
            ItemList.Add(item);
        }
        mUIGrid.Reposition();
    }

    public override void Close() {
        base.Close();
        UnityEngine.Object.Destroy(this.gameObject);
        // Clears the subscriptions of all rows.
        CallYouPlayerItem.SelectAction = null;
    }

    List<RetRecallList.RecalledUser> RecalledUserList;

    private void CloseClick(GameObject obj) {
        // Confirming the close clears the selection and still notifies the server, sending id 0.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage((object)4427), delegate () {
            selectUser = null;
            SetRecallUser();
        }, null, false);
    }

    private void SendClick(GameObject obj) {
        if (selectUser == null) {
            // With no selection only a message is shown and nothing is sent.
            PopMessageUIItem.Show((int)4419);
        } else {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage((object)4420, selectUser.Account), delegate () {
                SetRecallUser();
            }, null, false);
        }
    }

    public RetRecallList.RecalledUser selectUser;

    /// <summary>
    /// 通知服务器设置召回你的玩家
    /// </summary>
    private void SetRecallUser() {
        // An id of 0 stands for no chosen player.
        ulong id = 0;
        if (selectUser == null) {
            id = 0;
        } else {
            id = selectUser.Id;
        }
        NetworkUpdater.instance.SetRecallUser(delegate (RetErrorMsg err) {
            // The popup shows a message and closes only on RetCode 0; on any other code it stays
            // open.
            if (err.RetCode == (uint)0) {
                PopMessageUIItem.Show((int)4429);
                Close();
            }
        }, id);
    }

}
