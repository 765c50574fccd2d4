/*
 * Server picker popup: it builds one row per entry of ServerConfig.Get(), highlights the stored
 * LocalDataManager.Server, and pings each server to label it with a delay and a colour rating.
 * Clicking a row only moves the highlight through SetSelectServer; the confirm button calls
 * ChangeServer, which reads the highlight back from each row's marker and stores the new key. The
 * config dictionary is shared by the row builder, the confirm step and the pings. When no server
 * is stored yet, the first server whose check answers "1" is adopted and a login is requested.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Config.ConfigObj;

/// <summary>
/// 服务器选择界面脚本
/// </summary>
public class ServerListPopPanel : BaseUIPopPanel
{
    #region Pop参数
    public static ServerListPopPanel Instance;
    List<ServerListItem> serverItemList = new List<ServerListItem>();
    /// <summary>
    /// 自己的游戏对象
    /// </summary>
    private GameObject m_gameObject;
    float lastY;
    GameObject serverItem;
    #endregion

    public override void Awake()
    {
        base.Awake();

        Instance = this;
        m_gameObject = base.gameObject;
        var pf = base.GetComponent<UIReference>();
        if (pf != null)
        {
            // ObjectList order: 0 and 1 close, 2 confirm, 3 the row template, which stays hidden
            // and is cloned once per server.
            pf.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            pf.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            pf.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = SelectServerHandler;
            serverItem = pf.ObjectList[3];
            serverItem.SetActive(false);
            // Starting 55 above the template puts the first clone at the template's own height.
            lastY = serverItem.transform.localPosition.y + 55f;
        }
    }

    public override void Open()
    {
        base.Open();
        InitServerList();

        // Pinging starts 0.2 after opening (the Loom delay argument), once the rows exist.
        Loom.QueueOnMainThread(() => 
        {
            ServerCheck();
        }, 0.2f);
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 初始化服务器列表
    /// </summary>
    private void InitServerList()
    {
        config = ServerConfig.Get();
        // A missing or empty config returns early and leaves any rows from a previous Open in
        // place.
        if (config == null || config.Count == 0)
        {
            return;
        }
        foreach (var oldItem in serverItemList)
        {
            GameObject.Destroy(oldItem.gameObject);
        }
        serverItemList.Clear();
        // Rows step down 55 units each: a template at y 100 puts clones at 100, 45, -10.
        lastY = serverItem.transform.localPosition.y + 55f;
        foreach (var serKey in config.Keys)
        {
            // Row text is the key looked up in LanguageManager; the raw key is kept for selection
            // and pings.
            string state = LanguageManager.GetLanguage(serKey);
            string key = serKey;
            GameObject serverItemGO = GameObject.Instantiate(serverItem) as GameObject;
            serverItemGO.transform.parent = serverItem.transform.parent;
            serverItemGO.transform.localScale = Vector3.one;
            serverItemGO.transform.localPosition = Vector3.up * (lastY - 55f);
            lastY = serverItemGO.transform.localPosition.y;
            serverItemGO.SetActive(true);
            var serItem = serverItemGO.AddComponent<ServerListItem>();
            serItem.SetName(state);
            serItem.SetKey(key);
            serverItemList.Add(serItem);
        }

        // Highlights the row matching the stored server; no row is highlighted if none matches.
        SetSelectServer(LocalDataManager.Server);
    }

    /// <summary>
    /// 设置选择服务器
    /// </summary>
    /// <param name="_keyValue"></param>
    private void SetSelectServer(string _keyValue)
    {
        // Exactly the rows whose key equals _keyValue are highlighted and every other row is
        // cleared.
        foreach (var item in serverItemList)
        {
            if (item.KeyValue == _keyValue)
            {
                item.IsShowSelect(true);
            }
            else
            {
                item.IsShowSelect(false);
            }
        }
    }

    /// <summary>
    /// 点击确认修改服务器
    /// </summary>
    /// <param name="go"></param>
    private void SelectServerHandler(GameObject go)
    {
        ChangeServer();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    /// <summary>
    /// 修改服务器IP
    /// </summary>
    private void ChangeServer()
    {
        // The selected row is found by its active marker; the first one that differs from the
        // stored server refreshes the server URL, is saved and ends the loop. Confirming the
        // current server changes nothing.
        foreach (var item in serverItemList)
        {
            if (item.selectLabelGO != null && item.selectLabelGO.activeInHierarchy && config != null && !LocalDataManager.Server.Equals(item.KeyValue))
            {
                NetworkUpdater.RefreshSeverUrl(item.KeyValue);
                LocalDataManager.Server = item.KeyValue;
                return;
            }
        }
    }

    /// <summary>
    /// 检测服务器
    /// </summary>
    private void ServerCheck()
    {
        // Skips pinging if the panel was closed before the delay ran out.
        if (m_gameObject != null && !m_gameObject.activeInHierarchy)
        {
            return;
        }

        System.Action<NetSever> call = (ns) =>
        {
            string log = LanguageManager.GetLanguage(ns.Key);
            // A delay below 50 rates 0, below 300 rates 1, otherwise 2; a failed check (Best 0)
            // moves it one step worse, capped at 2. Example: delay 120 with Best 1 gives 1, delay
            // 30 with Best 0 also gives 1, and delay 400 with Best 0 stays 2.
            int level = 0; //0/1/2 绿/黄/红
            if (ns.delay < 50)
            {
                level = 0;
            }
            else if (ns.delay < 300)
            {
                level = 1;
            }
            else
            {
                level = 2;
            }
            if (ns.Best == 0)
            {
                level = Mathf.Clamp(level + 1, 0, 2);
            }
            // The dot uses NGUI colour markup closed by [-], so only the dot is tinted.
            switch (level)
            {
                case 0:
                    {
                        log = log + "[00FF00]●[-]";
                        break;
                    }
                case 1:
                    {
                        log = log + "[FFFF00]●[-]";
                        break;
                    }
                case 2:
                    {
                        log = log + "[FF0000]●[-]";
                        break;
                    }
            }
            // The rating picks language key 279, 280 or 281 for the text in brackets after the
            // delay.
            level = level + 279;
            ns.Item.SetName(log + ns.delay + "MS(" + LanguageManager.GetLanguage(level + "") + ")");
        };

        int count = 0;
        foreach (var serverItem in serverItemList)
        {
            // count gives each row its index, which PingToSever uses to stagger the start.
            StartCoroutine(PingToSever(count, serverItem.KeyValue, serverItem, call));
            ++count;
        }
    }


    private IEnumerator PingToSever(int id, string key, ServerListItem item, System.Action<NetSever> ac)
    {
        yield return new WaitForEndOfFrame();
        // Requests start id × Time.deltaTime seconds apart, and timing begins only after that
        // wait.
        yield return new WaitForSeconds(id * Time.deltaTime);

        System.DateTime curtime = System.DateTime.Now;
        int rewrite = 0;

        WWW wsever = new WWW(NetworkUpdater.GetCheckDelayURL(config[key].game));
        yield return wsever;
        // Only a reply with no error whose text is exactly "1" counts as reachable.
        if (wsever.error == null && wsever.text != null && wsever.text.Equals("1"))
        {
            rewrite = 1;

            // Pings run side by side, so with no stored server the first reachable reply sets
            // LocalDataManager.Server and sends the login; later replies see a non-empty value and
            // skip this.
            if (LocalDataManager.Server.Length == 0)
            {
                LocalDataManager.Server = key;
                NetworkUpdater.RefreshSeverUrl(key);

                NetworkUpdater.instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount, null, null, 0, true);
            }
        }

        wsever.Dispose();

        if (ac != null)
        {
            // The callback runs for failures too. delay is elapsed milliseconds divided by 7 and
            // truncated: 700 ms gives 100, which rates 1.
            ac(new NetSever(key, id, (int)((System.DateTime.Now - curtime).TotalMilliseconds / 7f), rewrite, item));
        }
    }

    #region 服务器列表Item
    /// <summary>
    /// Row component holding a name label, a selection marker and the row's own sprite as
    /// background; tapping a row only calls SetSelectServer on the static Instance.
    /// </summary>
    class ServerListItem : BaseUIItem
    {
        public UILabel serverNameLabel;
        public string KeyValue;
        public GameObject selectLabelGO;
        public UISprite selectBGSp;

        ServerListPopPanel parentSelf;

        public override void Awake()
        {
            base.Awake();
            UIReference pf = this.GetComponent<UIReference>();
            if (pf != null)
            {
                this.serverNameLabel = pf.ObjectList[0].GetComponent<UILabel>();
                this.selectLabelGO = pf.ObjectList[1];
                this.selectBGSp = this.GetComponent<UISprite>();
                this.gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
                {
                    if (ServerListPopPanel.Instance != null)
                    {
                        ServerListPopPanel.Instance.SetSelectServer(KeyValue);
                    }
                };
            }
        }

        /// <summary>
        /// 设置ServerName显示
        /// </summary>
        public void SetName(string nameStr)
        {
            this.serverNameLabel.text = nameStr;
        }

        /// <summary>
        /// 设置服务器名称
        /// </summary>
        /// <param name="_keyValue"></param>
        public void SetKey(string _keyValue)
        {
            this.KeyValue = _keyValue;
        }

        /// <summary>
        /// 显示 选择 当前服务器
        /// </summary>
        public void IsShowSelect(bool isshow)
        {
            // The marker's active state doubles as the selection record that ChangeServer reads.
            if (isshow)
            {
                selectBGSp.spriteName = "xuanze_2";
                serverNameLabel.color = new Color(133f / 255f, 156f / 255f, 114f / 255f);
                selectLabelGO.SetActive(true);
            }
            else
            {
                selectBGSp.spriteName = "xjm_6";
                serverNameLabel.color = new Color(248f / 255f, 255f / 255f, 224f / 255f);
                selectLabelGO.SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// Server entries by key, filled by InitServerList and read by ChangeServer and PingToSever.
    /// </summary>
    private Dictionary<string, Config.ConfigObj.ServerConfig> config;

    /// <summary>
    /// One ping result: Best is 1 when the check returned "1", else 0; Item is the row to relabel.
    /// </summary>
    class NetSever
    {
        public string Key;
        public int ID;
        public int delay;
        public int Best;

        public ServerListItem Item;
        public NetSever(string key, int id, int time, int b, ServerListItem item)
        {
            Key = key;
            ID = id;
            delay = time;
            Best = b;

            Item = item;
        }
    }
}
