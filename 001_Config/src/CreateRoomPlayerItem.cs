/*
 * Each player slot in the room-creation popup renders either a filled or an empty state. A filled
 * slot shows name, gender, level and a leader badge. An empty slot's text and click depend on the
 * room type and on whether the local player leads. For the local player, an editable name field
 * replaces the level and game name, and submitting or randomising a name sends a rename request
 * once the name passes the check. Clicking a filled slot selects it in the popup, while clicking
 * an empty one changes team or adds a robot.
 */
using UnityEngine;
public class CreateRoomPlayerItem : MonoBehaviour
{
    UITexture Icon;
    UILabel Account;
    UISprite Sex;
    UILabel GameName;
    UIInput InputName;
    private LevelItem level;
    PlayerNameItem NameItem;
    GameObject Root; 
    GameObject SelectBack;
    GameObject NormalBack;
    GameObject EmptyBack;
    GameObject RoomHostGo;
    UILabel Emptylable;

    public usercmd.UserData curUserData; 
    public void Awake()
    { 
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Icon = r.ObjectList[0].GetComponent<UITexture>();
            Account = r.ObjectList[1].GetComponent<UILabel>(); 
            Sex = r.ObjectList[2].GetComponent<UISprite>(); 
            GameName = r.ObjectList[3].GetComponent<UILabel>();
            InputName = r.ObjectList[4].GetComponent<UIInput>();
            // Typed names are capped at 18 characters.
            InputName.characterLimit = 18;
            InputName.onSubmit.Clear();
            InputName.onSubmit.Add(new EventDelegate(OnNameChange));
            level = r.ObjectList[5].AddComponent<LevelItem>();

            r.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = IconClick;
            r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = RandomClick;
            SelectBack = r.ObjectList[9];
            NormalBack = r.ObjectList[11]; 
            NGUITools.AddMissingComponent<MyUIButtonListener>(NormalBack).onClick = NormalBackClick;
            EmptyBack = r.ObjectList[6];
            EmptyBack.AddComponent<MyUIButtonListener>().onClick = EmptyBackClick;
            Root = r.ObjectList[10];
            RoomHostGo = r.ObjectList[12];
            Emptylable = r.ObjectList[13].GetComponent<UILabel>();
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(r.ObjectList[14]);
        }
    }

    public void OnDisable()
    {
        if (Icon != null)
        { 
            Icon.mainTexture = null; 
        }
    }
    public  void SetInfo(usercmd.UserData info)
    {
        curUserData = info;
        EmptyBack.gameObject.SetActive(info == null);
        SelectBack.gameObject.SetActive(false);
        NormalBack.gameObject.SetActive(false);
        Root.SetActive(info != null);

        // In team rooms the empty label is left untouched.
        if (info == null && CreateRoomPopUI.curRoomType !=RoomType.Team )
        {
            if (CreateRoomPopUI.curRoomData.LeaderId == LocalDataManager.ID)
                Emptylable.text = LanguageManager.GetLanguage(4070);
            else
                Emptylable.text = LanguageManager.GetLanguage(4041);
        }

        if (info == null)
        {
            return;
        }



        NameItem.SetInfo(info.VipCard, info.VipLevel, info.Account, info.Icon, info.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)info.Sex);
        Vector3 pos = Account.transform.localPosition;

        // The local player's row moves the account label to y 0.1, while other rows, which also
        // show game name and level, place it at 10.875.
        if (info.UId == LocalDataManager.ID)
        {
            InputName.gameObject.SetActive(true);
            level.gameObject.SetActive(false);
            GameName.gameObject.SetActive(false);
            pos.y = 0.1f;
            // The name is not overwritten while the player is typing in the field.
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
            pos.y = 10.875f;
            GameName.text = LanguageManager.GetLanguage("103") + info.Name;
            level.SetInfo(info.Level, info.Scores);
            SelectBack.gameObject.SetActive(false);
            NormalBack.gameObject.SetActive(true);
        }
        Account.transform.localPosition = pos;

        RoomHostGo.SetActive(info.UId == CreateRoomPopUI.curRoomData.LeaderId);
    }


    public void IconClick(GameObject go)
    {
        if (curUserData != null && curUserData.UId != LocalDataManager.ID)
        {

            PlayerMiniInfoUIPanel.Show(curUserData.UId);
        }
    }

    float lastRandom = 0;
    public void RandomClick(GameObject go)
    {
        // Allows one randomisation per second of game time: a click 0.6 seconds after the last is
        // ignored.
        if (Time.time - lastRandom > 1)
        {
            lastRandom = Time.time;
            InputName.value = BaseGameNameUIPanel.GetName();
            OnNameChange();
        }
    }

    public void OnNameChange()
    {
        Debuger.Log("OnNameChange");
        string text = InputName.value;
        // Only names passing CheckInputPlayerName are sent; otherwise nothing is requested and the
        // field keeps the typed text.
        if (UICenter.CheckInputPlayerName(text))
        {
            InputName.value = text;
            NetworkUpdater.instance.ToReqRchgName(text);
        }
    }

    public void EmptyBackClick(GameObject go)
    {
        // Only empty slots react.
        if (curUserData != null) return;

        if (CreateRoomPopUI.curRoomType == RoomType.Team)
        {
            // In team rooms any player can move to the selected team; elsewhere only the leader
            // can fill an empty slot with a robot.
            CreateRoomPopUI.instance.ToChangeTeam((uint)CreateRoomPopUI.instance.curSelectTeamID);
        }
        else if(CreateRoomPopUI.curRoomData.LeaderId == LocalDataManager.ID)
        {
            CreateRoomPopUI.instance.ToAddRobot(); 
        }
    }

    public void NormalBackClick(GameObject go)
    {
        if (curUserData == null) return;

        // Hands this slot to the popup as the current player selection.
        CreateRoomPopUI.instance.SetCurPlayr(this);
    }
}
