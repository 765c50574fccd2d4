/*
 * Wires two buttons taken from this object's UIReference: pressing the first asks RelationPanel,
 * when one exists, to run BlackHandler and then hides this object; pressing the second only hides
 * it.
 */
using UnityEngine;
using usercmd;

public class RelationHeiMingDanBtn : MonoBehaviour
{
    private void Awake()
    {
        UIReference component = base.GetComponent<UIReference>();
        if (component != null)
        {
            component.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go) {
                if (RelationPanel.Instance != null)
                {
                    RelationPanel.Instance.BlackHandler(null);
                }
                base.gameObject.SetActive(false);
            };
            component.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go) {
                base.gameObject.SetActive(false);
            };
        }
    }
}
