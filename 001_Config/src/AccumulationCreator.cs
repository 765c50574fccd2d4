/*
 * Builds and recycles ladder step objects around a moving target. RefreshStepShowHide pools every
 * step farther than bufferY from the target. JudgeBuffer then adds at most one step at each end,
 * or InitStep fills the whole range when nothing is built yet. Creation runs inside
 * Loom.QueueOnOneAction, so a step exists only once its action runs. AccumulationItemDic, keyed by
 * step, blocks duplicates, and AccumulationItems grows by appending higher steps and inserting
 * lower ones at the front. Pooled items are reused by CreatItem, matched by exact type and name,
 * before any new prefab is loaded.
 */
using System;
using System.Collections.Generic;

public class AccumulationCreator : UnityEngine.MonoBehaviour {

    public static AccumulationCreator Instance {get; private set;}

    private UnityEngine.Transform StepRoot;

    private UnityEngine.Transform UnUseRoot;

    /// <summary>
    /// Horizontal spacing between small steps in a row.
    /// </summary>
    private float unitX = 5.5f;

    /// <summary>
    /// Vertical unit used only to size bufferY and limitY.
    /// </summary>
    private float unitY = 2.1f;

    private float hightY = 1.9f;

    /// <summary>
    /// Row length for the zigzag layout in CreatStep.
    /// </summary>
    private int unitCount = 3; // 单行最多多少

    private int pointCount = 3; // 默认台阶前面生成传送点的数量

    private int limitCount = 15; // 显示台阶最大数量

    private int bufferCount = 5; //缓冲最大数量

    // 所处赛季台阶的最大数量
    private int maxStep {
        get {
            // No step above the player's step plus 30 is ever created.
            return AccumulationManager.Instance.selfStep + 30;
        }
    }

    // 在总共生成的所有台阶中最高的台阶值
    public float maxHight {
        get {
            return Config.ConfigObj.LadderConfig.GetHight(AccumulationManager.curSeason, this.maxStep);
        }
    }

    // 生成的总共范围
    public float bufferY {get; private set;}

    // 显示的范围
    public float limitY {get; private set;}

    // 已创建的台阶
    public System.Collections.Generic.List<AccumulationBaseItem> AccumulationItems {get; private set;}

    // 已创建的台阶
    public System.Collections.Generic.Dictionary<int, AccumulationBaseItem> AccumulationItemDic {get; private set;}

    // 台阶ID对应的高度
    public static System.Collections.Generic.Dictionary<int, float> AccumulationItemHightDic {get; private set;}

    // 已生成的没有用的台阶
    public System.Collections.Generic.List<UnityEngine.MonoBehaviour> UnUseAccumulationItems {get; private set;}

    private void Awake() {
        Instance = this;
        // With 15 shown and 5 buffered steps at 2.1 each, bufferY is 42 and limitY is 31.5 local
        // units.
        this.bufferY = ((this.limitCount + this.bufferCount) * this.unitY);
        this.limitY = (this.limitCount * this.unitY);
        this.AccumulationItems = new System.Collections.Generic.List<AccumulationBaseItem>();
        this.AccumulationItemDic = new System.Collections.Generic.Dictionary<int, AccumulationBaseItem>();
        AccumulationCreator.AccumulationItemHightDic = new System.Collections.Generic.Dictionary<int, float>();
        this.UnUseAccumulationItems = new System.Collections.Generic.List<UnityEngine.MonoBehaviour>();
        UIReference r = this.GetComponent<UIReference>();
        if ((r != null)) {
            // Slot 2 parents live steps; slot 3 parents pooled items.
            this.StepRoot = r.ObjectList[2].transform;
            this.UnUseRoot = r.ObjectList[3].transform;
        }
    }

    // 刷新当前应该显示的台阶
    public void RefreshStepShowHide(UnityEngine.Transform Target) {
        int i = this.AccumulationItems.Count;
        // Walks backwards because RemoveToUnUse deletes from this same list.
        while ((i-- > 0)) {
            AccumulationBaseItem item = this.AccumulationItems[i];
            if ((UnityEngine.Mathf.Abs((Target.localPosition.y - item.transform.localPosition.y)) 
                        > this.bufferY)) {
                AccumulationCreator.Instance.RemoveToUnUse(item);
            }
        }
        this.JudgeBuffer(Target);
    }

    // 刷新是否需要加载台阶
    private void JudgeBuffer(UnityEngine.Transform Target) {
        AccumulationBaseItem curitem;
        if ((this.AccumulationItems.Count <= 0)) {
            // With nothing built, the range is filled only once the target is more than 100 from y
            // 0; otherwise this call does nothing.
            if ((UnityEngine.Mathf.Abs(Target.localPosition.y) > 100)) {
                int step = Config.ConfigObj.LadderConfig.GetStep(AccumulationManager.curSeason, Target.localPosition.y);
                this.InitStep(step);
            }
            return;
        }

        // The last item is the highest step. If the target is within limitY of it, the next step
        // up is queued.
        curitem = this.AccumulationItems[(this.AccumulationItems.Count - 1)];

        int curstep;
        if ((UnityEngine.Mathf.Abs((Target.localPosition.y - curitem.transform.localPosition.y)) 
                    < this.limitY)) {
            curstep = (curitem.step + 1);
            if (this.IsStep(curstep)) { 
                this.CreatStep(curstep);
            }
            else {
                this.CreatTerrace(curstep);
            }
        }

        // Same check at the lowest step. The step below is queued with isadd false so it is
        // inserted at the front.
        curitem = this.AccumulationItems[0];
        if ((UnityEngine.Mathf.Abs((Target.localPosition.y - curitem.transform.localPosition.y)) 
                    < this.limitY)) {
            curstep = (curitem.step - 1);
            if (this.IsStep(curstep)) { 
                this.CreatStep(curstep, false);
            }
            else {
                this.CreatTerrace(curstep, false);
            }
        }
    }

    // 刚进入生成台阶
    public void InitStep(int step) {
        // Example: step 10 with selfStep 10 gives maxStep 40, downstep 0 and topstep 30. Steps
        // 10–29 are queued upward, then 9 down to 0, where the create methods reject 0.
        int downstep = UnityEngine.Mathf.Clamp((step 
                        - (this.limitCount + this.bufferCount)), 0, this.maxStep);
        int topstep = UnityEngine.Mathf.Clamp((step 
                        + (this.limitCount + this.bufferCount)), 0, this.maxStep);
        for (int i = step; (i < topstep); i++) {
            if (this.IsStep(i)) {
                this.CreatStep(i);
            }
            else {
                this.CreatTerrace(i);
            }
        }
        for (int i = (step - 1); (i >= downstep); i--) {
            if (this.IsStep(i)) {
                this.CreatStep(i, false);
            }
            else {
                this.CreatTerrace(i, false);
            }
        }
    }

    private bool IsStep(int step) {
        Config.ConfigObj.LadderConfig curConfig = Config.ConfigObj.LadderConfig.Get(AccumulationManager.curSeason, step);
        // Type 0 in the season's LadderConfig is a small step; any other type becomes a terrace.
        return (curConfig.Type == 0);
    }

    // 生成台阶
    public void CreatStep(int step, bool isadd = true) {
        // Steps outside 1..maxStep are ignored.
        if (((step < 1) 
                    || (step > this.maxStep))) {
            return;
        }
        step = UnityEngine.Mathf.Clamp(step, 1, this.maxStep);
        Loom.QueueOnOneAction(delegate() {
                                   // Checked when the action runs, not when it is queued. A hidden
                                   // root, or the same step built in the meantime, drops the
                                   // request.
                                   if (((this.StepRoot == null) 
                                               || (this.StepRoot.gameObject.activeInHierarchy == false))) {
                                       return;
                                   }
                                   if (this.AccumulationItemDic.ContainsKey(step)) {
                                       return;
                                   }
                                   AccumulationLittleItem item = this.CreatItem<AccumulationLittleItem>(this.StepRoot);
                                   // The captured step is made zero-based for layout and restored
                                   // before naming. Each row of unitCount steps runs the opposite
                                   // way to the last. Step 1 is at x −1.5 × 5.5 = −8.25, step 4
                                   // (row 1, dir −1) at +8.25, and step 5 at −0.5 × −5.5 = 2.75.
                                   step--;
                                   float x = ((step 
                                               % this.unitCount) 
                                               - (this.unitCount * 0.5f));
                                   int dir = (((step 
                                               / this.unitCount) 
                                               % 2) == 0) ? 1 : -1;
                                   x = (((float)(x)) 
                                               * (((float)(this.unitX)) 
                                               * ((float)(dir))));
                                   // Height is taken from LadderConfig for the one-based step.
                                   float y = Config.ConfigObj.LadderConfig.GetHight(AccumulationManager.curSeason, (step 
                                               + 1));
                                   item.transform.localPosition = new UnityEngine.Vector3(x, y, 0);
                                   step++;
                                   item.name = step.ToString();
                                   item.SetInfo(step);
                                   this.AccumulationItemDic[step] = item;
                                   if (isadd) {
                                       this.AccumulationItems.Add(item);
                                   }
                                   else {
                                       this.AccumulationItems.Insert(0, item);
                                   }
                               }, false);
    }

    // 生成平台
    public void CreatTerrace(int step, bool isadd = true) {
        if (((step < 1) 
                    || (step > this.maxStep))) {
            return;
        }
        step = UnityEngine.Mathf.Clamp(step, 1, this.maxStep);
        Loom.QueueOnOneAction(delegate() {
                                   if (((this.StepRoot == null) 
                                               || (this.StepRoot.gameObject.activeInHierarchy == false))) {
                                       return;
                                   }
                                   if (this.AccumulationItemDic.ContainsKey(step)) {
                                       return;
                                   }
                                   AccumulationBigItem item = this.CreatItem<AccumulationBigItem>(this.StepRoot);
                                   step--;
                                   float y = Config.ConfigObj.LadderConfig.GetHight(AccumulationManager.curSeason, (step 
                                               + 1));
                                   // Terraces sit at x 0 at their configured height, with no row
                                   // zigzag.
                                   item.transform.localPosition = new UnityEngine.Vector3(0, y, 0);
                                   step++;
                                   item.name = step.ToString();
                                   item.SetInfo(step);
                                   this.AccumulationItemDic[step] = item;
                                   if (isadd) {
                                       this.AccumulationItems.Add(item);
                                   }
                                   else {
                                       this.AccumulationItems.Insert(0, item);
                                   }
                               }, false);
    }

    // 生成传送点
    public void CreatPoints(AccumulationBaseItem a, AccumulationBaseItem b) {
        // No points are made if either end is a terrace; the test compares exact runtime types.
        if ((((System.Object)a).GetType() == typeof(AccumulationBigItem)) 
                    || (((System.Object)b).GetType() == typeof(AccumulationBigItem))) {
            return;
        }
        UnityEngine.Vector3 start;
        UnityEngine.Vector3 end;
        // Points leave from the side of a that faces b and end at the near side of b.
        if ((((b.transform.localPosition - a.transform.localPosition).x) 
                    > 0)) {
            start = (a.transform.localPosition + new UnityEngine.Vector3(2.5f, 1.1f, 0));
            end = (b.transform.localPosition + new UnityEngine.Vector3(-2, -0.1f, 0));
        }
        else {
            start = (a.transform.localPosition + new UnityEngine.Vector3(-2.5f, 1.1f, 0));
            end = (b.transform.localPosition + new UnityEngine.Vector3(2, -0.1f, 0));
        }
        // With pointCount 3, points sit at start, start + d and start + 2d, where d is a third of
        // the path, so none lands on end.
        UnityEngine.Vector3 dis = ((end - start) 
                    / ((float)(this.pointCount)));
        AccumulationPointItem point;
        for (int i = 0; (i < this.pointCount); i++) {
            // Points are loaded fresh, not from the pool, placed in StepRoot's space and then
            // parented to a. Setting the parent keeps their world position, and they then move
            // with a.
            point = AccUtils.LoadItem<AccumulationPointItem>(this.StepRoot);
            point.transform.localPosition = (start + ((UnityEngine.Vector3)(dis 
                            * ((float)(i)))));
            point.transform.parent = a.transform;
            point.name = ("Point_" + i);
        }
    }

    // 创建Item
    public T CreatItem<T>(UnityEngine.Transform parent, string name = "") where T : UnityEngine.MonoBehaviour {
        T item = null;
        // The pool is tried first; a new prefab is loaded only when it has no match.
        item = this.GetItemFromUnUse<T>(parent, name);
        if ((item == null)) {
            item = AccUtils.LoadItem<T>(parent);
        }
        return item;
    }

    // 加入未用池
    public void RemoveToUnUse(AccumulationBaseItem Item) {
        // Takes the step out of both indexes and clears its contents with Disable, then parks it
        // under UnUseRoot.
        if (this.AccumulationItemDic.ContainsKey(Item.step)) {
            this.AccumulationItemDic.Remove(Item.step);
        }
        if (this.AccumulationItems.Contains(Item)) {
            this.AccumulationItems.Remove(Item);
        }
        Item.Disable();
        Item.transform.parent = this.UnUseRoot;
        Item.transform.localPosition = UnityEngine.Vector3.zero;
        this.UnUseAccumulationItems.Add(Item);
    }

    // 加入未用池
    public void RemoveToUnUse(UnityEngine.MonoBehaviour Item) {
        // Unlike the step overload, this leaves AccumulationItemDic and AccumulationItems
        // untouched and calls no Disable.
        Item.transform.parent = this.UnUseRoot;
        Item.transform.localPosition = UnityEngine.Vector3.zero;
        this.UnUseAccumulationItems.Add(Item);
    }

    // 直接复用
    private T GetItemFromUnUse<T>(UnityEngine.Transform parent, string name = "") where T : UnityEngine.MonoBehaviour {
        System.Type type = typeof(T);
        int i = this.UnUseAccumulationItems.Count;
        UnityEngine.MonoBehaviour newitem = null;
        // Searches from the end, so the most recently pooled match is reused first. The type must
        // match exactly, and a non-empty name must equal the GameObject's name.
        while ((i-- > 0)) {
            UnityEngine.MonoBehaviour curtemp = this.UnUseAccumulationItems[i];
            if ((((System.Object)curtemp).GetType() == type)) {
                if ((string.IsNullOrEmpty(name) 
                            || (curtemp.name == name))) {
                    newitem = curtemp;
                    this.UnUseAccumulationItems.RemoveAt(i);
                    break;
                }
            }
        }
        // A reused item gets the new parent, zero position and unit scale, but keeps its rotation.
        // With a null parent it leaves the pool list yet stays under UnUseRoot.
        if (((parent != null) 
                    && (newitem != null))) {
            newitem.transform.parent = parent;
            newitem.transform.localPosition = UnityEngine.Vector3.zero;
            newitem.transform.localScale = UnityEngine.Vector3.one;
        }
        return (newitem as T);
    }
}
