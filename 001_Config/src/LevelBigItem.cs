/*
 * Builds and fills a level badge: Create loads the "LevelBigItem" prefab under a parent and
 * attaches this component, Awake takes its sprites and labels from UIReference slots, and InitInfo
 * shows the level number with stars. For levels covered by LevelConfig, InitInfo lays out as many
 * stars as that level is configured for and lights them up to the score. Past those levels it
 * shows a single star, a max-level marker and the score as a number.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelBigItem : MonoBehaviour
{
    UIReference r;
    public UISprite Level;
    public GameObject MaxLevel;
    public UILabel MaxStarsCount;
    public Transform StarRoot;
	public List<UISprite> Stars = new List<UISprite>();

    public static LevelBigItem Create(Transform parent)
    {
        GameObject obj = ResManager.GetGameObj("LevelBigItem");
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj.AddComponent<LevelBigItem>();
    }

	public void Awake ()
    {
        r = GetComponent<UIReference>();
        if (r != null)
        {
            // Slots 1 to 7 and then 9 and 10 become Stars in that order, so Stars holds nine
            // sprites; slot 8 is the max-level marker.
            for (int i = 1; i < 8; i++)
            {
				Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
			}
			Stars.Add(r.ObjectList[9].GetComponent<UISprite>());
			Stars.Add(r.ObjectList[10].GetComponent<UISprite>());
			Level = r.ObjectList[0].GetComponent<UISprite>();
            MaxLevel = r.ObjectList[8];
            MaxStarsCount = r.ObjectList[12].GetComponent<UILabel>();
            StarRoot = r.ObjectList[11].transform;
        }
	}

    public int InitInfo(int level, int score)
    {
        if (r == null) Awake();
        foreach (UISprite item in Stars)
        {
            item.enabled = false;
        }
        MaxLevel.SetActive(false);
        Level.spriteName = level.ToString();
        if (level <= Config.ConfigObj.LevelConfig.Count)
        {
            int num = Config.ConfigObj.LevelConfig.GetCountByID(level);
            for (int i = 0; i < num; i++)
            {
                Stars[i].enabled = true;
                Stars[i].spriteName = i < score ? "xing" : "xing1";
            }
            // Tilts the star row by 15 degrees per extra star; with num = 3 the z angle is (3 - 1)
            // / 2 * 30 = 30 degrees.
            StarRoot.localEulerAngles = Vector3.forward * (num - 1) / 2f * 30f; 
            return score;
        }
        else
        {
            MaxLevel.SetActive(true);
            Stars[0].enabled = true;
            Stars[0].spriteName = "xing";
            MaxStarsCount.text = score.ToString();
            StarRoot.localEulerAngles = Vector3.forward * 0f;
            // Beyond the configured levels the caller gets 0 instead of the score.
            return 0;
        }
    }

}
