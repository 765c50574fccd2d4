/// <summary>
/// One ladder step. It shows its number and spawns reward props above itself while the player has
/// not yet passed it. It also holds the player's model and icon, or other players' icons.
/// AccumulationCreator takes it from the pool and calls SetInfo(int). SetSelfInfo, SetModelIcon and
/// the ShowHide methods then let other code place or hide the player's piece. Every prop, icon and
/// model comes from the AccumulationCreator pool and goes back there through Reset or Disable.
/// Awake must run before SetInfo, since it creates the lists and reads the UI parts.
/// </summary>
public class AccumulationBaseItem : UnityEngine.MonoBehaviour {

    protected UIReference r;

    protected UILabel Step;

    protected UnityEngine.Animation mAnimation;

    public int step {get; private set;} // 台阶ID

    public System.Collections.Generic.List<AccumulationPropItem> PropItems {get; private set;} // 财宝道具

    public UnityEngine.Transform ModelTrans {get; private set;}

    public UnityEngine.Transform IconTrans {get; private set;}

    public AccumulationModelItem Model {get; private set;} // 棋子

    public AccumulationIconItem SelfIcon {get; private set;}

    public System.Collections.Generic.List<AccumulationIconItem> IconItems {get; private set;} // 头像管理

    // 是否能够获得奖励
    public bool haveEat {
        get {
            // Star rewards count even on floors already reached; an item reward counts only above
            // the player's MaxFloor.
            Config.ConfigObj.LadderConfig curConfig = Config.ConfigObj.LadderConfig.GetReward(this.step);
            bool cando = ((curConfig.Stars > 0) 
                        || ((curConfig.ObjID != 0) 
                        && (step > AccumulationManager.Instance.selfStepInfo.MaxFloor)));
            return cando;
        }
    }

    // 加载UI组件
    public virtual void Awake() {
        // The lists are made on every Awake; the UI lookups run only while r is still empty.
        this.PropItems = new System.Collections.Generic.List<AccumulationPropItem>();
        this.IconItems = new System.Collections.Generic.List<AccumulationIconItem>();
        if ((this.r == null)) {
            this.r = this.GetComponent<UIReference>();
            // UIReference slots by index: 0 is the step label, 1 the Animation, 4 the parent for
            // the player's piece, and 5 the parent for other players' icons.
            this.Step = this.r.Get<UILabel>(0);
            this.mAnimation = this.r.Get<UnityEngine.Animation>(1);
            this.ModelTrans = this.r.ObjectList[4].transform;
            this.IconTrans = this.r.ObjectList[5].transform;
            NGUITools.AddMissingComponent<MyUIButtonListener>(this.gameObject).onClick = delegate(UnityEngine.GameObject go) {
                                                                                             this.StartCoroutine(this.StepClick());
                                                                                         };
        }
        this.StartCoroutine(this.DelayIdle());
    }

    // 初始化奖励item信息
    public void SetInfo(int step) {
        this.step = step;
        this.Step.text = step.ToString();
        // Does nothing unless this step is the player's own floor.
        this.SetSelfInfo(AccumulationManager.Instance.selfStepInfo);
        this.InitProps();
    }

    // 初始化奖励
    public void InitProps() {
        // Steps up to MaxFloor get no props.
        if ((this.step <= AccumulationManager.Instance.selfStepInfo.MaxFloor)) {
            return;
        }
        Config.ConfigObj.LadderConfig curConfig = Config.ConfigObj.LadderConfig.GetReward(this.step);
        float dis = 1.7f;
        int starcount = curConfig.Stars;
        // realcount is the row length used for centring. With 2 stars and an item, the stars sit
        // at x −1.7 and 0 and the item at 1.7, all at height 1.7 and z −1.
        int realcount = (starcount + ((curConfig.ObjID == 0) 
                        ? 0
                        : 1));
        AccumulationPropItem propitem;
        for (int i = 0; (i < starcount); i++) {
            propitem = AccumulationCreator.Instance.CreatItem<AccumulationPropItem>(this.transform, AccUtils.starid.ToString());
            propitem.SetInfo(AccUtils.starid);
            propitem.transform.localPosition = new UnityEngine.Vector3((dis 
                                * ((((2 * i) 
                                + 1) 
                                - realcount) * 0.5f)), dis, -1);
            this.PropItems.Add(propitem);
        }
        if ((curConfig.ObjID != 0)) {
            // An ObjID missing from ShopConfig still takes its slot but shows the wenhaoid prop.
            if (Config.ConfigObj.ShopConfig.ContainsKey(curConfig.ObjID)) {
                propitem = AccumulationCreator.Instance.CreatItem<AccumulationPropItem>(this.transform, curConfig.ObjID.ToString());
                Config.ConfigObj.ShopConfig curEquip = Config.ConfigObj.ShopConfig.getEquip(curConfig.ObjID);
                propitem.SetInfo(curConfig.ObjID);
            }
            else {
                propitem = AccumulationCreator.Instance.CreatItem<AccumulationPropItem>(this.transform, AccUtils.wenhaoid.ToString());
                propitem.SetInfo(AccUtils.wenhaoid);
            }
            propitem.transform.localPosition = new UnityEngine.Vector3((dis 
                            * ((((2 * starcount) 
                            + 1) 
                            - realcount) * 0.5f)), dis, -1);
            this.PropItems.Add(propitem);
        }
        // Every prop shows here, because the early return already ensured step is above MaxFloor.
        this.ShowHideProp(true, false);
    }

    // 初始化头像模型
    public void SetInfo(System.Collections.Generic.List<usercmd.RLadderInfo> list) {
        this.Reset();
        usercmd.RLadderInfo info;
        AccumulationIconItem icon;
        float dis = 0.5f;
        for (int i = 0; (i < list.Count); i++) {
            info = list[i];
            // The player's own entry is skipped, but x still uses i from the full list, so its
            // slot stays empty. With 3 entries the x values are −0.5, 0 and 0.5, and each later
            // icon sits 0.2 lower in z.
            if ((info.Id != LocalDataManager.ID)) {
                icon = AccumulationCreator.Instance.CreatItem<AccumulationIconItem>(this.IconTrans, string.Empty);
                icon.transform.localPosition = new UnityEngine.Vector3((dis 
                                * ((((2 * i) 
                                + 1) 
                                - list.Count) * 0.5f)), 0, (-i 
                                * 0.2f));
                icon.SetInfo(info);
                this.IconItems.Add(icon);
            }
        }
    }

    // 初始化自身的信息
    public void SetSelfInfo(usercmd.RLadderInfo info) {
        // Builds the player's piece only for this exact floor. The icon is shown and the model
        // hidden. The icon is added to IconItems so that Reset pools it.
        if (((info == null) 
                    || (this.step != ((int)(info.Floor))))) {
            return;
        }
        AccumulationIconItem icon = AccumulationCreator.Instance.CreatItem<AccumulationIconItem>(this.ModelTrans, string.Empty);
        this.Model = AccumulationCreator.Instance.CreatItem<AccumulationModelItem>(this.ModelTrans, string.Empty);
        this.SetModelIcon(this.Model, icon);
        this.ShowHideModel(false);
        this.ShowHideIcon(true);
        icon.SetInfo(info);
        icon.SetIsSelf(true);
        this.IconItems.Add(icon);
        this.SetSelfStep(true);
    }

    // 摆放模型与头像
    public void SetModelIcon(AccumulationModelItem model, AccumulationIconItem icon) {
        // A null argument still overwrites Model or SelfIcon. The icon sits 0.9 above the model's
        // origin.
        this.Model = model;
        if ((model != null)) {
            model.transform.parent = this.ModelTrans;
            model.transform.localPosition = UnityEngine.Vector3.zero;
            model.transform.localEulerAngles = UnityEngine.Vector3.zero;
            model.transform.localScale = UnityEngine.Vector3.one;
        }
        this.SelfIcon = icon;
        if ((icon != null)) {
            icon.transform.parent = this.ModelTrans;
            icon.transform.localPosition = new UnityEngine.Vector3(0, 0.9f, 0);
            icon.transform.localEulerAngles = UnityEngine.Vector3.zero;
            icon.transform.localScale = UnityEngine.Vector3.one;
        }
    }

    // 设置模型隐藏显示
    public void ShowHideModel(bool isshow) {
        if ((this.Model != null)) {
            this.Model.gameObject.SetActive(isshow);
        }
    }

    // 设置头像隐藏显示
    public void ShowHideIcon(bool isshow) {
        if ((this.SelfIcon != null)) {
            this.SelfIcon.gameObject.SetActive(isshow);
        }
    }

    // 播放模型吃掉礼物
    public System.Collections.IEnumerator PlayModleEat() {
        // Finishes at once unless haveEat holds.
        if (this.haveEat) {
            yield return this.StartCoroutine(this.Model.EatProp(this.PropItems));
        }
        else {
            yield break;
        }
    }

    // 重置
    private void Reset() {
        // Clears the self highlight. Props stay; only Disable returns them.
        this.SetSelfStep(false);
        if ((this.Model != null)) {
            AccumulationCreator.Instance.RemoveToUnUse(this.Model);
            this.Model = null;
        }
        for (int i = 0; (i < this.IconItems.Count); i++) {
            // The list is cleared after the loop rather than item by item, so the indexing stays
            // valid.
            this.IconItems[i].Disable();
            AccumulationCreator.Instance.RemoveToUnUse(this.IconItems[i]);
        }
        this.IconItems.Clear();
    }

    private void OnEnable() {
        // A random 0–1 s cross-fade keeps steps enabled together from reaching idle in unison.
        if ((this.mAnimation.isPlaying == false)) {
            this.mAnimation.CrossFade("idle", UnityEngine.Random.Range(0f, 1f));
        }
    }

    // 随机idle动作
    protected System.Collections.IEnumerator DelayIdle() {
        yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0f, 2f));
        this.PlayAni("idle");
    }

    // 播放动作
    public void PlayAni(string ani) {
        this.mAnimation.Play(ani);
    }

    // 台阶被点击
    public System.Collections.IEnumerator StepClick() {
        // Plays the click animation, waits a random 0–1 s, then fades back to idle over another
        // random 0–1 s.
        this.PlayAni("dianji");
        yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0f, 1f));
        this.mAnimation.CrossFade("idle", UnityEngine.Random.Range(0f, 1f));
    }

    // 释放回收池
    public void Disable() {
        // Full teardown before the step itself is pooled: Reset, then every prop is returned.
        this.Reset();
        for (int i = 0; (i < this.PropItems.Count); i++) {
            AccumulationCreator.Instance.RemoveToUnUse(this.PropItems[i]);
        }
        this.PropItems.Clear();
    }

    // 设置自身的显示
    public virtual void SetSelfStep(bool isSelf) {
        if (isSelf) {
            this.Step.color = new UnityEngine.Color32(47,38,22,255); 
            this.Step.effectColor = new UnityEngine.Color32(176,124,67,255); 
        }
        else {
            this.Step.color = UnityEngine.Color.white;
            this.Step.effectColor = new UnityEngine.Color32(213,240,90,255);
        }
    }

    // 设置Item的显示
    public void ShowHideProp(bool isshow, bool onlystar = false) {
        AccumulationPropItem item;
        for (int i = 0; (i < this.PropItems.Count); i++) {
            item = this.PropItems[i];
            if (isshow) {
                // With onlystar, only star props are shown. Otherwise props show only while the
                // step is above MaxFloor.
                if (onlystar) {
                    item.ShowHide((item.propid == AccUtils.starid));
                }
                else {
                    item.ShowHide((this.step > AccumulationManager.Instance.selfStepInfo.MaxFloor));
                }
            }
            else {
                item.ShowHide(false);
            }
        }
    }
}
