/*
 * Shows a follow-suggestion popup, or skips it by calling the close callback right away. Show
 * checks the cached self-player info and requests suggested players before the panel is created.
 * Awake builds twelve hidden item slots from a template. SetInfo fills and reveals as many slots
 * as there are players. Confirming sends every nonzero follow ID in one batch request, marks the
 * popup as seen locally, and closes.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;
public class NewFriendPopPanel : BasePanel
{
    /// <summary>
    /// Static so both Show and Close can reach it; it is set to null after each call so it runs at
    /// most once per Show.
    /// </summary>
    private static System.Action OnClose;

    static NewFriendPopPanel instance = null;
    public static NewFriendPopPanel Instant { get { return instance; } }
    
    private static void Init()
    {
        if (instance == null)
        {
            GameObject obj = ResManager.GetGameObj("NewFriendPopPanel");
            obj.transform.parent = UICenter.instance.Root;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            instance = obj.AddComponent<NewFriendPopPanel>();
            LanguageManager.FilterUILable(obj.transform);
        }
    }

    /// <summary>
    /// show NewFriendPopPanel
    /// </summary>
    /// <param name="onclose">action</param>
    public static void Show(System.Action onclose = null)
    {
        OnClose = onclose;
        // With ten or more follows the popup never opens, and the caller continues through the
        // callback alone.
        if (UINetData.Instance.SelfPlayerDetailInfo != null && UINetData.Instance.SelfPlayerDetailInfo.FollowNum >= 10)
        {
            if (OnClose != null)
            {
                OnClose();
                OnClose = null;
            }
        }
        else
        {
            if (UINetData.Instance.SelfPlayerDetailInfo != null && UINetData.Instance.SelfPlayerDetailInfo.IsForceFollow == 0)
            {
                // The panel is created only when the request returns info without error.
                NetworkUpdater.instance.RetGetForceFollow((info, err) =>
                {
                    if (err == null && info != null)
                    {
                        Init();
                        instance.Open();
                        if (Instant != null)
                        {
                            Instant.SetInfo(info);
                        }
                    }
                    else if (OnClose != null)
                    {
                        OnClose();
                        OnClose = null;
                    }
                }, LocalDataManager.ID);
            }
            else
            {
                if (OnClose != null)
                {
                    OnClose();
                    OnClose = null;
                }
            }
           

        }
    }

    GameObject Item;
    private List<NewFriendItem> itemList = new List<NewFriendItem>();

    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            Item = reference.ObjectList[0];
            Item.SetActive(false);
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = AddGuanZhuHandler;
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = AddGuanZhuHandler;
            // Makes four columns by three rows; for example i = 5 gives column 1, row 1, so the
            // copy sits 207 to the right of and 157 below the template.
            for (int i = 0; i < 12; i++)
            {
                float x = (i % 4) * 207f;
                float y = (i / 4) * 157f;
                Vector3 vec = new Vector3(Item.transform.localPosition.x + x, Item.transform.localPosition.y - y, 0f);
                GameObject go = Instantiate(Item) as GameObject;
                go.name = i.ToString();
                go.transform.parent = Item.transform.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = vec;
                go.SetActive(true);
                // The item is active while the component is added, so Unity runs the component's
                // Awake now; it is then hidden until SetInfo reveals it.
                NewFriendItem ni = go.AddComponent<NewFriendItem>();
                itemList.Add(ni);
                go.SetActive(false);
            }
        }
    }

    private void AddGuanZhuHandler(GameObject go)
    {
        string str = string.Empty;
        if (itemList.Count > 0)
        {
            foreach (NewFriendItem item in itemList)
            {
                // Zero IDs are skipped; IDs 12, 0 and 34 build "|12|34", and the Substring below
                // trims that to "12|34".
                if (item.GetFollowID() != 0) 
                {
                    str += "|" + item.GetFollowID(); 
                }
            }
            if (str.Length > 0)
            {
                str = str.Substring(1);
            }
            NetworkUpdater.instance.BatchAddFollow((info, err) =>
                {
                    if (err == null && info != null)
                    {
                        if (info.RetFollow.Count > 0)
                        {//添加了
                            PopMessageUIItem.Show(4171);
                        }
                    }
                }, str, 1);
        }
        // Set locally, whatever the request returns, so a later Show takes the branch that skips
        // the popup.
        if (UINetData.Instance.SelfPlayerDetailInfo != null)
        {
            UINetData.Instance.SelfPlayerDetailInfo.IsForceFollow = 1;
        }
        Close();
    }

    public void SetInfo(RetGetForceFollow info)
    {
        // Players past the twelfth slot are ignored, and slots past the player count stay hidden.
        for (int i = 0; i < info.Players.Count;i++ )
        {
            if (itemList.Count > i)
            {
                itemList[i].SetInfo(info.Players[i]);
                itemList[i].gameObject.SetActive(true);
            }
        }
    }

    public  void Close()
    {
        // Unity treats the destroyed component as null, so a later Init builds a fresh panel.
        Destroy(this.gameObject);
        if (OnClose != null)
        {
            OnClose();
            OnClose = null;
        }
    }
}
