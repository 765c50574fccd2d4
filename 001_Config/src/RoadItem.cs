/*
 * One clickable step of RoadMapPage's path. Its icon shows an item's shop icon, and its background
 * turns green when it is the current step.
 */
using UnityEngine;

public class RoadItem : MonoBehaviour
{
    public int curIndex;

    public MyUIButtonListener Listener;
    public UITexture Icon;
    public UISprite Back;

    public void Awake()
    {
        UIReference refer = GetComponent<UIReference>();
        Icon = refer.ObjectList[0].GetComponent<UITexture>();
        Listener = refer.ObjectList[0].AddComponent<MyUIButtonListener>();
        refer.ObjectList[0].AddComponent<BoxCollider>().size = new Vector3(100, 100, 0);
        Back = this.GetComponent<UISprite>();
    }

    public void Start()
    {
        // Naming the icon after curIndex lets RoadMapPage.RoadClick parse the step index from the
        // clicked object's name.
        Icon.name = curIndex.ToString();
    }

    public void SetInfo(int id, int index)
    {
        Back.color = index == curIndex ? new Color(92 / 255f, 232 / 255f, 49 / 255f) : new Color(247 / 255f, 254 / 255f, 223 / 255f);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(id).Icon);
    }
}
