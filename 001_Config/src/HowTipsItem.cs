/*
 * A one-off hint pop-up. The static Show creates the panel if needed, opens it as the current
 * temporary pop panel and fills the title and text. When showignore is set a checkbox appears.
 * Closing with it ticked stores 1 in PlayerPrefs under the title text, and later Show calls with
 * the same title and showignore return at once.
 */
using UnityEngine;

public class HowTipsItem : BasePanel {

    private static HowTipsItem minstance;
    private UIReference r;
    private UILabel Title;
    private UILabel TextLable;
    private UISprite Back;
    private UIToggle IgnoreCheck;


    public static void Init()
    {
        if (minstance == null)
        {
            GameObject go = ResManager.GetGameObj("HowTipsItem");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            minstance = go.AddComponent<HowTipsItem>();
            // Passes the new panel's labels through the language filter.
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public override void Awake() {
        
        base.Awake();
        r = GetComponent<UIReference>();
        if (r != null) {
            Title = r.ObjectList[2].GetComponent<UILabel>();
            TextLable = r.ObjectList[3].GetComponent<UILabel>();
            // Slots 0 and 1 both close the pop-up.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { Close();};
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };

            Back = r.ObjectList[4].GetComponent<UISprite>();
            IgnoreCheck = r.ObjectList[5].GetComponent<UIToggle>();
        }
    }


    public override void Open()
    {
        base.Open();
        BasePanel.curPopTempPanel = this;
    }
    public override void Close() {
        if (IgnoreCheck.gameObject.activeInHierarchy && IgnoreCheck.value) {
            // The title text is the PlayerPrefs key, so hints with equal titles share one ignore
            // setting.
            PlayerPrefs.SetInt(Title.text, 1);
        }
        Destroy(this.gameObject);
       
    }

    public static void Show(string title, string text, bool showignore = false)
    {
        // Returns before Init, so an ignored hint never creates the panel.
        if(showignore && PlayerPrefs.GetInt(title,0) == 1)
        {
            return;
        }
        Init();
        minstance.Open();
        minstance.Title.text = title;
        minstance.TextLable.text = text;
        minstance.IgnoreCheck.gameObject.SetActive(showignore);
        minstance.Back.height = showignore ? 283 : 333;
    }
}
