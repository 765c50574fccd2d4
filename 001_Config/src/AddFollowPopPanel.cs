/*
 * Fetches a user's base info by id and, once it arrives, opens one popup with that user's icon,
 * account name, sex, level and a follow button. Show creates the panel through Init only after a
 * non-null reply, then sets ID and curBaseInfo before Open reads them. Awake binds the children by
 * UIReference index, and Open fills them. AddFollowClick sends the follow request and repaints
 * from the updated RelType. Close destroys the GameObject, so the next Show builds a new one.
 */
using UnityEngine;
using usercmd;

public class AddFollowPopPanel : BasePanel
{
    private static AddFollowPopPanel instance;

    public ulong ID;
    public RetUserBaseInfo curBaseInfo;


    public UITexture Icon;
    public UISprite Sex;
    public UILabel Name;

    public LevelItem Level;

    public UISprite AddFollowSprite;
    public UILabel AddFollowLable;

    private static void Init()
    {
        // A destroyed panel compares equal to null under Unity's ==, so a Show after Close
        // instantiates the prefab again.
        if (instance == null)
        {

            GameObject go = ResManager.GetGameObj("AddFollowPopPanel");

            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            instance = go.AddComponent<AddFollowPopPanel>();

            LanguageManager.FilterUILable(go.transform);

        }
    }

    public static void Show(ulong id)
    {

        NetworkUpdater.instance.GetUserBaseInfo((info, err) =>
        {
            // A null info leaves the panel unopened, with no message to the player.
            if (info != null)
            {
                Init();
                instance.ID = id;
                instance.curBaseInfo = info;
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
            // Indices run opposite to field order here: 0 is the name, 1 the sex sprite, 2 the
            // icon, and 3 receives a new LevelItem.
            Icon = refers.ObjectList[2].GetComponent<UITexture>();
            Sex = refers.ObjectList[1].GetComponent<UISprite>();
            Name = refers.ObjectList[0].GetComponent<UILabel>();
            Level = refers.ObjectList[3].AddComponent<LevelItem>();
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

        DXLoad.instance.DownLoadIcon((int)curBaseInfo.Icon, curBaseInfo.PassIcon, delegate(Texture2D text)
        {
            Icon.mainTexture = text;
        });
        Name.text = curBaseInfo.Account;
        Sex.spriteName = ResNameTool.GetSex((int)curBaseInfo.Sex);

        // RelType 1 or 3 selects "bg_yuanlv" with text 211; every other value selects "bg_yuanlvg"
        // with text 238.
        AddFollowSprite.spriteName = curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3 ? "bg_yuanlv" : "bg_yuanlvg";
        AddFollowLable.text = LanguageManager.GetLanguage(curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3 ? 211 : 238);

        Level.SetInfo(curBaseInfo.Level, curBaseInfo.Scores);
    }

    public void AddFollowClick(GameObject go)
    {

        // Only RelType 1 or 3 sends HttpAddFollow with the user id and 1; other values show
        // message 4178 without a request.
        if (curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3)
        {
            if (curBaseInfo != null)
            {
                NetworkUpdater.instance.HttpAddFollow((err) =>
                {
                    if (err.RetCode == 0)
                    {
                       
                        PopMessageUIItem.Show(240);
                        // Setting 4 moves the local state out of the 1/3 branch, so the button
                        // repaints with text 238 and a repeat click shows 4178.
                        curBaseInfo.RelType = 4;
                        AddFollowSprite.spriteName = curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3 ? "bg_yuanlv" : "bg_yuanlvg";
                        AddFollowLable.text = LanguageManager.GetLanguage(curBaseInfo.RelType == 1 || curBaseInfo.RelType == 3 ? 211 : 238);

                        // Reloads the relation list only while that panel is current, so the list
                        // reflects the new follow.
                        if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
                        {
                            RelationPanel.Instance.ToReQuestData();
                        }
                    }
                }, curBaseInfo.Id, 1);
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
