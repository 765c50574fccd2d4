/*
 * Shows one shared level-tip popup, built from its prefab on the first Show and reused after that.
 * Awake takes the three labels and the close button from the UIReference list in order. Show then
 * writes the name (picked by level and score), the tip (picked by level only) and the raw score.
 */
using UnityEngine;
using Config.ConfigObj;

// The level (段位) tip: name and description of a level with the player's score.
public class DuanWeiTips : MonoBehaviour
{
    static DuanWeiTips instance;
    UILabel NameLabel;
    UILabel TipsLabel;
    UILabel ScoreLabel;

    public static void Show(int level, int score)
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("DuanWeiTips");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            // Awake must have wired the labels before the writes below, or they would hit null
            // fields.
            instance = go.AddComponent<DuanWeiTips>();
            LanguageManager.FilterUILable(go.transform);
        }
        instance.gameObject.SetActive(true);
        instance.NameLabel.text = LanguageManager.GetLanguage(LevelConfig.GetNameByID(level, score));
        instance.TipsLabel.text = LanguageManager.GetLanguage(LevelConfig.GetTipsByID(level));
        instance.ScoreLabel.text = score.ToString();
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            NameLabel = r.ObjectList[0].GetComponent<UILabel>();
            TipsLabel = r.ObjectList[1].GetComponent<UILabel>();
            ScoreLabel = r.ObjectList[2].GetComponent<UILabel>();
            // Closing destroys the popup instead of hiding it. Unity then reports the static
            // instance as null, so the next Show builds a new one.
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { Destroy(gameObject); };
        }
    }
}
