/*
 * Shows one mushroom pack in the shop grid and starts a purchase when it is tapped. Awake reads
 * the icon and labels from the UIReference slots and hooks the click. SetInfo fills them from a
 * MushroomConfig. ItemClick asks PayTool for an order on that same config.
 */
using UnityEngine;
using Config.ConfigObj;

public class BuyMushroomItem : MonoBehaviour {

    private UITexture Icon;
    private UILabel Name;
    private UILabel Count;
    private UILabel Price;
    private UIReference r;
    private MushroomConfig Info;

    void Awake()
    {
        // The null check means the slots are read and the click listener is added only once.
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Icon = r.Get<UITexture>(0);
            Count = r.Get<UILabel>(1);
            Name = r.Get<UILabel>(2);
            Price = r.Get<UILabel>(3);
            NGUITools.AddMissingComponent<MyUIButtonListener>(gameObject).onClick = ItemClick;
        }
    }

    public void SetInfo(MushroomConfig Info)
    {
        // A null config is ignored, so the item keeps whatever it showed before and a later click
        // does nothing.
        if (Info == null)
            return;
        this.Info = Info;
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Info.Icon);
        Count.text = Info.GoldmushroomNum.ToString();
        Price.text = PayTool.GetProductPrice(Info);
    }

    public void SetGray(bool isgray)
    {
        GameUtils.SetTextureGray(Icon, isgray);
    }

    private void ItemClick(GameObject obj)
    {
        if (Info == null)
            return;
        PayTool.GetOrdId(Info);
    }


}
