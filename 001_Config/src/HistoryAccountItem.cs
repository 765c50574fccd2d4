/*
 * One entry in a saved-account list. SetInfo stores the id, key and data, shows the key and wires
 * the select and delete callbacks, while SetSelect toggles the selection mark.
 */
using UnityEngine;

public class HistoryAccountItem : MonoBehaviour {

    public string  id { get; private set; }
    public string key { get; private set; }
    public string data { get; private set; }
    private UISprite IsSelect;
    private UILabel Content;
    private UIReference r;
    
    public void Awake() {
        Init();
    }

    /// <summary>
    /// Binding runs only once, guarded by r, and is repeated from SetInfo and SetSelect so they
    /// work even if called before Awake.
    /// </summary>
    private void Init()
    {
        if(r == null)
        {
            r = GetComponent<UIReference>();
            Content = r.ObjectList[0].GetComponent<UILabel>();
            IsSelect = r.ObjectList[1].GetComponent<UISprite>();

        }

    }

	public void SetInfo (string id, string key, string data,MyUIButtonListener.VoidDelegate Select,MyUIButtonListener.VoidDelegate Delete) {
        Init();
        this.id = id;
        this.key = key;
        this.data = data;
        if(Content == null)
        {
            return;
        }
        Content.text = key;

        // AddMissingComponent reuses an existing listener, so each call replaces the earlier
        // callbacks.
        NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[2]).onClick = Select;
        NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[3]).onClick = Delete;

        //if不是当前账户且非本地账户则删除，否则隐藏删除按钮
        if (string.IsNullOrEmpty(id) || key.Equals(LocalDataManager.PlayerAccount) || key.ToLower().Contains("bob")) {
            r.ObjectList[3].SetActive(false);
        }
    }

    public void SetSelect(bool isselect)
    {
        Init();
        IsSelect.enabled = isselect;
    }
}
