/// <summary>
/// Terrace-sized step that also swaps its step and backing renderers between the self and normal
/// shared materials, loaded by name, whenever the self highlight changes.
/// </summary>
public class AccumulationBigItem : AccumulationBaseItem {

    private UnityEngine.Renderer StepRender;

    private UnityEngine.Renderer BackRender;

    // 加载UI组件
    public override void Awake() {
        base.Awake();
        // Slot 1 is read again after base.Awake; slots 2 and 3 hold the two renderers.
        this.mAnimation = r.Get<UnityEngine.Animation>(1);
        this.StepRender = this.r.ObjectList[2].renderer;
        this.BackRender = this.r.ObjectList[3].renderer;
    }

    // 设置自身的显示
    public override void SetSelfStep(bool isSelf) {
        base.SetSelfStep(isSelf);
        if (isSelf) {
            this.StepRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijie1_self");
            this.BackRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijiedi_self");
        }
        else {
            this.StepRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijie1_normal");
            this.BackRender.sharedMaterial = AccUtils.LoadMaterial("yuntaijiedi_normal");
        }
    }
}
