/*
 * Runs a sort-option popup of four slots for the relation panel. SetPaiXuType renames each used
 * slot to a PaixuType member name, sets its label text, shows or hides slots and resizes the
 * background to match. Clicking a slot parses its GameObject name back into a PaixuType, hands
 * that to RelationPanel.SetPaiXuList and closes the popup, so SetPaiXuType has to run before any
 * slot is clicked. ObjectList[5] is a close button that only hides the popup.
 */
using System;
using UnityEngine;
using usercmd;

public class RelationPaiXuBtn : MonoBehaviour
{
    private GameObject paixuBtn_0;
    private GameObject paixuBtn_1;
    private GameObject paixuBtn_2;
    private GameObject paixuBtn_3;
    private UISprite paixuBG;
    private int currType;

    private void Awake()
    {
        UIReference component = base.GetComponent<UIReference>();
        if (component != null)
        {
            this.paixuBtn_0 = component.ObjectList[0];
            // All four slots share PaiXuHandler and are told apart only by their GameObject names.
            this.paixuBtn_0.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.PaiXuHandler);
            this.paixuBtn_1 = component.ObjectList[1];
            this.paixuBtn_1.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.PaiXuHandler);
            this.paixuBtn_2 = component.ObjectList[2];
            this.paixuBtn_2.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.PaiXuHandler);
            this.paixuBtn_3 = component.ObjectList[3];
            this.paixuBtn_3.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.PaiXuHandler);
            this.paixuBG = base.GetComponent<UISprite>();
            component.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go) {
                base.gameObject.SetActive(false);
            };
        }
    }

    private void PaiXuHandler(GameObject go)
    {
        if (null != go)
        {
            // Enum.Parse throws if the name is not a PaixuType member, for example a slot still
            // carrying its prefab name because SetPaiXuType has not run yet.
            RelationPaiXuBtn.PaixuType type = (RelationPaiXuBtn.PaixuType) Enum.Parse(typeof(RelationPaiXuBtn.PaixuType), go.name);
            if (RelationPanel.Instance != null)
            {
                RelationPanel.Instance.SetPaiXuList(type, true);
            }
            // The popup closes whether or not a RelationPanel exists.
            base.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any type other than Attention, Enemy or Fans leaves slot names, visibility and background
    /// height unchanged.
    /// </summary>
    public void SetPaiXuType(RelationButton.ButtonType type)
    {
        if (type == RelationButton.ButtonType.Attention)
        {
            this.paixuBtn_0.SetActive(true);
            this.paixuBtn_1.SetActive(true);
            this.paixuBtn_2.SetActive(true);
            this.paixuBtn_3.SetActive(true);
            // Names are the enum member names so PaiXuHandler can parse them back, e.g. slot 1
            // becomes "Attention_Guanzhu" and parses to 1.
            this.paixuBtn_0.name = RelationPaiXuBtn.PaixuType.Attention_Zaixian.ToString();
            this.paixuBtn_1.name = RelationPaiXuBtn.PaixuType.Attention_Guanzhu.ToString();
            this.paixuBtn_2.name = RelationPaiXuBtn.PaixuType.Attention_Duanwei.ToString();
            this.paixuBtn_3.name = RelationPaiXuBtn.PaixuType.Attention_Zuijinlianxi.ToString();
            this.paixuBtn_0.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4691);
            this.paixuBtn_1.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4692);
            this.paixuBtn_2.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4693);
            this.paixuBtn_3.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4694);
            // 0xc6 is 198, the height for four visible slots; three slots use 150 and two use 100.
            this.paixuBG.height = 0xc6;
        }
        else if (type == RelationButton.ButtonType.Enemy)
        {
            this.paixuBtn_0.SetActive(true);
            this.paixuBtn_1.SetActive(true);
            // Hidden slots keep whatever names they had before, but they are inactive.
            this.paixuBtn_2.SetActive(false);
            this.paixuBtn_3.SetActive(false);
            this.paixuBtn_0.name = RelationPaiXuBtn.PaixuType.Enemy_Tunshi.ToString();
            this.paixuBtn_1.name = RelationPaiXuBtn.PaixuType.Enemy_Shijian.ToString();
            this.paixuBtn_0.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4935);
            this.paixuBtn_1.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4936);
            this.paixuBG.height = 100;
        }
        else if (type == RelationButton.ButtonType.Fans)
        {
            this.paixuBtn_0.SetActive(true);
            this.paixuBtn_1.SetActive(true);
            this.paixuBtn_2.SetActive(true);
            this.paixuBtn_3.SetActive(false);
            this.paixuBtn_0.name = RelationPaiXuBtn.PaixuType.Fans_Shijian.ToString();
            this.paixuBtn_1.name = RelationPaiXuBtn.PaixuType.Fans_Duanwei.ToString();
            this.paixuBtn_2.name = RelationPaiXuBtn.PaixuType.Fans_Fensi.ToString();
            // The Fans_Shijian label reuses entry 4936, the same one Enemy_Shijian uses.
            this.paixuBtn_0.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4936);
            this.paixuBtn_1.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4937);
            this.paixuBtn_2.transform.Find("label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4938);
            this.paixuBG.height = 150;
        }
    }

    /// <summary>
    /// Every value is explicit and lookup is by name, so declaration order does not matter; the
    /// groups are 0–3 for attention, 10–11 for enemy, 20–22 for fans, and None is -1.
    /// </summary>
    public enum PaixuType
    {
        Attention_Duanwei = 2,
        Attention_Guanzhu = 1,
        Attention_Zaixian = 0,
        Attention_Zuijinlianxi = 3,
        Enemy_Shijian = 11,
        Enemy_Tunshi = 10,
        Fans_Duanwei = 0x15,
        Fans_Fensi = 0x16,
        Fans_Shijian = 20,
        None = -1
    }
}
