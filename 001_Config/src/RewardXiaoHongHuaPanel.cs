/*
 * Short reward popup that shows a count as "x" plus the number and destroys itself when its back
 * area is tapped.
 */
using UnityEngine;

public class RewardXiaoHongHuaPanel : BasePanel
{
    private static RewardXiaoHongHuaPanel instance;

    UILabel Count;

    static void Init()
    {
        // The popup is created from the RewardXiaoHongHuaPanel prefab under UICenter's root only
        // while instance is null.
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("RewardXiaoHongHuaPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<RewardXiaoHongHuaPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(int count)
    {
        Init();

        instance.Open();

        instance.Count.text = "x" + count;
    }

    public override void Awake()
    {
        BasePanel.curPopTempPanel = this;
        base.Awake();

        // Expects children named "Count" and "back" directly under the popup.
        Count = transform.FindChild("Count").GetComponent<UILabel>();
        transform.FindChild("back").gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
        {
            Close();
        };
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
        // Closing destroys the object rather than hiding it.
        Destroy(gameObject);
    }
}
