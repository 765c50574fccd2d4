/*
 * Draws a level row: a level sprite, a localized level name, and either a row of stars or, past
 * the configured levels, a single star with a numeric count and a "duan_" texture picked by
 * LevelConfig.GetShenDuan. Awake caches widgets from UIReference slots once, and Init forces that
 * when the object is inactive. SetInfo lays out the row and records MaxWidth, offset and the last
 * lit star for LevelItem to read. SetColor recolors the name and count labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewLevelItem : MonoBehaviour
{
    UISprite Level;
    UILabel LevelName;
    UILabel CountLable;
    UIReference r;
    UISprite BackSprite;
    UITexture DuanTexture;
    public float offset;
    public float MaxWidth;
    public int LevelCount;
    public int ScoresCount;
    Transform lastStarTF;
    List<UISprite> Stars = new List<UISprite>();
    public void Init()
    {
        // Unity does not call Awake on an inactive object until it becomes active, so the widget
        // cache is filled by hand here; the r check in Awake stops a second run from adding the
        // stars again.
        if (!gameObject.activeInHierarchy)
        {
            Awake();
        }
    }
    public void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();
            if (r != null)
            {
                Level = r.ObjectList[0].GetComponent<UISprite>();
				LevelName = r.ObjectList[8].GetComponent<UILabel>();
                r.ObjectList[9].SetActive(true); 
                // Stars are slots 1 to 7 and then 10 and 11, nine sprites in all.
                for (int i  = 1; i < 8; i ++)
                {
                    Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
                }
                Stars.Add(r.ObjectList[10].GetComponent<UISprite>());
                Stars.Add(r.ObjectList[11].GetComponent<UISprite>());
                CountLable = r.ObjectList[12].GetComponent<UILabel>();
                lastStarTF = Stars[0].transform;
                BackSprite = r.ObjectList[13].GetComponent<UISprite>();
                DuanTexture = r.ObjectList[14].GetComponent<UITexture>();
            }
        }
    }

    public void SetColor(Color color)
    {
        LevelName.color = color;
        CountLable.color = color;
    }

    public void SetInfo(uint level, uint scores)
    {
        SetInfo((int)level, (int)scores);
    }

    public void SetInfo(int level, int scores)
    {
        LevelCount = level;
        ScoresCount = scores;
        if (r == null)
        {
            Init();
        }
		MaxWidth = 0;
        if (r != null)
        {
			Level.spriteName = level.ToString();
            foreach (var item in Stars)
            {
                item.spriteName = "xing";
                item.gameObject.SetActive(false);
            }
			LevelName.text = LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID(level));
            // Stars are laid out only for a configured level whose score does not exceed that
            // level's star count; any other input falls through to the count view.
            if (level <= Config.ConfigObj.LevelConfig.Count && scores <= Config.ConfigObj.LevelConfig.GetCountByID(level))
            {
                int i = 0;
                for (; i < Stars.Count; i++)
                {
                    Stars[i].gameObject.SetActive(i < scores);
                    if (i < scores)
                    {
                        lastStarTF = Stars[i].transform;
                        MaxWidth = Stars[i].transform.localPosition.x;
                    }
                }
                // Unearned stars up to the level's count are shown dimmed with "xing1"; for a
                // count of 5 and a score of 3, stars 3 and 4 get it, and MaxWidth ends at star 4's
                // x.
                for (i = scores; i < Config.ConfigObj.LevelConfig.GetCountByID(level); i++)
				{
					Stars[i].spriteName = "xing1";
                    Stars[i].gameObject.SetActive(true);
					MaxWidth = Stars[i].transform.localPosition.x;
                }
                CountLable.text = string.Empty;
                if (i > 0)
                {
                    offset = Stars[i-1].transform.localPosition.x / 2 - 30;
                }
                BackSprite.alpha = 0;
                DuanTexture.alpha = 0;
            }
            else
            {
                LevelName.text = LanguageManager.GetLanguage((object)4468, "      ");
                CountLable.text = scores.ToString();
                Stars[0].gameObject.SetActive(true);
                lastStarTF = Stars[0].transform;
                offset = CountLable.transform.localPosition.x / 2 - 30;
                BackSprite.alpha = 0;
                DuanTexture.alpha = 1;
                DuanTexture.mainTexture = ResManager.GetResouse<Texture2D>("duan_" + Config.ConfigObj.LevelConfig.GetShenDuan(scores));
                DuanTexture.transform.localPosition = LevelName.transform.localPosition + Vector3.right * (LevelName.localSize.x  + 3.8f) - Vector3.up * 0.3f;
            }
            // The first star is then placed 15 units right of the name's end, so its position
            // depends on the width of the localized name.
            Stars[0].transform.localPosition = LevelName.transform.localPosition + Vector3.right * (LevelName.localSize.x + 15) + Vector3.up * 1;
            // When a count is shown, MaxWidth becomes the count label's right edge; otherwise it
            // is the last shown star's x plus the first star's new x.
            if(CountLable.text.Length > 0)
               MaxWidth = CountLable.width + CountLable.transform.localPosition.x;
            else
                MaxWidth +=Stars[0].transform.localPosition.x;
        }
    }

    public Transform GetLastStarTF()
    {
        return lastStarTF;
    }
}
