/*
 * Renders one questionnaire question and its options and collects the player's choices. SetData
 * writes the title and clones the hidden option template once for each '|'-separated answer,
 * stacking the clones 50 units apart below the title. It returns the number of rows used, for the
 * caller's layout. Clicks toggle each clone's selectSp marker and notify WenJuan2PopPanel.
 * GetAnswerIndex turns the active markers into an answer string.
 */
using UnityEngine;
using System.Collections.Generic;

using Config.ConfigObj;

public class WenJuanItem : BaseUIItem
{
    public UILabel titleLabel;

    public GameObject xuanXiangObj;

    public Config.ConfigObj.WenJuanConfig currConfig;

    /// <summary>
    /// Clones are kept in creation order, so list index + 1 is the answer number.
    /// </summary>
    List<GameObject> xuanXiangList = new List<GameObject>();

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            titleLabel = r.ObjectList[0].GetComponent<UILabel>();
            xuanXiangObj = r.ObjectList[1];
            // The template stays hidden; only its clones are shown.
            xuanXiangObj.SetActive(false);
        }
    }

    public int SetData(WenJuanConfig config)
    {
        currConfig = config;

        if (config != null)
        {
            titleLabel.text = config.Id + "." + config.question;
        }


        return GetXuanXiang(config.answer);
    }


    private int GetXuanXiang(string answerStr)
    {
        string[] tempAnswers = answerStr.Split('|');

        // The title height in whole 50-unit rows, truncated: a height of 120 gives 2, so the first
        // option sits 100 below the template.
        int dd = (int)(titleLabel.height / 50f);
        for (int i = 0; i < tempAnswers.Length; i++)
        {
            if (xuanXiangObj != null)
            {
                GameObject xuanXiang = (GameObject)GameObject.Instantiate(xuanXiangObj);
                xuanXiang.transform.parent = xuanXiangObj.transform.parent;
                xuanXiang.transform.localScale = Vector3.one;
                // Option i sits at the template's y minus dd*50 minus i*50.
                xuanXiang.transform.localPosition = new Vector3(xuanXiangObj.transform.localPosition.x, xuanXiangObj.transform.localPosition.y - dd * 50 - i * 50, 0);

                UILabel tenpLabel = xuanXiang.transform.Find("titleLabel").GetComponent<UILabel>();
                tenpLabel.text = tempAnswers[i];

                xuanXiang.transform.Find("selectSp").gameObject.SetActive(false);
                xuanXiang.SetActive(true);

                xuanXiangList.Add(xuanXiang);

                xuanXiang.AddComponent<MyUIButtonListener>().onClick = SelectXuanXiangHandler;
            }
        }
        // With 4 answers and dd 2, this returns 6 rows.
        return tempAnswers.Length + dd;
    }

    /// <summary>
    /// An option value of 0 makes single choice, clearing every marker before setting the clicked
    /// one; any other value toggles the clicked marker alone.
    /// </summary>
    void SelectXuanXiangHandler(GameObject go)
    {
        if (go != null)
        {
            if (currConfig.option == 0)
            {
                foreach (GameObject temp in xuanXiangList)
                {
                    if (temp != null)
                    {
                        temp.transform.Find("selectSp").gameObject.SetActive(false);
                    }
                }

                if (!go.transform.Find("selectSp").gameObject.activeInHierarchy)
                {
                    go.transform.Find("selectSp").gameObject.SetActive(true);
                }
            }
            else
            {
                if (!go.transform.Find("selectSp").gameObject.activeInHierarchy)
                {
                    go.transform.Find("selectSp").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.Find("selectSp").gameObject.SetActive(false);
                }
            }

            if (WenJuan2PopPanel.instance != null)
            {
                WenJuan2PopPanel.instance.CheckAnswerOver();
            }
        }
    }

    /// <summary>
    /// With options 1 and 3 selected it builds "*1*3" and strips the first '*' to give "1*3"; with
    /// none selected it returns an empty string.
    /// </summary>
    public string GetAnswerIndex()
    {
        string xuanze = string.Empty;
        for (int i = 0; i < xuanXiangList.Count; i++)
        {
            GameObject go = xuanXiangList[i];
            if (go.transform.Find("selectSp").gameObject.activeInHierarchy)
            {
                xuanze += "*" + (i + 1);
            }
        }

        if (xuanze != string.Empty)
        {
            xuanze = xuanze.Substring(1);
        }

        return xuanze;
    }
}
