/*
 * The first survey popup. Buttons 0 and 3 just close it, and button 2 moves on to
 * WenJuan2PopPanel. Button 1 closes it, sends PbesurveyPbeRightAnswer with "1" and no callback,
 * then refreshes the right-side survey button. Start and Close only forward to the base class.
 */
using UnityEngine;
using Config;

public class WenJuan1PopPanel : BaseUIPopPanel
{
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.WenJuan1PopPanel;

        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };

            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                // With a null callback the server's answer is not checked here, and the right-side
                // button is refreshed at once.
                NetworkUpdater.instance.PbesurveyPbeRightAnswer(null, "1");
                //更新右侧按钮显示
                if (RightButtonPanel.instance != null)
                {
                    RightButtonPanel.instance.CheckWenJuan();
                }
            };

            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.WenJuan2PopPanel);
            };


            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            }; 
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Close()
    {
        base.Close();
    }

  
}
