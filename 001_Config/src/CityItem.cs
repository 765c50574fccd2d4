/*
 * List entry for one city in the city picker. SetCity fills and highlights it, and Click makes its
 * location current, refreshes the rank panel, closes the picker and shows a success message.
 */
using UnityEngine;

public class CityItem : MonoBehaviour
{
    public UILabel CityLable;
    public UISprite Back;

    /// <summary>
    /// Set by SetCity to the city whose location equals ChangeCityPopPanel.CurLocation; Click does
    /// not change it.
    /// </summary>
    public static Config.ConfigObj.CityConfig SelectedCity;

    public Config.ConfigObj.CityConfig city;
    public uint Localtion;

    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            CityLable = r.ObjectList[0].GetComponent<UILabel>();
            gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
                Click();
            };
            Back = r.ObjectList[1].GetComponent<UISprite>();
        }
    }

    public void SetCity(Config.ConfigObj.CityConfig config)
    {
        city = config;
        CityLable.text = LanguageManager.GetLanguage(config.Name);
        Localtion = city.Location;
        // A match with the panel's current location marks this as the selected row, with green
        // text and a distinct background.
        if (ChangeCityPopPanel.CurLocation == Localtion)
        {
            CityLable.color = GameData.Green;
            Back.spriteName = "bg_shenglvan";
            SelectedCity = city;
        }
        else
        {
            CityLable.color = GameData.White;
            Back.spriteName = "liebiao3";
        }
    }

    public void Click()
    {
        ChangeCityPopPanel.CurLocation = city.Location;
        RankPanel.Instance.Refresh();
        ChangeCityPopPanel.instance.Close();
        PopMessageUIItem.Show(LanguageManager.GetLanguage(4264, CityLable.text), PopMessageUIItem.PopType.Success);
    }
}
