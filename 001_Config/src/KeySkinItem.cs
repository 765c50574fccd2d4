/*
 * Shows one skin entry in a skin picker: whether it is owned or in use, its quality badge and its
 * star count. SetInfo fills the entry from a shop config and records the in-use entry in the
 * static UsedItem. SetOldInfo fills an entry that has no config and shows it as selected only when
 * UsedItem is unset, so its result depends on the SetInfo calls made before it. Clicks pass the
 * config and state to KeySkinUIPanel.instance.ItemClick.
 */
using UnityEngine;
using Config.ConfigObj;
using System.Collections.Generic;

public class KeySkinItem : BaseUIItem
{
	public UITexture Icon;
	public UILabel Name;
	public UILabel StateLable;//指的是選中狀態
	public UISprite BackSprite;
	public UITexture Quality;
	public UILabel QualityLable;
	public UILabel HuoDeLable;
	/// <summary>
	/// SetInfo sets -1 for not owned, 0 for owned and 2 for owned and in use; the value is passed
	/// to the panel on click.
	/// </summary>
	public int curState;
	private int curID;
    public ShopConfig curconfig = null;
    public List<UISprite> StarsList = new List<UISprite>();
    /// <summary>
    /// Static, so it is shared by every entry: the last entry that SetInfo found in use.
    /// </summary>
    public static KeySkinItem UsedItem = null;
    public int UsedID = 0;

    public override void Awake()
	{
		base.Awake();
		UIReference uiReference = GetComponent<UIReference>();
		if (uiReference != null)
		{
			Icon = uiReference.ObjectList[0].GetComponent<UITexture>();
			Name = uiReference.ObjectList[4].GetComponent<UILabel>();
			StateLable = uiReference.ObjectList[5].GetComponent<UILabel>();

			BackSprite = gameObject.GetComponent<UISprite>();

			gameObject.AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go)
			{
                KeySkinUIPanel.instance.ItemClick(curconfig, curState);
            };
            StarsList.Clear();
            // Stars come from ObjectList entries 1 to 3, so StarsList holds three sprites.
            for (int i=1;i< 4;i++)
            {
                StarsList.Add(uiReference.ObjectList[i].GetComponent<UISprite>());
            }
            Quality = uiReference.ObjectList[6].GetComponent<UITexture>();
            QualityLable = uiReference.ObjectList[7].GetComponent<UILabel>();
            HuoDeLable= uiReference.ObjectList[8].GetComponent<UILabel>();
        }
	}

	public void SetInfo (int shopID,int usedID)
    {
        curID = shopID;
        UsedID = usedID;
        curconfig = ShopConfig.getEquip(shopID);

		Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
		Icon.shader = Shader.Find("Unlit/Transparent Colored");
        Name.text = LanguageManager.GetLanguage(curconfig.Name);
        curState = -1;

        // Ownership comes from MyWidgetDic; an owned skin whose ID equals usedID is the one in
        // use.
        if (UINetData.Instance.MyWidgetDic.ContainsKey(shopID))
        {
            if (usedID == shopID)
            {
                curState = 2;
            }
            else
            {
                curState = 0;
            }
        }

        if (curState>1)
		{
			UsedItem = this;
		}

        BackSprite.spriteName = "bg_yuany";
        HuoDeLable.gameObject.SetActive(false);
        switch (curState)
        {
            case -1://未购买的皮肤
				// Unowned skins are drawn with a gray shader and show how to get them.
				Icon.shader = Shader.Find("Unlit/Transparent Colored Gray");
                StateLable.text = LanguageManager.GetLanguage(4934);
                HuoDeLable.gameObject.SetActive(true);
                HuoDeLable.text = UICenter.Trim(LanguageManager.GetLanguage(curconfig.HowtoGet),false);

                break;
            case 0://未选中
            case 1://未选中
                StateLable.text = LanguageManager.GetLanguage(764);
                break;
            case 2://已選中
                StateLable.text = LanguageManager.GetLanguage(763);
                BackSprite.spriteName = "xuanze_2";
                break;
        }
        Quality.gameObject.SetActive(curconfig.Quality>0);
        if (curconfig.Quality>0)
        {
            ShopConfig.SetQulityInfo(Quality, QualityLable, curconfig.Quality);
        }
        for (int i=0, imax = StarsList.Count;i<imax;i++)
        {
            StarsList[i].enabled = true;
            // The star count is the last decimal digit of the shop ID. ID 1032 gives 2, so stars 0
            // and 1 use xing_2 and star 2 uses xing_1.
            StarsList[i].spriteName = curID % 10 > i ? "xing_2" : "xing_1";
        }
    }
    public void SetOldInfo( int id)
    {
        curconfig = null;
		// The texture comes from a material loaded under "M" followed by the ID.
		Icon.mainTexture = ResManager.GetResouse<Material>("M" + id).mainTexture;
        Name.text = LanguageManager.GetLanguage(4765);
        // Shown as selected only if no SetInfo call has recorded an in-use skin.
        if (UsedItem != null)
        {
            curState = 0 ;
        }
        else
        {
            curState =  2;
        }

		BackSprite.spriteName = "xjm_4";
		switch (curState)
		{
			case 0://未选中
			case 1://未选中
				StateLable.text = LanguageManager.GetLanguage(764);
				break;
			case 2://已選中
				StateLable.text = LanguageManager.GetLanguage(763);
				BackSprite.spriteName = "xuanze_2";
				break;
		}
        // There is no config here, so quality, how-to-get text and stars are all hidden.
        Quality.gameObject.SetActive(false);
        HuoDeLable.gameObject.SetActive(false);
        for (int i = 0; i < StarsList.Count; i++)
        {
            StarsList[i].enabled = false ;
        }
        
	}

}
