/*
 * Keeps an equipment model as a child of a ControlBase and switches between that model and the
 * ball's own DrawCircle rendering by score. Create stores the ControlBase. Set loads the model for
 * an equipment id and attaches a ShellControll so other code can play its clips. LateUpdate, at a
 * Score of 281 or more, shows the model, turns off SelfDC rendering and raises the name and local
 * labels. Below 281 it reverses this and puts the labels, including the friend marker, back at
 * their base heights.
 */
using UnityEngine;

public class TargetEquipments : MonoBehaviour
{
    public const string OBName = "TargetEquip";

    ControlBase selfControl;
    public GameObject Item;

    public ShellControll shellControll;
    Config.ConfigObj.ShopConfig config;

    public static TargetEquipments Create(Transform Parent, ControlBase selfControl)
    {
        GameObject go = new GameObject(OBName);
        go.transform.parent = Parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        TargetEquipments te = go.AddComponent<TargetEquipments>();
        te.selfControl = selfControl;
        return te;
    }

    public void Set(int id)
    {
        // Reloads only when there is no config yet or the id changed. The same id keeps the
        // existing Item and its ShellControll.
        if (config == null || config.Id != id)
        {
            config = Config.ConfigObj.ShopConfig.getEquip(id);
            if (Item != null)
            {
                UnityEngine.GameObject.Destroy(Item);
            }
            Item = ResManager.GetGameObj(config.Icon);
            Item.transform.parent = transform;
            Item.transform.localPosition = Vector3.zero;
            // The model is widened 7.8 times but flattened to 0.2 in z.
            Item.transform.localScale = new Vector3(7.8f, 7.8f, 0.2f);
            Item.transform.localRotation = Quaternion.identity;
            shellControll = Item.AddComponent<ShellControll>();
            Item.SetActive(true);
        }
    }

    void LateUpdate()
    {
        if (Item != null)
        {
            if (selfControl.SelfDC.Score >= 281f)
            {
                if (!Item.activeInHierarchy)
                {
                    Item.SetActive(true);
                }
                // SetRender is called on every frame, not only when the score crosses 281.
                selfControl.SelfDC.SetRender(false);
                if (selfControl.TName != null)
                {
                    // Above the threshold the name goes to y 1.9 and the local label to y 1.4.
                    // TFriend is not moved here.
                    selfControl.TName.transform.localPosition = new Vector3(0f, 1.9f, -0.05f);
                }
                if (selfControl.TLocal != null)
                {
                    selfControl.TLocal.transform.localPosition = new Vector3(0f, 1.4f, -0.05f);
                }
            }
            else
            {
                selfControl.SelfDC.SetRender(true);
                if (Item.activeInHierarchy)
                {
                    Item.SetActive(false);
                }
                if (selfControl.TName != null)
                {
                    // These base heights (name 0, local -0.5, friend 0.5) match the start
                    // positions set by TargetLocalScale and TargetFriendsScale.
                    selfControl.TName.transform.localPosition = new Vector3(0f, 0f, -0.05f);
                }
                if (selfControl.TLocal != null)
                {
                    selfControl.TLocal.transform.localPosition = new Vector3(0f, -0.5f, -0.05f);
                }
                if (selfControl.TFriend != null)
                {
                    selfControl.TFriend.transform.localPosition = new Vector3(0f, 0.5f, -0.05f);
                }
            }
        }
    }

}
