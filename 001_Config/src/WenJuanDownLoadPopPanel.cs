/*
 * A popup that asks the server for a code on each Open and shows it in a label. One button copies
 * that label to the clipboard and shows a success message, and another opens a fixed download URL.
 * Two more buttons close the popup by asking UICenter to show no pop panel. Close only defers to
 * the base panel.
 */
using UnityEngine;
using usercmd;


public class WenJuanDownLoadPopPanel : BaseUIPopPanel
{

    private UILabel numberLabel;
    public override void Awake()
    {
        base.Awake();
        this.curPanel = UIPopPanelType.WenJuanDownLoadPopPanel;

        UIReference curReferce = base.GetComponent<UIReference>();

        if (curReferce != null)
        {
            curReferce.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            curReferce.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            curReferce.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                string number = numberLabel.text;
                // Skips both the copy and the success message while the label is empty.
                if (!string.IsNullOrEmpty(number))
                {
                    NetworkUpdater.instance.PasteBoard(number);
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("785"), PopMessageUIItem.PopType.Success);
                }

            };

            numberLabel = curReferce.ObjectList[3].GetComponent<UILabel>();

            curReferce.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
				string url = "https://survey-download.example/app";
                Application.OpenURL(url);
            };

        }
        
    }


    public override void Open()
    {
        base.Open();

        NetworkUpdater.instance.PbesurveyPbeRightCode(delegate(usercmd.PbeCode info, usercmd.RetErrorMsg err)
        {
            // The label is overwritten only on a reply with no error and a non-null code, so a
            // failed request leaves its earlier text in place.
            if (err == null)
            {
                if (info != null)
                {
					if (numberLabel != null)
					{
						numberLabel.text = info.Code;
					}
                }
            }
        });

    }

    public override void Close()
    {
        base.Close();
    }



}
