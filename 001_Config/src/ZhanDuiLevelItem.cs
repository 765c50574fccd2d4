/*
 * Shows a level as a letter tier (D, C, B, A, S) with a sub-number from 1 to 3, a tier texture and
 * a tier colour. Three levels make up each tier.
 */
using UnityEngine;

public class ZhanDuiLevelItem : MonoBehaviour
{

    private UITexture Icon;
    private UILabel Text1;
    private UILabel Text2;

    private Vector3 Text1Pos = Vector3.zero;

    void Awake()
    {
        UIReference re = GetComponent<UIReference>();
        if (re != null)
        {
            Icon = re.ObjectList[0].GetComponent<UITexture>();
            Text1 = re.ObjectList[1].GetComponent<UILabel>();
            Text2 = re.ObjectList[2].GetComponent<UILabel>();

            // Stores the letter's original position so that tiers below S can restore it after S
            // moves it to the origin.
            Text1Pos = Text1.transform.localPosition;
        }
    }

    /// <summary>
    /// Level 0 hides the icon and returns before level - 1 is computed, so the unsigned value never
    /// wraps. isbig picks the "zddj" or "zddjx" texture prefix.
    /// </summary>
    public void SetInfo(uint level, bool isbig)
    {
        Icon.gameObject.SetActive(level != 0);
        if (level == 0)
        {
            return;
        }

        // Level 7 gives tier (7 + 2) / 3 = 3 (B) and sub-number (7 - 1) % 3 + 1 = 1; level 13
        // gives tier 5 (S).
        uint iconlevel = (level + 2) / 3;
        uint textlevel = (level - 1) % 3 + 1;

        Icon.mainTexture = ResManager.GetResouse<Texture2D>((isbig ? "zddj" : "zddjx") + iconlevel);
        // The S tier and any tier above it show no sub-number.
        Text2.text = iconlevel < 5 ? textlevel.ToString() : string.Empty;

        Text1.transform.localPosition = Text1Pos;

        switch (iconlevel)
        {
            case 1:
                Text1.text = "D";
                Text2.color = Text1.color = new Color(0x4a/255f,0x4a/ 255f, 0x4a/ 255f, 255f / 255f);
                break;
            case 2:
                Text1.text = "C";
                Text2.color = Text1.color = new Color(149 / 255f, 103 / 255f, 67 / 255f, 255f / 255f);
                break;
            case 3:
                Text1.text = "B";
                Text2.color = Text1.color = new Color(123 / 255f, 149 / 255f, 0xb2 / 255f, 255f / 255f);
                break;
            case 4:
                Text1.text = "A";
                Text2.color = Text1.color = new Color(147 / 255f, 23 / 255f, 0x00 / 255f, 255f / 255f);
                break;
            case 5:
                Text1.text = "S";
                Text2.color = Text1.color = new Color(0xb3 / 255f, 0x4c / 255f, 0x00 / 255f, 255f / 255f);
                Text1.transform.localPosition = Vector3.zero;
                break;
            // Tiers above 5 leave the letter and colours as they were.
            default:
                break;
        }
    }
}
