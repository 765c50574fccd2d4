/*
 * Shows one reward's icon and count, looks up the icon through the shop config by item ID, and
 * turns on an effect object once the item's scale passes 0.9.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour
{
    public UILabel CountLable;
    public UITexture Icon;
    public GameObject FxGO;

    public void Awake()
    {
        var reference = GetComponent<UIReference>();
        CountLable = reference.ObjectList[0].GetComponent<UILabel>();
        Icon = reference.ObjectList[1].GetComponent<UITexture>();
        reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = IconClick;
        reference.ObjectList[1].AddComponent<BoxCollider>().size = new Vector3(100, 100, 0);
        FxGO = reference.ObjectList[2];
        FxGO.SetActive(false);
    }

    public void SetInfo(int id, int count)
    {
        CountLable.text = count.ToString();
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(id).Icon);
        // Naming the icon object after the ID keeps the ID on the GameObject that receives the
        // click.
        Icon.gameObject.name = id.ToString();
    }

    public void IconClick(GameObject go)
    {
    }

    void Update()
    {
        // Checked every frame, so the effect turns on the first frame localScale.x exceeds 0.9.
        // After that, the activeInHierarchy check stops it being set again.
        if (transform.localScale.x > 0.9f && !FxGO.activeInHierarchy)
        {
            FxGO.SetActive(true);
        }
    }
}
