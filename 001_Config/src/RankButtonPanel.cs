/*
 * Wires the four referenced buttons of a rank menu. The first button only hides this menu. The
 * other three call Hua, Eat or MVP on the rank panel when one exists, and then hide the menu.
 */
using UnityEngine;

public class RankButtonPanel : MonoBehaviour {

    void Awake()
    {
        UIReference r = this.GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                this.gameObject.SetActive(false);
            };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                // If there is no rank panel, the call is skipped, but the menu still hides, so the
                // button never leaves it open.
                if (RankPanel.Instance != null)
                {
                    RankPanel.Instance.Hua();
                }
                this.gameObject.SetActive(false);
            };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (RankPanel.Instance != null)
                {
                    RankPanel.Instance.Eat();
                }
                this.gameObject.SetActive(false);
            };
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (RankPanel.Instance != null)
                {
                    RankPanel.Instance.MVP();
                }
                this.gameObject.SetActive(false);
            };
        }
    }
}
