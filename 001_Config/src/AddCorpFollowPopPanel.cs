/*
 * Looks up a corp by id over the network and, once info arrives, opens one popup with the corp's
 * icon, level frame, name, max cups and a follow button. Show fetches first, then creates the
 * panel through Init and sets ID and curInfo before Open reads them. Awake binds the children by
 * UIReference index, and Open paints them from curInfo. AddFollowClick posts the fans request and
 * repaints the button from the updated IsFans. Close destroys the whole GameObject, so each Show
 * after a Close builds a new panel.
 */
using UnityEngine;
using usercmd;

public class AddCorpFollowPopPanel : BasePanel
{
    private static AddCorpFollowPopPanel instance;

    public ulong ID;
    public CorpInfo curInfo;


    public UITexture Icon;
    public UITexture IconBox;
    public UILabel Name;
    public UILabel Cups;


    public UISprite AddFollowSprite;
    public UILabel AddFollowLable;

    private static void Init()
    {
        // Unity's == reports a destroyed component as null, so after Close has destroyed the panel
        // this builds a fresh one from the prefab.
        if (instance == null)
        {
            
            GameObject go = ResManager.GetGameObj("AddCorpFollowPopPanel");
                
                go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
                
                // AddComponent on an active object runs Awake here, so the children are bound
                // before Show assigns curInfo and calls Open.
                instance = go.AddComponent<AddCorpFollowPopPanel>();
                
                LanguageManager.FilterUILable(go.transform);

        }
    }

    public static void Show(ulong id)
    {

        NetworkUpdater.instance.GetCorpInfo((info, err) =>
        {
            // A null info leaves the panel unopened and gives no message.
            if (info != null)
            {
                Init();
                instance.ID = id;
                instance.curInfo = info;
                instance.Open();
            }
        }, id);
    }

    public override void Awake()
    {
        base.Awake();

        UIReference refers = GetComponent<UIReference>();
        if (refers != null)
        {
            Icon = refers.ObjectList[0].GetComponent<UITexture>();
            IconBox = refers.ObjectList[1].GetComponent<UITexture>();
            // Indices are not in field order: 2 is the cup label and 3 the name label.
            Name = refers.ObjectList[3].GetComponent<UILabel>();
            Cups = refers.ObjectList[2].GetComponent<UILabel>();
            AddFollowSprite = refers.ObjectList[4].GetComponent<UISprite>();
            AddFollowLable = refers.ObjectList[5].GetComponent<UILabel>();

            refers.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = AddFollowClick;

            refers.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };

            refers.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };
        }
    }

    public override void Open()
    {
        curPopTempPanel = this;

        base.Open();

        // The frame texture name is built from the level, so level 3 loads "zdbox_3".
        IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + curInfo.Level);

        DXLoad.instance.DownLoadZhanDuiIcon(curInfo.ClassicLogo, curInfo.Logo, delegate(Texture2D text)
        {
            Icon.mainTexture = text;
        });

        Name.text = curInfo.Name;
        Cups.text = curInfo.MaxCups.ToString();

        // IsFans 0 selects "bg_yuanlv" with text 211; any other value selects "bg_yuanlvg" with
        // text 238, the same mapping AddFollowClick reapplies.
        AddFollowSprite.spriteName = curInfo.IsFans == 0 ? "bg_yuanlv" : "bg_yuanlvg";
        AddFollowLable.text = LanguageManager.GetLanguage(curInfo.IsFans == 0 ? 211 : 238);
    }

    public void AddFollowClick(GameObject go)
    {

        // Only IsFans 0 sends the request; otherwise message 4178 is shown and nothing is sent.
        if (curInfo.IsFans == 0)
        {
            if (curInfo != null)
            {
                NetworkUpdater.instance.HttpFansCorp(true, curInfo.CorpId, (err) =>
                {
                    if (err.RetCode == 0)
                    {

                        PopMessageUIItem.Show(240);
                        // Marks the corp as followed locally, so a second click takes the 4178
                        // branch without another request.
                        curInfo.IsFans = 1;

                        AddFollowSprite.spriteName = curInfo.IsFans == 0 ? "bg_yuanlv" : "bg_yuanlvg";
                        AddFollowLable.text = LanguageManager.GetLanguage(curInfo.IsFans == 0 ? 211 : 238);
                    }
                });
            }
        }
        else
        {
            PopMessageUIItem.Show(4178);
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(this.gameObject);
    }


}
