/// <summary>
/// Static helpers for the ladder scene: loading prefabs and assets by name, coroutine tweens, a
/// hopping arc and a deep copy. Every loader goes through LoadRes, which fetches from ResManager
/// and, for prefab kinds, instantiates a copy and resets its shaders. The GameObject loaders then
/// attach that copy to a parent with an identity local transform. The tweens run only when handed
/// to StartCoroutine and advance once per WaitForEndOfFrame by Time.deltaTime. The Transform MoveTo
/// overloads and LocalMoveTo snap to the exact end value after their loop.
/// </summary>
public class AccUtils {
    private enum LoadType {
        Effect, 
        Item, 
        Model, 
        Material, 
        Texture, 
        Scene, 
    }
    
    /// <summary>
    /// Prop id for star rewards. AccumulationBaseItem passes it to SetInfo and, as the string "-2",
    /// to the pool lookup, and ShowHideProp tests against it in onlystar mode.
    /// </summary>
    public const int starid = -2;
    
    /// <summary>
    /// Prop id shown in place of a reward ObjID that ShopConfig has no entry for; it is used the
    /// same two ways as starid.
    /// </summary>
    public const int wenhaoid = -1;
    
    /// <summary>
    /// Returns null if ResManager finds nothing, and logs "not find" when logging is on. With
    /// instant true a found asset is replaced by an Instantiate copy whose shaders
    /// UICenter.ResetShader resets. With instant false the asset itself comes back, which is how
    /// LoadMaterial and LoadTexture avoid copying.
    /// </summary>
    private static T LoadRes<T>(LoadType type, string name, bool instant = true) where T : UnityEngine.Object {
        T res = null;
        if ((res == null)) {
            res = ResManager.GetResouse<T>(name, null);
        }
        if (Debuger.EnableLog) {
            Debuger.Log(("加载:" + name));
        }
        if (((res != null) 
                    && instant)) {
            res = (UnityEngine.Object.Instantiate(res) as T);
            UICenter.ResetShader((res as UnityEngine.GameObject));
        }
        if (((res == null) 
                    && Debuger.EnableLog)) {
            Debuger.Log(("not find:" + name));
        }
        return res;
    }
    
    /// <summary>
    /// With a parent, the copy gets unit scale, zero rotation and zero local position, so it sits
    /// exactly on the parent's origin. Without one it stays at the scene root.
    /// </summary>
    public static UnityEngine.GameObject LoadEffect(string name, UnityEngine.Transform parent) {
        UnityEngine.GameObject res = LoadRes<UnityEngine.GameObject>(LoadType.Effect, name);
        if (((res != null) 
                    && (parent != null))) {
            res.transform.parent = parent;
            res.transform.localScale = UnityEngine.Vector3.one;
            res.transform.localEulerAngles = UnityEngine.Vector3.zero;
            res.transform.localPosition = UnityEngine.Vector3.zero;
        }
        return res;
    }
    
    /// <summary>
    /// Same load-and-attach steps as LoadEffect, for a model prefab.
    /// </summary>
    public static UnityEngine.GameObject LoadModel(string name, UnityEngine.Transform parent) {
        UnityEngine.GameObject res = LoadRes<UnityEngine.GameObject>(LoadType.Model, name);
        if (((res != null) 
                    && (parent != null))) {
            res.transform.parent = parent;
            res.transform.localScale = UnityEngine.Vector3.one;
            res.transform.localEulerAngles = UnityEngine.Vector3.zero;
            res.transform.localPosition = UnityEngine.Vector3.zero;
        }
        return res;
    }
    
    /// <summary>
    /// Same as LoadEffect, but the parent is optional, and by default the copy stays unparented.
    /// </summary>
    public static UnityEngine.GameObject LoadScene(string name, UnityEngine.Transform parent = null) {
        UnityEngine.GameObject res = LoadRes<UnityEngine.GameObject>(LoadType.Scene, name);
        if (((res != null) 
                    && (parent != null))) {
            res.transform.parent = parent;
            res.transform.localScale = UnityEngine.Vector3.one;
            res.transform.localEulerAngles = UnityEngine.Vector3.zero;
            res.transform.localPosition = UnityEngine.Vector3.zero;
        }
        return res;
    }
    
    /// <summary>
    /// The prefab's resource name is typeof(T).ToString(). A T component is added to the instance,
    /// and that component is returned, or null if the prefab is missing.
    /// </summary>
    public static T LoadItem<T>(UnityEngine.Transform parent) where T : UnityEngine.MonoBehaviour {
        T item = null;
        UnityEngine.GameObject itemgame = LoadRes<UnityEngine.GameObject>(LoadType.Item, typeof(T).ToString());
        if ((itemgame != null)) {
            item = itemgame.AddComponent<T>();
        }
        if (((itemgame != null) 
                    && (parent != null))) {
            itemgame.transform.parent = parent;
            itemgame.transform.localScale = UnityEngine.Vector3.one;
            itemgame.transform.localEulerAngles = UnityEngine.Vector3.zero;
            itemgame.transform.localPosition = UnityEngine.Vector3.zero;
        }
        return item;
    }
    
    /// <summary>
    /// instant is false, so the Material asset itself is returned, not a copy.
    /// </summary>
    public static UnityEngine.Material LoadMaterial(string name) {
        UnityEngine.Material mat = LoadRes<UnityEngine.Material>(LoadType.Material, name, false);
        return mat;
    }
    
    public static UnityEngine.Texture2D LoadTexture(string name) {
        UnityEngine.Texture2D tex = LoadRes<UnityEngine.Texture2D>(LoadType.Texture, name, false);
        return tex;
    }
    
    /// <summary>
    /// Lerps tf from startpos to pos over time seconds, optionally shrinking its scale from one to
    /// zero, then snaps to pos and calls finish. The fraction is 1 - curtime/time. With time 0.5
    /// and 0.1 s frames, the second frame is at 0.2 of the way. A time of zero or less skips the
    /// loop, so tf jumps straight to pos.
    /// </summary>
    public static System.Collections.IEnumerator MoveTo(UnityEngine.Transform tf, UnityEngine.Vector3 startpos, UnityEngine.Vector3 pos, float time, System.Action finish, bool needScale = false) {
        float curtime = time;
        tf.position = startpos;
        for (
        ; (curtime > 0); 
        ) {
            if ((tf != null)) {
                tf.position = UnityEngine.Vector3.Lerp(startpos, pos, (1 - (curtime / time)));
            }
            if ((needScale && (tf != null))) {
                tf.localScale = UnityEngine.Vector3.Lerp(UnityEngine.Vector3.one, UnityEngine.Vector3.zero, (1 - (curtime / time)));
            }
            yield return new UnityEngine.WaitForEndOfFrame();
            curtime = (curtime - UnityEngine.Time.deltaTime);
        }
        if ((tf != null)) {
            tf.position = pos;
        }
        if ((finish != null)) {
            finish();
        }
    }
    
    /// <summary>
    /// Same tween, but the end point is read from tfpos every frame, so a moving target is
    /// followed. tfpos is read without a null check.
    /// </summary>
    public static System.Collections.IEnumerator MoveTo(UnityEngine.Transform tf, UnityEngine.Vector3 startpos, UnityEngine.Transform tfpos, float time, System.Action finish, bool needScale = false) {
        float curtime = time;
        tf.position = startpos;
        for (
        ; (curtime > 0); 
        ) {
            if ((tf != null)) {
                tf.position = UnityEngine.Vector3.Lerp(startpos, tfpos.position, (1 - (curtime / time)));
            }
            if ((needScale && (tf != null))) {
                tf.localScale = UnityEngine.Vector3.Lerp(UnityEngine.Vector3.one, UnityEngine.Vector3.zero, (1 - (curtime / time)));
            }
            yield return new UnityEngine.WaitForEndOfFrame();
            curtime = (curtime - UnityEngine.Time.deltaTime);
        }
        if ((tf != null)) {
            tf.position = tfpos.position;
        }
        if ((finish != null)) {
            finish();
        }
    }
    
    /// <summary>
    /// Starts from tf's current position; there is no scaling and no callback.
    /// </summary>
    public static System.Collections.IEnumerator MoveTo(UnityEngine.Transform tf, UnityEngine.Vector3 pos, float time) {
        float curtime = time;
        UnityEngine.Vector3 startpos = tf.position;
        for (
        ; (curtime > 0); 
        ) {
            if ((tf != null)) {
                tf.position = UnityEngine.Vector3.Lerp(startpos, pos, (1 - (curtime / time)));
            }
            yield return new UnityEngine.WaitForEndOfFrame();
            curtime = (curtime - UnityEngine.Time.deltaTime);
        }
        if ((tf != null)) {
            tf.position = pos;
        }
    }
    
    /// <summary>
    /// offset becomes a per-second rate, and each frame moves rate × deltaTime. Example: (0, 300,
    /// 0) over 0.5 s is 600 per second, so a 0.02 s frame moves 12. There is no final snap.
    /// </summary>
    public static System.Collections.IEnumerator MoveTo(UIScrollView scroll, UnityEngine.Vector3 offset, float time) {
        float curtime = time;
        offset = (offset / time);
        for (
        ; (curtime > 0); 
        ) {
            scroll.MoveRelative((offset * UnityEngine.Time.deltaTime));
            yield return new UnityEngine.WaitForEndOfFrame();
            curtime = (curtime - UnityEngine.Time.deltaTime);
        }
    }
    
    /// <summary>
    /// Local-space version of the three-argument MoveTo, starting from tf's current localPosition.
    /// </summary>
    public static System.Collections.IEnumerator LocalMoveTo(UnityEngine.Transform tf, UnityEngine.Vector3 pos, float time) {
        float curtime = time;
        UnityEngine.Vector3 startpos = tf.localPosition;
        for (
        ; (curtime > 0); 
        ) {
            if ((tf != null)) {
                tf.localPosition = UnityEngine.Vector3.Lerp(startpos, pos, (1 - (curtime / time)));
            }
            yield return new UnityEngine.WaitForEndOfFrame();
            curtime = (curtime - UnityEngine.Time.deltaTime);
        }
        if ((tf != null)) {
            tf.localPosition = pos;
        }
    }
    
    /// <summary>
    /// Hops from onto to along a parabola while moving linearly on the horizontal. A rising hop
    /// peaks h1 = 1.5 × the height gap above the start. A falling hop peaks h2 = 0.5 × the gap. t1
    /// and t2 are split so one gravity g fits both halves and the landing matches to's height.
    /// Example: rising 2 with time 0.8 gives h1 3, h2 1, t2 = 0.8/(1+√3) ≈ 0.293, t1 ≈ 0.507 and g
    /// = 6/t1² ≈ 23.3. The offset is 3 at t1 and 3 − 0.5·g·t2² ≈ 2 at the end.
    /// </summary>
    public static System.Collections.IEnumerator PlayeAni(UnityEngine.Transform from, UnityEngine.Transform to, float time = 0.8f) {
        UnityEngine.Vector3 Origin = from.position;
        UnityEngine.Vector3 oritopos = to.position;
        UnityEngine.Vector3 Nx = (to.position - from.position);
        bool isup = (Nx.y > 0);
        Nx.y = UnityEngine.Mathf.Abs(Nx.y);
        UnityEngine.Vector3 Ny = new UnityEngine.Vector3(0, 1, 0);
        float h1 = (Nx.y * 1.5f);
        float h2 = (Nx.y * 0.5f);
        // A gap under 0.1 would give almost no arc, and a zero gap would make h1/h2 into 0/0. Both
        // heights become 1.5 instead, so t1 = t2 = time/2 and the hop is symmetric.
        if ((UnityEngine.Mathf.Abs((h1 - h2)) < 0.1f)) {
            float k;
            h2 = k = 1.5f;
            h1 = k;
        }
        float t2 = (time / (1 + UnityEngine.Mathf.Sqrt((h1 / h2))));
        float t1 = (UnityEngine.Mathf.Sqrt((h1 / h2)) * t2);
        float g = ((2 * h1) 
                    / (t1 * t1));
        Nx.y = 0;
        time = (t1 + t2);
        float curtime = 0;
        // Rising hops climb for the long t1 and drop for t2; falling hops swap them, so the short
        // phase comes first.
        if (isup) {
            for (
            ; (curtime <= time); 
            ) {
                from.position = (Origin + ((Nx * curtime) / time));
                if ((curtime < t1)) {
                    from.position = (from.position + (Ny * (h1 
                                    - ((0.5f * g) 
                                    * ((t1 - curtime) * (t1 - curtime))))));
                }
                else {
                    from.position = (from.position + (Ny * (h1 
                                    - ((0.5f * g) 
                                    * ((curtime - t1) * (curtime - t1))))));
                }
                // Adds how far to has moved since the last frame, so the arc tracks a moving
                // target without restarting.
                from.position = (from.position + (to.position - oritopos));
                oritopos = to.position;
                yield return new UnityEngine.WaitForEndOfFrame();
                curtime = (curtime + UnityEngine.Time.deltaTime);
            }
        }
        else {
            for (
            ; (curtime <= time); 
            ) {
                from.position = (Origin + ((Nx * curtime) / time));
                if ((curtime < t2)) {
                    from.position = (from.position + (Ny * (h2 
                                    - ((0.5f * g) 
                                    * ((t2 - curtime) * (t2 - curtime))))));
                }
                else {
                    from.position = (from.position + (Ny * (h2 
                                    - ((0.5f * g) 
                                    * ((curtime - t2) * (curtime - t2))))));
                }
                from.position = (from.position + (to.position - oritopos));
                oritopos = to.position;
                yield return new UnityEngine.WaitForEndOfFrame();
                curtime = (curtime + UnityEngine.Time.deltaTime);
            }
        }
    }
    
    /// <summary>
    /// Neither transform is null-checked.
    /// </summary>
    public static System.Collections.IEnumerator FollowTF(UnityEngine.Transform ori, UnityEngine.Transform tar, float time) {
        for (
        ; (time > 0); 
        ) {
            ori.position = tar.position;
            yield return new UnityEngine.WaitForEndOfFrame();
            time = (time - UnityEngine.Time.deltaTime);
        }
    }
    
    /// <summary>
    /// Deep copy by a BinaryFormatter round trip through a MemoryStream. T and everything it
    /// references must be serializable, or Serialize throws.
    /// </summary>
    public static T ValueClone<T>(T obj) {
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter Formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        Formatter.Serialize(stream, obj);
        stream.Seek(0, System.IO.SeekOrigin.Begin);
        object ret = Formatter.Deserialize(stream);
        stream.Close();
        stream.Dispose();
        return ((T)(ret));
    }
}
