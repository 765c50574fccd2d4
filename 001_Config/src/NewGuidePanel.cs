/*
 * Shows a two-step guide for new players, with exactly one step object active at a time; going
 * past the last step starts login. Awake builds the step list and wires the buttons. Open shows
 * the current step and reports game step 10. NextStep either moves forward or, on the last step,
 * logs in with the static loginName and reports step 11. loginName is static and has to be set
 * before the player reaches the last step.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewGuidePanel : BaseUIPanel
{
    List<GameObject> StepList;
    int curIndex = 0;
    public static string loginName=string.Empty;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.NewGuidePanel;

        StepList = new List<GameObject>();

        AddScript();
    }

    public void AddScript()
    {
        StepList.Add(Get("Step_1").gameObject);
        StepList.Add(Get("Step_2").gameObject);

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = NextStep;
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = NextStep;

            // On its first click, the third reference disables its own collider, so the two sounds
            // play only once; the second sound is delayed by 0.25 seconds.
            r.ObjectList[2].AddComponent<UIEventListener>().onClick = (GameObject go) =>
            {
                go.GetComponent<BoxCollider>().enabled = false;
                SoundManager.instance.PlayEvent(SoundType.SelfSpilt, false, 1f);
                Loom.QueueOnMainThread(()=> SoundManager.instance.PlayEvent(SoundType.Eat, false, 1f), 0.25f);
            };

            r.ObjectList[3].GetComponent<UITexture>().mainTexture = (Texture)ResManager.GetResouse<Texture2D>("60");
            r.ObjectList[4].GetComponent<UITexture>().mainTexture = (Texture)ResManager.GetResouse<Texture2D>("64");
            r.ObjectList[5].GetComponent<UITexture>().mainTexture = (Texture)ResManager.GetResouse<Texture2D>("64");

        }
    }

    public override void Open()
    {
        base.Open();
        RefreshPanel();

        ReportTool.SendGameStep(10);
    }

    void RefreshPanel()
    {
        // Only the step at curIndex stays active; for example, curIndex 1 hides Step_1 and shows
        // Step_2.
        for (int i = 0; i < StepList.Count; ++i)
        {
            if (i == curIndex)
            {
                StepList[i].SetActive(true);
            }
            else
            {
                StepList[i].SetActive(false);
            }
        }
    }

    public void NextStep(GameObject go)
    {
        if (curIndex < StepList.Count - 1)
        {
            curIndex++;
            RefreshPanel();
        }
        else
        {
            NetworkUpdater.instance.Login(loginName);

            ReportTool.SendGameStep(11);
        }
    }
}
