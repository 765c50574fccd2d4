/*
 * Sets the look of one ladder step for the local player or for others, using shared materials, and
 * routes the protect button's click to the manager. It relies on the base item's Awake to fill the
 * reference list before it reads its own slots.
 */
using UnityEngine;

public class AccumulationLittleItem : AccumulationBaseItem
{
    Renderer StepRender;
    Renderer BackRender;

    GameObject ProtectBtn;
    public override void Awake()
    {
        // The base call must come first because the slots below are read from the reference list
        // that the base Awake fills.
        base.Awake();
        StepRender = r.ObjectList[2].renderer;
        BackRender = r.ObjectList[3].renderer;
        ProtectBtn = r.ObjectList[6];
        NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[6]).onClick = ProtectClick;
    }

    public override void SetSelfStep(bool isSelf)
    {
        base.SetSelfStep(isSelf);
        // sharedMaterial swaps the shared asset without creating a per-renderer copy.
        if(isSelf)
        {
            StepRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijie1_self");
            BackRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijiedi_self");
            // Bit 2 of FState is the same flag the manager checks before it allows protection to
            // be used.
            if ((AccumulationManager.Instance.selfStepInfo.FState & 2u) != 0u)
            {
                // SelfIcon may still be null before an icon has been handed to this step, so the
                // effect is skipped in that case.
                if(SelfIcon != null)
                    SelfIcon.PlayEffect("BaoHuIdle",false, 0);
                ProtectBtn.SetActive(false);
            }
            else
            {
                ProtectBtn.SetActive(true);
            }
        }
        else
        {
            StepRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijie1_normal");
            BackRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijiedi_normal");
            ProtectBtn.SetActive(false);
        }
    }

    public void ProtectClick(GameObject go)
    {
        AccumulationManager.Instance.UseProtect();
    }
}
