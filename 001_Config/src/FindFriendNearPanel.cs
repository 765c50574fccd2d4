/*
 * A two-tab switcher between nearby people and nearby rooms. Each tab swaps the highlight sprites
 * and shows its own content. On the first visit it attaches the content's panel component, whose
 * Awake performs the first load.
 */
using UnityEngine;

public class FindFriendNearPanel : MonoBehaviour {

    UISprite fj_ren;
    UISprite fj_fangjian;

    GameObject content_1;
    GameObject content_2;

    void Awake()
    {
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            fj_ren = reference.ObjectList[0].GetComponent<UISprite>();
            fj_fangjian = reference.ObjectList[1].GetComponent<UISprite>();
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = Page1Click;
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = Page2Click;
            content_1 = reference.ObjectList[2];
            content_2 = reference.ObjectList[3];
            // The panel always opens on the people tab.
            Page1Click(null);
            // The rooms tab button is hidden only when the config entry exists and its Key is "0";
            // a missing entry leaves it visible.
            if (Config.ConfigManager.Instance.GetGameConfig("ON_NearRoom")!=null&&Config.ConfigManager.Instance.GetGameConfig("ON_NearRoom").Key=="0")
            {
                reference.ObjectList[1].SetActive(false);
            }
        }
    }

    void Page1Click(GameObject go)
    {
        fj_ren.spriteName = "bg_shenglvan";
        fj_fangjian.spriteName = "bg_baido";

        content_1.SetActive(true);
        content_2.SetActive(false);
        // The component is added once, so returning to this tab keeps the loaded list instead of
        // reloading it.
        if (content_1.GetComponent<FindFriendsNearPeoplePanel>() == null)
        {
            content_1.AddComponent<FindFriendsNearPeoplePanel>();
        }   
    }

    void Page2Click(GameObject go)
    {
        fj_ren.spriteName = "bg_baido";
        fj_fangjian.spriteName = "bg_shenglvan";

        content_1.SetActive(false);
        content_2.SetActive(true);
        if (content_2.GetComponent<FindFriendsNearRoomPanel>() == null)
        {
            content_2.AddComponent<FindFriendsNearRoomPanel>();
        }
        
    }



}
