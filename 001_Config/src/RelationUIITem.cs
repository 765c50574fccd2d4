/*
 * One row of the relation lists: relations, fans, blacklist, bans and nearby users. The
 * constructor finds "Item_<index>/Info", attaches a RelationButton carrying the index, and
 * replaces the icon sprite with a circular UITexture. Each Set method hides Info for null data.
 * Otherwise it shows Info, stores the user id, downloads the avatar preferring PassIcon, and fills
 * name, remark, sex and state. The methods differ in the sign text, the level badge and the New
 * and Friend markers.
 */
using System;
using UnityEngine;

public class RelationUIItem:BaseItemUI
{
    /// <summary>
    /// Id of the user shown; SetBansList takes it from ToId, the other setters from Id, and it keys
    /// the remark lookup.
    /// </summary>
    public ulong ID;
    public UISprite Icon;
	public UITexture NIcon;
	public UILabel  UserName;
	public UILabel RemarkName;
	public UISprite Sex;
	public UILabel Sign;
	public UILabel State;
    public Transform Info;
    public LevelItem Level;
    public GameObject NewGO;
    public GameObject FriendGO;
	public RelationUIItem(Transform parentTrans,int index)
	{
		Transform target=Get(parentTrans,"Item_"+index);

		RelationButton button=Add<RelationButton>(target.gameObject);
		button.Button=RelationButton.ButtonType.Doom;
		button.Index=index;

		Info=Get(target,"Info");
		Icon = Get<UISprite>(Get(Info, "Icon"));
	
		int depth = Icon.depth;
		int w = Icon.width;
		GameObject obj = Icon.gameObject;
		// The sprite is destroyed and a texture is added on the same object so downloaded avatars
		// can be shown; depth carries over and the old width is used for both sides.
		GameObject.Destroy(Icon);
		NIcon = obj.AddComponent<UITexture>();
		NIcon.depth = depth;
		NIcon.width = w;
		NIcon.height = w;
		NIcon.shader = Shader.Find("Unlit/Transparent Colored Circle");

        UserName = Get<UILabel>(Get(Info, "UserName"));
        RemarkName = Get<UILabel>(Get(Info, "ReName"));
		Sex = Get<UISprite>(Get(Info, "Sex"));
		Sign = Get<UILabel>(Get(Info, "StateInfo"));
		State = Get<UILabel>(Get(Info, "State"));
        NewGO = Get(Info, "New").gameObject;
        FriendGO = Get(Info, "Friend").gameObject;

        Level = Get(Info, "LevelItem").gameObject.AddComponent<LevelItem>();
        // Level stays hidden except in SetNearList, which shows it.
        Level.gameObject.SetActive(false);
	}

	public string GetState(uint index)
	{
        // Maps state codes 0 to 6 to language keys; any other code falls back to the same text as
        // 0.
        switch (index)
        {
            case 0:
                return LanguageManager.GetLanguage("143");
            case 1:
                return LanguageManager.GetLanguage("263");
            case 2:
                return LanguageManager.GetLanguage("142");
            case 3:
                return LanguageManager.GetLanguage("111");
            case 4:
                return LanguageManager.GetLanguage("751");
            case 5:
                return LanguageManager.GetLanguage("750");
            case 6:
                return LanguageManager.GetLanguage("4200");
            default:
                return LanguageManager.GetLanguage("143");
        }
	}

    public void SetInfo(usercmd.RelationUser data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Level.gameObject.SetActive(false);
            Info.gameObject.SetActive(true);
            ID = data.Id;

            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)?data.PassIcon:data.Icon.ToString(), delegate(Texture2D tex)
            {
                NIcon.mainTexture = tex;
            });

            UserName.text = UICenter.Trim(data.Account,true);
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            // The remark comes from UINetData by user id, not from the relation data.
            RemarkName.text = UINetData.Instance.GetRemark(ID);
            Sign.text = GetSign(data.Msg);
            State.text = GetState(data.State);
            // The New marker follows IsNew == 1, and the Friend marker shows when RelType is 4.
            NewGO.SetActive(data.IsNew == 1);
            FriendGO.SetActive(data.RelType==4);
        }
    }

    string GetSign(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }

        // Sign text has the form time:configId or time:configId,extra. For example, "100:5" splits
        // into two parts, so the content of attention-talk config 5 is formatted with the
        // GetOldTime text for 100. "100:5,x" passes x as a further argument.
        string[] array = str.Split(new char[] { ':',',' });
        string t = string.Empty;
        string temp = string.Empty;

        if (array != null && array.Length >= 2)
        {
            int typeId = 0;
           // If the second part is not an integer, or there are fewer than two parts, the sign
           // stays empty.
           if( int.TryParse(array[1],out typeId))
           {
               temp = Config.ConfigManager.Instance.GetAttentionTalkConfig(int.Parse(array[1])).Content;
               t = QQMath.GetOldTime(uint.Parse(array[0]));
               if (array.Length == 2)
               {
                   t = LanguageManager.GetLanguage(temp, t);
               }
               else
               {
                   t = LanguageManager.GetLanguage(temp, t, array[2]);
               }
           }
        }

        return t;
    }

    public void SetFans(usercmd.RetFansList.FanUser data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Level.gameObject.SetActive(false);
            Info.gameObject.SetActive(true);
            ID = data.Id;
            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)?data.PassIcon:data.Icon.ToString(), delegate(Texture2D tex)
            {
                NIcon.mainTexture = tex;
            });

            UserName.text = UICenter.Trim(data.Account,true);
            RemarkName.text = UINetData.Instance.GetRemark(ID);
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            // Fan rows have no sign text.
            Sign.text = string.Empty;
            State.text = GetState(data.State);
            NewGO.SetActive(data.IsNew == 1);
            FriendGO.SetActive(data.RelType==4);
        }
    }

    public void SetBlackList(usercmd.RetBlackList.BlackUser data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Level.gameObject.SetActive(false);
            Info.gameObject.SetActive(true);
            ID=data.Id;
            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)?data.PassIcon:data.Icon.ToString(), delegate(Texture2D tex)
            {
                NIcon.mainTexture = tex;
            });
              RemarkName.text = UINetData.Instance.GetRemark(ID);
            UserName.text = UICenter.Trim(data.Account,true);
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            // The blacklist sign shows BeEatNum through language key 185.
            Sign.text =LanguageManager.GetLanguage("185",data.BeEatNum.ToString());
            State.text = GetState(data.State);
            NewGO.SetActive(false);
            FriendGO.SetActive(data.RelType==4);
        }
    }

    public void SetBansList(usercmd.RetBanInfoList.BanInfoMsg data)
    {
        if (data == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Level.gameObject.SetActive(false);
            Info.gameObject.SetActive(true);
            ID=data.ToId;

            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)?data.PassIcon:data.Icon.ToString(), delegate(Texture2D tex)
            {
                NIcon.mainTexture = tex;
            });

            RemarkName.text = UINetData.Instance.GetRemark(ID);
            UserName.text = UICenter.Trim(data.Account,true);
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            Sign.text = string.Empty;
            State.text = GetState(data.State);
            // Ban rows never show the New or Friend markers.
            NewGO.SetActive(false);
            FriendGO.SetActive(false);

        }
    }

    public void SetNearList(usercmd.RelationUser data,double lat,double lng)
    {
        if(data==null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Level.gameObject.SetActive(true);
            Info.gameObject.SetActive(true);
            ID=data.Id;
            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)?data.PassIcon:data.Icon.ToString(), delegate(Texture2D tex)
            {
                NIcon.mainTexture = tex;
            });
            UserName.text = UICenter.Trim(data.Account,true);
            Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
            RemarkName.text=UINetData.Instance.GetRemark(ID);
            Sign.text=string.Empty;
            // State shows the distance between the given coordinates and the user's, truncated to
            // int before formatting.
            State.text = QQMath.GetDistance((int)QQMath.GetDestance(lat, lng, data.Latitude, data.Longitude));
            // Only this list shows the level badge, filled from the user's level and score.
            Level.SetInfo(data.Level,data.Scores);
            NewGO.SetActive(false);
            FriendGO.SetActive(data.RelType==4);
        }
    }
}
