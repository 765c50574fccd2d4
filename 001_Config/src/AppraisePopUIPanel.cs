/*
 * Wires the rating pop-up's three buttons. The first only closes it. The second and third send
 * rating 1 or 2 through NetworkUpdater.AddComments and then close it.
 */
using UnityEngine;

/// <summary>
/// 应用评论弹窗: after a match, when the room server asked for it (RetAddComment)
/// </summary>
public class AppraisePopUIPanel : BaseUIPopPanel
{
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.AppraisePopUIPanel;

        // Without a UIReference no button gets a listener, and ObjectList must hold at least three
        // entries.
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };

            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                Appraise(1);
            };

            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                Appraise(2);
            };
        }
    }

    void Appraise(int reslut)
    {
        NetworkUpdater.instance.AddComments(null, reslut);
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}
