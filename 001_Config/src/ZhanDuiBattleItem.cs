/*
 * One seat in a room roster, filled by SetInfo with a UserData or with null for an empty seat. The
 * local player's seat shows an editable name field with a random-name button; other seats show
 * name, level and a click that opens player info. Clicking an empty seat either changes team in
 * Team rooms or, for the room leader, adds a robot.
 */
using UnityEngine;
using usercmd;

public class ZhanDuiBattleItem : MonoBehaviour
{
    private UITexture Icon;
    private UILabel Account;
    private UISprite Sex;
    private UILabel GameName;
    private UIInput InputName;
    private LevelItem level;

    private GameObject Root;
    private GameObject SelectBack;
    private GameObject NormalBack;
    private GameObject EmptyBack;
    private GameObject RoomHostGo;

    private UILabel Emptylable;

    public UserData curUserData;

    private float lastRandom = 0;

    /// <summary>
    /// SetInfo and the click handlers rely on the fields assigned here, so the object needs a
    /// UIReference whose ObjectList order matches these slots.
    /// </summary>
    public void Awake()
    {
        UIReference re = GetComponent<UIReference>();
        if (re != null)
        {
            Icon = re.ObjectList[0].GetComponent<UITexture>();
            Account = re.ObjectList[1].GetComponent<UILabel>();
            Sex = re.ObjectList[2].GetComponent<UISprite>();
            GameName = re.ObjectList[3].GetComponent<UILabel>();
            InputName = re.ObjectList[4].GetComponent<UIInput>();
            // Limits name input to 18 characters.
            InputName.characterLimit = 18;
            InputName.onSubmit.Clear();
            InputName.onSubmit.Add(new EventDelegate(OnNameChange));
            level = re.ObjectList[5].AddComponent<LevelItem>();
            re.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = IconClick;
            re.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = RandomClick;
            SelectBack = re.ObjectList[9];
            NormalBack = re.ObjectList[11];

            EmptyBack = re.ObjectList[6];
            EmptyBack.AddComponent<MyUIButtonListener>().onClick = EmptyBackClick;

            Root = re.ObjectList[10];

            RoomHostGo = re.ObjectList[12];

            Emptylable = re.ObjectList[13].GetComponent<UILabel>();
        }
    }

    public void OnDisable()
    {
        if (Icon != null)
        {
            // Dropping the texture while the seat is disabled lets SetInfo load a fresh one later.
            Icon.mainTexture = null;
        }
    }

    public void SetInfo(UserData info)
    {
        curUserData = info;
        EmptyBack.gameObject.SetActive((info == null));
        SelectBack.gameObject.SetActive(false);
        NormalBack.gameObject.SetActive(false);
        Root.SetActive(info!=null);

        // The empty-seat text is set only outside Team rooms: 4070 for the room leader and 4041
        // for anyone else.
        if (info == null && CreateRoomPopUI.curRoomType != RoomType.Team)
        {
            if (CreateRoomPopUI.curRoomData.LeaderId == LocalDataManager.ID)
            {
                Emptylable.text = LanguageManager.GetLanguage(4070);
            }
            else
            {
                Emptylable.text = LanguageManager.GetLanguage(4041);
            }
        }

        if (info == null)
        {
            return;
        }

        // Uses PassIcon when it is not empty, otherwise the numeric Icon as a string; the callback
        // assigns the texture whenever the download completes.
        DXLoad.instance.DownLoadTexture(string.IsNullOrEmpty(info.PassIcon) ? info.Icon.ToString() : info.PassIcon, (tex) => { Icon.mainTexture = tex; }, null);
        Account.text = info.Account;
        Sex.spriteName = ResNameTool.GetSex((int)info.Sex);

        Vector3 p = Account.transform.localPosition;
        if (info.UId == LocalDataManager.ID)
        {
            InputName.gameObject.SetActive(true);
            level.gameObject.SetActive(false);
            GameName.gameObject.SetActive(false);
            p.y = 0.1f;
            // Keeps text the user is still typing from being overwritten when the seat refreshes.
            if (!InputName.isSelected)
            {
                InputName.value = LocalDataManager.PlayerName;
            }

            SelectBack.gameObject.SetActive(true);
            NormalBack.gameObject.SetActive(false);
        }
        else
        {
            InputName.gameObject.SetActive(false);
            level.gameObject.SetActive(true);
            GameName.gameObject.SetActive(true);
            // The label's y position differs by row type, 0.1 for the local player and 10.875 for
            // others, to fit the different layouts.
            p.y = 10.875f;
            GameName.text = LanguageManager.GetLanguage("103") + info.Name;
            level.SetInfo(info.Level, info.Scores);

            SelectBack.gameObject.SetActive(false);
            NormalBack.gameObject.SetActive(true);
        }
        Account.transform.localPosition = p;

        RoomHostGo.SetActive(info.UId == CreateRoomPopUI.curRoomData.LeaderId);
    }

    public void IconClick(GameObject go)
    {
        if (curUserData != null && curUserData.UId != LocalDataManager.ID)
        {
            PlayerMiniInfoUIPanel.Show(curUserData.UId);
        }
    }

    public void RandomClick(GameObject go)
    {
        // Allows at most one random name per second. The name is also sent at once through
        // OnNameChange.
        if (Time.time - lastRandom > 1f)
        {
            lastRandom = Time.time;
            InputName.value = BaseGameNameUIPanel.GetName();
            OnNameChange();
        }
    }

    public void OnNameChange()
    {
        Debuger.Log("OnNameChange");
        string name = InputName.value;

        // The name is sent to the server only if it passes CheckInputPlayerName.
        if (UICenter.CheckInputPlayerName(name))
        {
            InputName.value = name;
            NetworkUpdater.instance.ToReqRchgName(name);
        }
    }

    public void EmptyBackClick(GameObject go)
    {
        // Only empty seats react to this click.
        if (curUserData != null)
        {
            return;
        }
        if (CreateRoomPopUI.curRoomType == RoomType.Team)
        {
            CreateRoomPopUI.instance.ToChangeTeam((uint)CreateRoomPopUI.instance.curSelectTeamID);
        }
        else
        {
            if (CreateRoomPopUI.curRoomData.LeaderId == LocalDataManager.ID)
            {
                CreateRoomPopUI.instance.ToAddRobot();
            }
        }

    }

}
