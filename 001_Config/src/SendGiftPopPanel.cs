/*
 * A pop-up for sending one of two gifts in the current room. Awake binds a close button, two
 * balance labels and two item slots. Each slot's button sends a gift request; when the reply has
 * RetCode 0, the pop-up closes and a success message appears. Open requests the user's balances
 * asynchronously and fills each slot's price, name and description from shop entries 141001 and
 * 141002.
 */
using UnityEngine;
using usercmd;
using ConfigObj = Config.ConfigObj;

public class SendGiftPopPanel : BaseUIPopPanel
{
    UILabel caidouLabel;
    UILabel moguLabel;
    GameObject chongzhiBtn;

    UILabel itemgold_1;
    GameObject itemBtn_1;

    UILabel itemgold_2;
    GameObject itemBtn_2;

    UILabel itemdes_1;
    UILabel itemdes_2;

    UILabel itemname_1;
    UILabel itemname_2;

    public SendGiftPopPanel()
    {
    }

    public override void Awake()
    {
        base.Awake();

        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            // Index 0 closes this pop-up by asking UICenter to open no pop-up.
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            caidouLabel = reference.ObjectList[1].GetComponent<UILabel>();
            moguLabel = reference.ObjectList[2].GetComponent<UILabel>();
            chongzhiBtn = reference.ObjectList[3];
            itemgold_1 = reference.ObjectList[4].GetComponent<UILabel>();
            itemBtn_1 = reference.ObjectList[5];
            itemgold_2 = reference.ObjectList[6].GetComponent<UILabel>();
            itemBtn_2 = reference.ObjectList[7];
            itemdes_1 = reference.ObjectList[8].GetComponent<UILabel>();
            itemdes_2 = reference.ObjectList[9].GetComponent<UILabel>();
            itemname_1 = reference.ObjectList[10].GetComponent<UILabel>();
            itemname_2 = reference.ObjectList[11].GetComponent<UILabel>();

            itemBtn_1.AddComponent<MyUIButtonListener>().onClick =
                delegate(GameObject go)
                {
                    // Sends the rocket gift type with the player's own id, an empty string and the
                    // current room id. A null or non-zero reply leaves the pop-up open and shows
                    // no message.
                    NetworkUpdater.instance.RetSendGift((err) =>
                            {
                                if (err != null && err.RetCode == 0)
                                {
                                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                                    PopMessageUIItem.Show("火箭已发送", PopMessageUIItem.PopType.Success);
                                }
                            },
                        (int)GiftType.GIFT_TYPE_ROCKET,
                        PlayerManager.instance.SelfPlayerID,
                        string.Empty,
                        PlayerManager.instance.RoomID);
                };
            itemBtn_2.AddComponent<MyUIButtonListener>().onClick =
              delegate(GameObject go)
              {
                  // Same request as the first slot, with the plane gift type and its own success
                  // text.
                  NetworkUpdater.instance.RetSendGift((err) =>
                  {
                      if (err != null && err.RetCode == 0)
                      {
                          UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                          PopMessageUIItem.Show("飞机已发送", PopMessageUIItem.PopType.Success);
                      }
                  },
                      (int)GiftType.GIFT_TYPE_PLANE,
                      PlayerManager.instance.SelfPlayerID,
                      string.Empty,
                      PlayerManager.instance.RoomID);
              };
        }
    }

    public override void Open()
    {
        base.Open();
        // Balances arrive in a callback; if info is null, both labels keep their previous text.
        NetworkUpdater.instance.RetGetUserSumInfo((RetUserSumInfo info, RetErrorMsg err) =>
        {
            if (info != null)
            {
                caidouLabel.text = info.Money.ToString();
                moguLabel.text = info.MushRoom.ToString();
            }
        });

        ConfigObj.ShopConfig item;

        // Entry 141001 fills the first slot and 141002 the second, and a missing entry leaves that
        // slot's labels unchanged. Name and Tips are language keys resolved through
        // LanguageManager.
        item = ConfigObj.ShopConfig.getEquip(141001);
        if (item != null)
        {
            itemgold_1.text = item.Money.ToString();
            itemname_1.text = LanguageManager.GetLanguage(item.Name);
            itemdes_1.text = LanguageManager.GetLanguage(item.Tips);
        }

        item = ConfigObj.ShopConfig.getEquip(141002);
        if (item != null)
        {
            itemgold_2.text = item.Money.ToString();
            itemname_2.text = LanguageManager.GetLanguage(item.Name);
            itemdes_2.text = LanguageManager.GetLanguage(item.Tips);
        }
    }
}
