/*
 * Shows a gift broadcast banner that scrolls across the screen. A static Show loads the prefab and
 * places it depending on whether the current panel is in game. It then attaches this component and
 * fills in the sound, icon and text for a rocket or a plane gift. Update slides the banner left
 * until it passes x = -1500 and then destroys it. Clicking it, when the recipient is another
 * player, asks for confirmation and then calls LoginWatchFriend with the recipient's id.
 */
using UnityEngine;
using usercmd;

public class GiveGiftPanel : MonoBehaviour
{
    /// <summary>
    /// Holds the newest banner; each Show creates a new one and replaces this reference, while
    /// earlier banners keep scrolling.
    /// </summary>
    static GiveGiftPanel instance;
    private UITexture IconSp;
    private UILabel contentLabel;
    ulong ToId = 0;
    public GiveGiftPanel()
    {
    }

    public static void Init()
    {
        GameObject go = ResManager.GetGameObj("GiveGiftPanel");
        go.transform.parent = UICenter.instance.Root;
        // In game the banner sits lower at 0.7 scale, and its collider is disabled so it cannot be
        // clicked.
        if (UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame)
        {
            go.transform.localPosition = new Vector3(800, -300, 0);
            go.transform.localScale = new Vector3(0.7f, 0.7f, 0);
            go.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            go.transform.localPosition = new Vector3(800, 100, 0);
            go.transform.localScale = Vector3.one;
        }
        // AddComponent on an active object runs Awake at once, so IconSp and contentLabel are
        // bound before Open is called.
        instance = go.AddComponent<GiveGiftPanel>();
        LanguageManager.FilterUILable(go.transform);
    }

    public static void Show(ReqBroadGiveGift msg)
    {
        Init();
        instance.Open(msg);
    }

    public static void Show(GiftInfo msg)
    {
        Init();
        instance.Open(msg);
    }

    public void Awake()
    {
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            IconSp = reference.ObjectList[0].GetComponent<UITexture>();
            contentLabel = reference.ObjectList[1].GetComponent<UILabel>();
            gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                // A ToId of 0 means there is no target, and clicks on a banner about the player's
                // own id do nothing.
                if (ToId != 0 && PlayerManager.instance.SelfPlayerID != ToId)
                {
                    MessageBoxUIPanel.instance.Open("是否去当前房间抢宝箱", delegate()
                    {
                        NetworkUpdater.instance.LoginWatchFriend(ToId);
                    });
                }
            };
        }
    }

    public void Open(ReqBroadGiveGift msg)
    {
        ToId = msg.ToId;
        SoundManager.instance.PlayEvent("UIS_Huojian");
        IconSp.mainTexture = ResManager.GetResouse<Texture2D>("songli_huojian");
        contentLabel.text = string.Format("[u][ff0000]{0}[-][/u][000000]赠送了[-][u][ff0000]{1}[-][/u][000000]{2}个{3},快来围观吧。",
            msg.FromAcc, msg.ToAcc, 1, "火箭");
    }

    public void Open(GiftInfo msg)
    {
        ToId = msg.ToId;
        SoundManager.instance.PlayEvent("UIS_Feiji");
        IconSp.mainTexture = ResManager.GetResouse<Texture2D>("songli_feiji");
        contentLabel.text = string.Format("[u][ff0000]{0}[-][/u][000000]赠送了[-][u][ff0000]{1}[-][/u][000000]{2}个{3},快来围观吧。",
            msg.FromAcc, msg.ToAcc, 1, "飞机");
    }

    public void Update()
    {
        // Moves 200 units per second, so from x 800 it is destroyed after (800 + 1500) / 200 =
        // 11.5 seconds.
        if (transform.localPosition.x > -1500)
            transform.localPosition -= Vector3.right * 200 * Time.deltaTime;
        else
            Destroy(gameObject);
    }
}
