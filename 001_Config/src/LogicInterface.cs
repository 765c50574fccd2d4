/*
 * Stateless helpers reached through the shared Instance: number formatting, and showing, hiding or
 * relabelling the children of a UI object by name.
 */
using UnityEngine;

// Small display helpers shared by the home pages.
public class LogicInterface
{
    public static readonly LogicInterface Instance = new LogicInterface();

    // 一万以上显示为 x.xw
    public string GetNumberOver10k(int num)
    {
        if (num < 10000)
        {
            return num.ToString();
        }
        // num / 1000 is integer division, so the digits below the thousands are dropped before
        // dividing by 10. For example, 15499 gives 15 / 10 = "1.5w", and 20000 gives "2w" because
        // "0.#" hides a zero tenth.
        return (num / 1000 / 10f).ToString("0.#") + "w";
    }

    public void OnChildChangeLabel(GameObject parent, string child, string text)
    {
        // Find looks at direct children, or follows a path with '/'; a missing child is ignored.
        Transform t = parent.transform.Find(child);
        if (t != null)
        {
            t.GetComponent<UILabel>().text = text;
        }
    }

    // 只显示名为child的子节点，其余隐藏
    public void OnChildShowOneHideAll(GameObject parent, string child)
    {
        // Inactive children are included, but only direct children are switched; deeper nodes keep
        // their state.
        foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
        {
            if (t.parent == parent.transform)
            {
                t.gameObject.SetActive(t.name == child);
            }
        }
    }

    public void OnChildShowOneHideSingle(GameObject parent, string child, bool show)
    {
        Transform t = parent.transform.Find(child);
        if (t != null)
        {
            t.gameObject.SetActive(show);
        }
    }
}
