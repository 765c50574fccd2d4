/*
 * Shows a report dialog built from a prefab on demand, with the reported account's name and a
 * pop-up list of five reasons. Show runs Init and Open before it fills the name, message ID and
 * report type, because instance exists only after Init. ReportClick reads those fields later. It
 * sends the type, the ID and the chosen reason's data, and on a zero return code it shows a
 * success message and closes. Close destroys the object.
 */
using UnityEngine;
using usercmd;

public class ReportUIPanel : BaseUIPanel
{
    private static ReportUIPanel instance = null;
    private UILabel ReportName = null;
    private UIPopupList ReportPop = null;
    private string Mid = string.Empty;
    private ReprotType curtype;

    private static void Init()
    {
        if (instance == null)
        {
            GameObject UIObj = ResManager.GetGameObj("ReportUIPanel", null);
            UIObj.transform.parent = UICenter.instance.Root;
            UIObj.transform.localPosition = Vector3.zero;
            UIObj.transform.localScale = Vector3.one;


            instance = UIObj.AddComponent<ReportUIPanel>();

            LanguageManager.FilterUILable(UIObj.transform);
        }
    }

    public static void Show(ReprotType type, string mid, string account)
    {

        Init();
        instance.Open();
        instance.ReportName.text = account;
        instance.Mid = mid;
        instance.curtype = type;
    }


    public override void Awake()
    {
        base.Awake();
        UIReference r = this.GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Close();
            };

            ReportName = r.ObjectList[1].GetComponent<UILabel>();

            ReportPop = r.ObjectList[2].GetComponent<UIPopupList>();


            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = this.ReportClick;

            // Each reason's data value is 1 to 5 in list order, and that integer is what
            // ReportClick sends; the first reason starts selected.
            ReportPop.Clear();
            ReportPop.AddItem(LanguageManager.GetLanguage(1885), 1);
            ReportPop.AddItem(LanguageManager.GetLanguage(1886), 2);
            ReportPop.AddItem(LanguageManager.GetLanguage(1887), 3);
            ReportPop.AddItem(LanguageManager.GetLanguage(1888), 4);
            ReportPop.AddItem(LanguageManager.GetLanguage(1889), 5);
            ReportPop.value = LanguageManager.GetLanguage(1885);
        
        }
    }

    public override void Open()
    {
        base.Open();
    }

    public void ReportClick(GameObject go)
    {
      
        NetworkUpdater.instance.AddReport((RetErrorMsg err) => 
        {
            // Any nonzero code leaves the dialog open and shows no message from here.
            if (err.RetCode == 0)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(1897), PopMessageUIItem.PopType.Success, false);
                Close();
            }
        }, (int)curtype, Mid, (int)ReportPop.data);
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
    }

}
