/*
 * Fills one row of the nearby-rooms list from a RetRoom, and joins the room's owner when the row
 * is tapped. Awake binds the labels by index, so it must run before SetInfo, and the enter button
 * does nothing until a room has been set.
 */
using UnityEngine;
using usercmd;


public class NearRoomItem : MonoBehaviour
{
    private UILabel roomNameLabel;
    private UISprite sexSp;
    private UILabel nameLabel;
    private UILabel moshiLabel;
    private UILabel renshuLabel;
    private UILabel juliLabel;
    private UILabel passwordLabel;
    private GameObject enterRoomBtn;
    private RetRoom currRoom;
    public void Awake()
    {
        UIReference init = this.GetComponent<UIReference>();
        if (init != null)
        {
            roomNameLabel = init.ObjectList[0].GetComponent<UILabel>();
            sexSp = init.ObjectList[1].GetComponent<UISprite>();
            nameLabel = init.ObjectList[2].GetComponent<UILabel>();
            moshiLabel = init.ObjectList[3].GetComponent<UILabel>();
            renshuLabel = init.ObjectList[4].GetComponent<UILabel>();
            juliLabel = init.ObjectList[5].GetComponent<UILabel>();
            passwordLabel = init.ObjectList[6].GetComponent<UILabel>();
            enterRoomBtn = init.ObjectList[7];
            enterRoomBtn.AddComponent<MyUIButtonListener>().onClick = EnterRoomHandler;
        }
    }

    /// <summary>进入房间-20150827</summary>
    private void EnterRoomHandler(GameObject go)
    {
        if (currRoom != null)
        {
            // Joining goes through the room's UserId rather than a room id.
            NetworkUpdater.instance.LoginWithFriend(currRoom.UserId);
        }
    }

    public void SetInfo(RetRoom room, double longi, double lati)
    {
        currRoom = room;
        roomNameLabel.text = room.Name;
        sexSp.spriteName = ResNameTool.GetSex((int)room.Sex);
        nameLabel.text = room.Account;
        moshiLabel.text = ResNameTool.GetCreateRoomType(room.RType);
        // The player count is language entry 286 filled with current over maximum members; for
        // example, 3 of 8 gives "3/8".
        renshuLabel.text = LanguageManager.GetLanguage(286, room.NowNum.ToString() + "/" + room.MemNum.ToString());
        // The distance runs from the room's latitude and longitude to the viewer's, is truncated
        // to int, and is formatted by GetDistance.
        juliLabel.text = QQMath.GetDistance((int)QQMath.GetDestance(room.Latitude, room.Longitude, lati, longi));
        passwordLabel.text = ResNameTool.GetCreateRoomPri(room.Priv);
    }
}
