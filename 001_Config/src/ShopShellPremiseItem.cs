/*
 * Fills one prerequisite row for a shell. Set shows the required shell's name with its level text.
 * It turns on the "have" marker when MyWidgetDic holds that shell or any higher level of the same
 * group.
 */
using UnityEngine;

public class ShopShellPremiseItem : MonoBehaviour 
{
    private UILabel Name;
    private GameObject HaveGO;

    public void Awake()
    {
        UIReference mUIReference = this.GetComponent<UIReference>();
        if (mUIReference != null)
        {
            Name = mUIReference.ObjectList[0].GetComponent<UILabel>();
            HaveGO = mUIReference.ObjectList[1];
        }
    }

    public bool Set(int id)
    {

        Config.ConfigObj.ShopConfig mInfo = Config.ConfigObj.ShopConfig.getEquip(id);
        string name = "[u]" + LanguageManager.GetLanguage(mInfo.Name);
        // Below the group's level count the row gets text 1757 with the level; the top level gets
        // text 1758.
        if (mInfo.Id % 10 < Config.ConfigObj.ShopConfig.EquipLevelDic[id / 10].Count)
        {
            name += string.Format("({0})", LanguageManager.GetLanguage(1757, mInfo.Id % 10));
        }
        else
        {
            name += string.Format("({0})", LanguageManager.GetLanguage(1758));
        }
        Name.text = name;

		bool isTrue = false;
		// Scans from the required ID up to group*10 + level count, e.g. id 1232 in a four-level
		// group checks 1232-1234.
		for(int i = id; i <= (id/10)*10 + Config.ConfigObj.ShopConfig.EquipLevelDic[id / 10].Count; i++)
		{
			if(ShopUIPanel.instance.MyWidgetDic.ContainsKey(i))
			{
				isTrue = true;
			}
		}
        HaveGO.SetActive(isTrue);
		return isTrue;
    }
}
