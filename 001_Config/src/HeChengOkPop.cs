/*
 * Shows the result popup after an item is crafted. Show lazily creates one instance from the
 * HeChengOkPop prefab under the UI root, stores the item ID and opens it. Close destroys the
 * object, so the static reference then compares equal to null and the next Show builds a new one.
 * Open fills in the name and picks the title, icons and stars by equip type, then reveals the main
 * icon and re-enables the labels after 1.167 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Config;
using ConfigObj = Config.ConfigObj;

public class HeChengOkPop : BasePanel
{
    static HeChengOkPop minstance;
    UILabel Title;
    UILabel Name;
    UILabel Des;
    List<UISprite> Stars = new List<UISprite>();
    List<UITexture> IconList = new List<UITexture>();
    int ID;
    public static void Init()
    {
        if (minstance == null)
        {
            GameObject g = ResManager.GetGameObj("HeChengOkPop");
            g.transform.parent = UICenter.instance.Root;
            g.transform.localPosition = new Vector3(0, 0, -200);
            g.transform.localScale = Vector3.one;
            minstance = g.AddComponent<HeChengOkPop>();
            LanguageManager.FilterUILable(g.transform);
        }
    }

    public static void Show(int id)
    {
        Init();
        minstance.ID = id;
        minstance.Open();
    }
    public override void Awake()
    { 
        base.Awake();
		// Object list layout: 0 is the title, 1 to 3 the stars, 4 the main icon, 5 the close
		// button, 6 to 16 extra icons, 17 the description and 19 the name. Without a UIReference
		// every field stays null.
		UIReference r =  GetComponent<UIReference>();
		if(r != null)
		{
		        Title  =  r.ObjectList[0].GetComponent<UILabel>();
		    for (int i = 1; i < 4; i++)
		    {
		        Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
		    }
		    IconList.Add(r.ObjectList[4].GetComponent<UITexture>());
		
		    r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate { Close(); };
		
		    for (int i = 6; i < 17; i++)
		    {
		        IconList.Add(r.ObjectList[i].GetComponent<UITexture>());
		    }
		
		Name = r.ObjectList[19].GetComponent<UILabel>();
		Des =  r.ObjectList[17].GetComponent<UILabel>();
		}
    }

    public override void Open()
    {
        base.Open();
        ConfigObj.ShopConfig shopData = ConfigObj.ShopConfig.getEquip(ID);

        Name.text = LanguageManager.GetLanguage(shopData.Name);
        Des.text = string.Empty;

        IconList[0].enabled = false;

        // The main icon stays hidden for 1.167 seconds; turning the labels off and on again then
        // reruns their enable handling.
        Loom.QueueOnMainThread(() =>
                                   {
                                       Name.gameObject.SetActive(false);
                                       Des.gameObject.SetActive(false);
                                       Title.gameObject.SetActive(false);

                                       IconList[0].enabled = true;
                                        
                                       Name.gameObject.SetActive(true);
                                       Des.gameObject.SetActive(true);
                                       Title.gameObject.SetActive(true);
                                   },1.167f);

        SoundManager.instance.PlayEvent("UIS_Hecheng_pifu");

        // Only types 2, 3 and 11 set the title and textures; any other type keeps the title and
        // textures from the prefab.
        switch (shopData.EquipType)
        {
            //鱼掌套装
            case 2:
                Title.text = LanguageManager.GetLanguage(4801);
                foreach (UISprite star in Stars)
                {
                    star.enabled = false;
                }
                Texture2D fishT = ResManager.GetResouse<Texture2D>(shopData.IconI);
                foreach (UITexture t in IconList)
                {
                    t.mainTexture = fishT;
                }

                break;
            //鱼章
            case 3:
                Title.text = LanguageManager.GetLanguage(4802);
                foreach (UISprite star in Stars)
                {
                    star.enabled = false;
                }
                // Type 3 sets the main icon to 140 by 140 and uses Icon instead of IconI.
                IconList[0].width = IconList[0].height = 140;
                Texture2D fishToken = ResManager.GetResouse<Texture2D>(shopData.Icon);
                foreach (UITexture t in IconList)
                {
                    t.mainTexture = fishToken;
                }

                break;
                //鱼壳
            case 11:
                // A level digit of 2 or more gives title 4892, otherwise 4800; e.g. ID 1232 gives
                // 4892.
                int shap = ID % 10;
                if (shap >= 2)
                {
                    Title.text = LanguageManager.GetLanguage(4892);
                }
                else
                {
                    Title.text = LanguageManager.GetLanguage(4800);
                }
                
                foreach (UISprite star in Stars)
                {
                    star.enabled = false;
                }
                Texture2D fishShapT = ResManager.GetResouse<Texture2D>(shopData.IconI);
                foreach (UITexture t in IconList)
                {
                    t.mainTexture = fishShapT;
                }
                // The stars appear together with the icon: level 2 lights stars 0 and 1 with
                // xing_2 and leaves star 2 as xing_1.
                Loom.QueueOnMainThread(() =>
                                           {
                    int nowLevel = ID % 10;
                    for (int i = 0; i < 3; i++)
                    {
                        Stars[i].enabled = true;
                        Stars[i].spriteName = i < nowLevel ? "xing_2" : "xing_1";
                    }
                },1.167f);
                break;
        }
    }
    public override void Close()
    {
        base.Close();
        // Destroying the object lets Init build a fresh popup next time.
        Destroy(gameObject);
    }
}
