/*
 * Shows a player level as a number, a "Level" plus n icon and a frame texture picked per band of
 * ten levels, using widgets taken from UIReference slots in Awake.
 */
using UnityEngine;

public class PlayerLevelItem : MonoBehaviour
{
    UILabel LevelLable;
    UITexture LevelIcon;
    UITexture LevelBox;
    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            LevelIcon = r.ObjectList[0].GetComponent<UITexture>();
            LevelBox = r.ObjectList[1].GetComponent<UITexture>();
            LevelLable = r.ObjectList[2].GetComponent<UILabel>();
        }
    }

    public void SetInfo(int Level)
    {
        LevelLable.text = Level.ToString();
        LevelIcon.mainTexture = ResManager.GetResouse<Texture2D>("Level" + Level);
        // Level 10 gives (10 - 1) / 10 + 1 = 1, so "LevelBox1"; level 11 gives 2.
        LevelBox.mainTexture = ResManager.GetResouse<Texture2D>("LevelBox" + ((Level - 1) / 10 + 1));

    }

   
}
