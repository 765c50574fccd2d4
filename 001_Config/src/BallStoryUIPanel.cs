using UnityEngine;

// The ball story screen (the lobby's story button): what each kind of ball in the arena is, one UIBallStoryNode a
// kind (food, moving food, the shield) with its picture and description, and a return to the lobby.
public class BallStoryUIPanel : BaseUIPanel
{
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.BallStoryUIPanel;
        UIReference r = GetComponent<UIReference>();
        r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { UICenter.instance.ChangePanel(UIPanelType.GameName); };
        r.ObjectList[1].AddComponent<UIBallStoryNode>().Set("BallStoryFood", LanguageManager.GetLanguage(90100), new Vector2(120, 160));
        r.ObjectList[2].AddComponent<UIBallStoryNode>().Set("BallStoryMove", LanguageManager.GetLanguage(90101), new Vector2(120, 0));
        r.ObjectList[3].AddComponent<UIBallStoryNode>().Set("BallStoryProtect", LanguageManager.GetLanguage(90102), new Vector2(120, -160));
    }
}
