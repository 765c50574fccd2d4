/*
 * Recharge notice, built once under UICenter.Root. Show records the type and shows only the
 * matching one of four tip objects. Both buttons destroy the panel; the second also opens recharge
 * for types 2 and up.
 */
using UnityEngine;

// The recharge notice: one text part per kind (0 payment arrived, 1 payment not finished, 2 and 3 not enough currency: the button opens recharge).
public class ChongZhiTipPopPanel : MonoBehaviour
{
    static ChongZhiTipPopPanel instance;
    GameObject[] Tips = new GameObject[0];
    int curType;

    public static void Show(int type)
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ChongZhiTipPopPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ChongZhiTipPopPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        instance.curType = type;
        instance.gameObject.SetActive(true);
        // A type outside 0 to 3 hides every tip.
        for (int i = 0; i < instance.Tips.Length; i++)
        {
            instance.Tips[i].SetActive(i == type);
        }
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            // The tip for type i is ObjectList[i + 3].
            Tips = new GameObject[] { r.ObjectList[3], r.ObjectList[4], r.ObjectList[5], r.ObjectList[6] };
            // After Destroy, Unity's null check on the static instance is true, so the next Show
            // builds a new panel.
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { Destroy(gameObject); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Destroy(gameObject);
                if (curType >= 2)
                {
                    RechargeUIPanel.Show(1);
                }
            };
        }
    }
}
