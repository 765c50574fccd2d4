/*
 * The second survey panel. On each Open it rebuilds one WenJuanItem per WenJuanConfig entry from a
 * hidden template and stacks them downward. Submit stays blocked until every item has an answer.
 * CheckAnswerOver recomputes canTiJiao and the button sprite; it is public and reachable through
 * the static instance. Submit joins the answer indices with '|' and, on success, closes, refreshes
 * the right-side button, shows a message and opens the download panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Config;
using Config.ConfigObj;

public class WenJuan2PopPanel : BaseUIPopPanel
{
    public GameObject wenJuanItem;
    public static WenJuan2PopPanel instance;
    public UISprite okBtn;
    private bool canTiJiao;

    private List<WenJuanItem> wenJuanItemList = new List<WenJuanItem>();

    public override void Awake()
    {
        base.Awake();
        // The static instance always points to the most recently awoken panel.
        instance = this;
        curPanel = UIPopPanelType.WenJuan2PopPanel;

        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };

            okBtn = r.ObjectList[1].GetComponent<UISprite>();
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                // Until every item is answered, pressing submit only shows message 4374.
                if (canTiJiao == false)
                {
                    PopMessageUIItem.Show(4374);
                    return;
                }

                string answerStr = string.Empty;
                foreach (var item in wenJuanItemList)
                {
                    // Each answer is prefixed with '|' and the first one is cut off below: answers
                    // "2","0","1" build "|2|0|1", which becomes "2|0|1".
                    answerStr += "|" + item.GetAnswerIndex();
                }


                answerStr = answerStr.Substring(1);

                NetworkUpdater.instance.PbesurveyPbeSureyAnswer((err) =>
                {
                    // A null error or a nonzero code is ignored, and the panel stays open.
                    if (err != null && err.RetCode == 0)
                    {
                        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                        //更新右侧按钮显示
                        if (RightButtonPanel.instance != null)
                        {
                            RightButtonPanel.instance.CheckWenJuan();
                        }
                        PopMessageUIItem.Show(4342);
                        // The download panel is requested only after the survey popup has been
                        // closed.
                        UICenter.instance.OpenPopPanel(UIPopPanelType.WenJuanDownLoadPopPanel);
                    }
                }, answerStr);
            };

            wenJuanItem = r.ObjectList[2];
            wenJuanItem.SetActive(false);

            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
        }

    }

    void RefreshButton()
    {
        if (okBtn != null)
        {
            if (canTiJiao == true)
            {
                okBtn.spriteName = "bg_yuanlv";
            }
            else
            {
                okBtn.spriteName = "bg_yuanlvg";
            }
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


    public override void Open()
    {
        base.Open();

        // Clones from the previous open are destroyed so the list matches the current config.
        foreach (var oldItem in wenJuanItemList)
        {
            if (oldItem != null) Destroy(oldItem.gameObject);
        }
        wenJuanItemList.Clear();

        if (WenJuanConfig.Get() != null)
        {
            int index = 0;
            // Stacking starts at the template's own Y position.
            float lastY = wenJuanItem.transform.localPosition.y;

            foreach (var item in WenJuanConfig.Get().Values)
            {
                if (wenJuanItem != null)
                {
                    GameObject go = Instantiate(wenJuanItem) as GameObject;
                    go.transform.parent = wenJuanItem.transform.parent;
                    go.transform.localScale = Vector3.one;
                    go.SetActive(true);

                    WenJuanItem wjItem = go.AddComponent<WenJuanItem>();
                    int answerCount = wjItem.SetData(item);


                    wenJuanItemList.Add(wjItem);

                    // Clones take the template's X, the running Y, and Z 0.
                    go.transform.localPosition = new Vector3(wenJuanItem.transform.localPosition.x, lastY, 0);


                    // Each item uses 50 units plus 50 per answer: from Y 0, an item with 3 answers
                    // puts the next one at -200.
                    lastY = lastY - 50 - answerCount * 50;
                    index++;


                }
            }
        }

    

        // This also runs when the config is null; an empty list leaves canTiJiao true.
        CheckAnswerOver();
    }


   public void CheckAnswerOver()
    {
        bool hasNull = false;

        foreach (var item in wenJuanItemList)
        {
            // An empty answer index means that item is still unanswered.
            if (item.GetAnswerIndex() == string.Empty) hasNull = true;
        }

        canTiJiao = !hasNull;
        RefreshButton();
    }
}
