/*
 * Popup that lists every CityConfig entry as a CityItem row. It is created once under the UI root
 * and destroyed when closed. Show does nothing when the "ChangeCityOpen" game config entry exists
 * and its Key is not "1"; a missing entry still lets it open. Awake clones the template row once
 * per extra city, stacks the rows downward and fills them in the order of the config dictionary's
 * values.
 */
using UnityEngine;
using System.Collections.Generic;
using Config;
using Config.ConfigObj;


public class ChangeCityPopPanel : BasePanel
{
    public static ChangeCityPopPanel instance { get; private set; }
    List<CityItem> ItemList = new List<CityItem>();
    public static uint CurLocation = 0;
    private static void Init()
    {
        // Close destroys the object, and Unity's == treats a destroyed component as null, so the
        // next Show rebuilds the panel here.
        if (instance == null)
        {
            GameObject tmpobj = ResManager.GetGameObj("ChangeCityPopPanel");

            tmpobj.transform.parent = UICenter.instance.Root;
            tmpobj.transform.localPosition = Vector3.zero;
            tmpobj.transform.localScale = Vector3.one;
            instance = tmpobj.AddComponent<ChangeCityPopPanel>();
            LanguageManager.FilterUILable(tmpobj.transform);
        } 
    }
    public static void Show()
    {
        if (Config.ConfigObj.GameConfig.Get("ChangeCityOpen") != null && Config.ConfigObj.GameConfig.Get("ChangeCityOpen").Key != "1") return;//服务器控制开关
        Init();
        instance.Open();
    }
    public override void Awake()
    {
        base.Awake();
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            // CityItem is added to the template before cloning, so every Instantiate copy already
            // carries one for GetComponent to find.
            ItemList.Add(reference.ObjectList[0].AddComponent<CityItem>());
            int num = CityConfig.Get().Count;
            List<Config.ConfigObj.CityConfig> Configlist = new List<Config.ConfigObj.CityConfig>((Config.ConfigObj.CityConfig.Get().Values));
            // Starts at 1 because the template itself is row 0. Example: 3 cities give two clones
            // at -67 and -134 below the template.
            for (int i = 1; i < num; i++)
            {
                GameObject item = Instantiate(reference.ObjectList[0]) as GameObject;
                item.transform.parent = reference.ObjectList[2].transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = ItemList[ItemList.Count - 1].transform.localPosition - Vector3.up * 67f;
                ItemList.Add(item.GetComponent<CityItem>());
            }
            for (int i = 0; i < num; i++) 
                ItemList[i].SetCity(Configlist[i]);
            // Slot 1 shows the currently selected city.
            reference.ObjectList[1].AddComponent<CityItem>().SetCity(CityItem.SelectedCity);
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Close();
            };
        }
    }
    public override void Open()
    {
        // The panel registers itself as the current temporary pop panel before the base open runs.
        BasePanel.curPopTempPanel = this;
        base.Open();
    }
    public override void Close()
    {
        base.Close();
        // Destroyed on every close; Show rebuilds it through Init.
        Destroy(gameObject);
    }
}
