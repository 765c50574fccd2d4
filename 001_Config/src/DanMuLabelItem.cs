/*
 * Makes a barrage message label clickable. When the message's watcher is another user, a tap opens
 * a prompt beside the label whose action sends an AddBanUser request for that watcher.
 */
using UnityEngine;

public class DanMuLabelItem : MonoBehaviour
{
    private usercmd.Barrage currMsg;

    private void Awake()
    {
        transform.Find("Sprite").gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
            if (currMsg != null && currMsg.Watcher != null && LocalDataManager.ID != currMsg.Watcher.UID)
            {
                string str = LanguageManager.GetLanguage("4202");
                // The uid is copied, so the action bans the watcher shown at tap time even if
                // SetInfo later replaces currMsg.
                var uid = currMsg.Watcher.UID;
                System.Action a = delegate
                {
                    usercmd.AddBanUser msg = new usercmd.AddBanUser();
                    msg.UID = uid;
                    NetManager.instance.Send((ushort)usercmd.MsgType.AddBanUser, msg);
                };
                // Converts the world offset from the UI centre into UIRoot units by dividing by
                // the root's scale, then shifts it by a fixed offset.
                Vector3 pos = (transform.position - UICenter.instance.transform.position) / UIRoot.list[0].transform.localScale.x + new Vector3(89, 28);
                OtherUIPanel.Show(pos, str, a);
            }
        };
    }

    public void SetInfo(usercmd.Barrage msg)
    {
        currMsg = msg;
    }
}
