/*
 * Shows a one-off confirmation popup after an e-money purchase succeeds. Show builds a single
 * instance from the prefab under the UI root only when none exists. Open fills the title from the
 * stored purchase info and then clears that info. Close destroys the object, so the next Show
 * builds it again.
 */
using UnityEngine;

public class BuyBBtOKPopUIPanel : BaseUIPopPanel {

    private static BuyBBtOKPopUIPanel instance;
    UILabel Title;
    private static void Init()
    {
        if (instance == null)
        {
            GameObject temp = ResManager.GetGameObj("BuyBBtOKPopUIPanel");
            temp.transform.parent = UICenter.instance.Root;
            temp.transform.localPosition = new Vector3(0, 0, 0);
            temp.transform.localScale = Vector3.one;
            instance = temp.AddComponent<BuyBBtOKPopUIPanel>();
            LanguageManager.FilterUILable(temp.transform);
        }
    }

    public static void Show()
    {
        Init();
        instance.Open();
    }

    public override void Awake() {
        base.Awake();

        var re = GetComponent<UIReference>();
        if (re != null)
        {
            re.ObjectList[0].AddMissingComponent<MyUIButtonListener>().onClick = go =>
            {
                Close();
            };
            Title = re.ObjectList[1].GetComponent<UILabel>();
        }

	}

    public override void Open()
    {
        base.Open();
        curTempPanel = this;  
        // The amount is read here before ClearBuyEmoneyInfo runs, so this line has to stay ahead
        // of that call.
        Title.text = LanguageManager.GetLanguage(4066, UINetData.Instance.BuyEMoneyInfo.EMoney);
        UINetData.Instance.ClearBuyEmoneyInfo();
        BaseGameNameUIPanel.instance.CheckBuyEMoney();
    }

    public override void Close()
    {
        base.Close();
        // Once destroyed, the static instance compares equal to null under Unity's rules, so Init
        // recreates the panel on the next Show.
        Destroy(gameObject);
       

    }

}
