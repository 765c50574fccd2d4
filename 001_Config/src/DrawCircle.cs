/*
 * Builds and sizes the on-screen polygon for one ball. A score becomes a radius through
 * Score2Radius, and SetRadius then picks a mesh from DrawData's shared caches by DrawType and icon
 * state. The size either snaps or eases toward its target through ASetRadius and ASettingRadius.
 * SetIconID chooses the material and attaches or removes a key-skin object, while SetRender hides
 * the polygon whenever that key skin is present. Materials are cached in a static dictionary
 * shared by every ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawCircle : MonoBehaviour
{
    /// <summary>
    /// Length of a scale animation in seconds. ATimeFen1 is its reciprocal, used to turn the
    /// remaining time into a 0-1 Lerp factor.
    /// </summary>
    const float ATime = 1.6f;
    const float ATimeFen1 = 0.625f; //1f / ATime;

    public enum DrawType
    {
        Player = 1,
        Food = 2,
        Protect = 3,
        NormalMove = 4
    }

    /// <summary>
    /// Default material, taken from the first ball to wake. It is restored on disable and whenever
    /// neither icon is set.
    /// </summary>
    static Material Oldmaterial = null;
    /// <summary>
    /// Shared by all balls: player icons are keyed by IconID as text, food icons by the equip Icon
    /// name.
    /// </summary>
    static Dictionary<string, Material> MatDic = new Dictionary<string,Material>();
    static Dictionary<string, Shader> ShaderDic = new Dictionary<string, Shader>();
    MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    Mesh mesh;
    public int CurSide;
    public float Radius;
    public float SqrRadius;
    public int IconID;
    public int FoodIconID;
    public int IconKeyID;
    public GameObject KeyGO;
    /// <summary>
    /// 球的ID
    /// </summary>
    public uint ID;
    /// <summary>
    /// 球的当前显示分数
    /// </summary>
    public float curScore;
    float mScore;
    /// <summary>
    /// 球的分数
    /// </summary>
    public float Score
    {
        get
        {
            return mScore;
        }
        set
        {
            curScore = value;
            mScore = value;
            // Derived values follow the score, e.g. score 100 gives EatScore 130 and
            // EatProtectScore 115. Setting Score also snaps curScore to it.
            EatScore = value * 1.3f;
            EatProtectScore = value * 1.15f;
        }
    }
    public float EatScore{get;private set;}
    public float EatProtectScore { get; private set; }
    /// <summary>
    /// 颜色值（0-1）
    /// </summary>
    public float Color;

    public DrawType curDrawType = DrawType.Food;
    public Transform selfTF;

    public Animation curAnimation;

    public ControlBase target;

    int i;
    Vector3 targetScale;
    Vector3 curScale;
    /// <summary>
    /// End time of the running scale animation; 0 or any past time means none is running. ballid
    /// holds the ID that animation belongs to.
    /// </summary>
    float curAEndTime;
    uint ballid;

    Vector3 pos;

    float Quality;
    void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        mesh = null;
        if (Oldmaterial == null)
        {
            Oldmaterial = meshRenderer.sharedMaterial;
        }
    }

    void OnDisable()
    {
        // Resetting lets a reused ball start fresh. Radius 0 makes the next SetRadius count as a
        // change, and Score 0 also zeroes curScore and both eat values.
        FoodIconID = 0;
        IconID = 0;
        IconKeyID = 0;
        Color = 0;
        Radius = 0;
        Score = 0;
        meshRenderer.sharedMaterial = Oldmaterial;        
    }

    public void SetRender(bool isshow)
    {
        // The polygon shows only when requested and no key skin is set, since the key object
        // stands in for it. It is toggled only when the state actually differs.
        if (meshRenderer.enabled != (isshow && IconKeyID == 0))
        {
            meshRenderer.enabled = !meshRenderer.enabled;
        }

        if (KeyGO != null && KeyGO.activeInHierarchy != isshow)
        {
            KeyGO.SetActive(isshow);
        }
    }

	// Use this for initialization
	void Start ()
    {
        pos = transform.position;
        // Depth follows size: radius 2 gives z -20 and radius 0.38 gives z -3.8.
        pos.z = -Radius * 10f;
        transform.position = pos;
	}

    public static void Claer()
    {
        MatDic.Clear();
    }

    public void SetIconID(int id, int foodid = 0, int keyid = 0)
    {
        if (curAnimation != null)
        {
            curAnimation.Stop();
        }

        IconID = id;
        FoodIconID = foodid;
        IconKeyID = keyid;
        // A player icon takes precedence over a food icon; with neither, the default material is
        // used. Any previous animation was stopped above.
        if (IconID > 0)
        {
            if (!MatDic.ContainsKey(IconID.ToString()))
            {
                MatDic.Add(IconID.ToString(), ResManager.GetResouse<Material>("M" + IconID.ToString()));
            }
            meshRenderer.sharedMaterial = MatDic[IconID.ToString()];
        }
        else if (FoodIconID > 0)
        {
            if (!MatDic.ContainsKey(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon))
            {
                MatDic.Add(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon, ResManager.GetResouse<Material>(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon));
            }
            meshRenderer.sharedMaterial = MatDic[Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Icon];

            // The Animation component is added once and reused, and each clip is registered under
            // its own name the first time it is needed.
            if (Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Animation.Length > 0)
            {
                if (curAnimation == null)
                {
                    curAnimation = gameObject.AddComponent<Animation>();
                    curAnimation.playAutomatically = false;
                    curAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
                }

                if (curAnimation.GetClip(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Animation) == null)
                {
                    curAnimation.AddClip(ResManager.GetResouse<AnimationClip>(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Animation), Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Animation);
                }

                curAnimation.Play(Config.ConfigObj.ShopConfig.getEquip(FoodIconID).Animation);
            }
        }
        else
        {
            meshRenderer.sharedMaterial = Oldmaterial;
        }

        if (IconKeyID > 0)
        {
            // KeyGO's name records the icon it was built from. A different key skin therefore
            // replaces it, while the same one keeps the existing object.
            if(KeyGO != null && !KeyGO.name.Equals(Config.ConfigObj.ShopConfig.getEquip(IconKeyID).Icon))
            {
                Destroy(KeyGO);
                KeyGO = null;
            }

            if (KeyGO == null)
            {
                KeyGO = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(IconKeyID).Icon);
                if (KeyGO != null)
                {
                    KeyGO.transform.parent = selfTF;
                    KeyGO.transform.localPosition = Vector3.zero + Vector3.forward * 0.5f;
                    KeyGO.transform.localScale = Vector3.one;
                    KeyGO.transform.localRotation = Quaternion.identity;

                    KeyGO.name = Config.ConfigObj.ShopConfig.getEquip(IconKeyID).Icon;
                    UICenter.ResetShader(KeyGO);
                }
                else
                {
                    // If the key object can't be made, IconKeyID goes back to 0 so that SetRender
                    // below shows the normal polygon.
                    IconKeyID = 0;
                }
            }
        }
        else if (KeyGO != null)
        {            
            Destroy(KeyGO);
            KeyGO = null;
        }

        SetRender(true);
    }

    public void SoftUpdate()
    {
        if (target == null)
        {
            return;
        }

        Mesh mesh = meshFilter.mesh;
        Vector3[] vertices = mesh.vertices;

        for (i = 0;i < (vertices.Length - 1);i++)
        {
        }

        mesh.vertices = vertices;
        meshFilter.mesh = mesh;
    }

    private bool DrawFood(int side)
    {
        // Once mesh is set, DrawFood keeps it and later radius changes don't rebuild it.
        if (mesh != null)
        {
            return true;
        }

        if (side > 6)
        {
            side = 6;
        }
        else if (side < 3)
        {
            side = 3;
        }

        CurSide = side;
        // The mesh comes from DrawData's shared cache, so balls with the same side count and
        // colour share one Mesh instance.
        mesh = DrawData.ColorMeshDic[side][DrawData.GetColor(Color)].mesh;
        meshFilter.mesh = mesh;
        return true;
    }

    private bool DrawIcon(int side)
    {        
        side = DrawData.GetSide(side);
        CurSide = side;
        mesh = DrawData.IconMeshDic[side].mesh;
        meshFilter.mesh = mesh;
        return true;
    }

    private bool DrawNoIcon(int side)
    {
        CurSide = side;
        side = DrawData.GetSide(side);
        mesh = DrawData.ColorMeshDic[side][DrawData.GetColor(Color)].mesh;
        meshFilter.mesh = mesh;
        return true;
    }

    private bool DrawProtect(int side)
    {
        CurSide = side;
        if (mesh != null)
        {
            return true;
        }
        mesh = DrawData.ProtectMesh.mesh;
        meshFilter.mesh = mesh;
        return true;
    }

    private void ASetRadius(float radius)
    {
        if (selfTF == null)
        {
            return;
        }

        ballid = ID;
        // If no animation is running, start one and take the first step now. Otherwise only
        // retarget the running loop and give it a fresh 1.6 s; it re-reads curAEndTime,
        // targetScale and curScale on each step.
        if (curAEndTime < Time.time)
        {
            curAEndTime = ATime + Time.time;
            targetScale = Vector3.one * radius;
            curScale = selfTF.localScale;
            ASettingRadius();
        }
        else
        {
            curAEndTime = ATime + Time.time;
            targetScale = Vector3.one * radius;
            curScale = selfTF.localScale;
        }
    }

    private void ASettingRadius()
    {
        if (selfTF == null)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (ballid != ID)
        {
            return;
        }

        if (curAEndTime < Time.time)
        {
            return;
        }

        // t = 1 - remaining·0.625 rises from 0 at the start to 1 at the end (0.5 with 0.8 s left).
        // Because curScale is fed back each step, the ball covers a growing share of the remaining
        // gap. The ID, active and time checks above end the loop.
        curScale.x = Mathf.Lerp(curScale.x, targetScale.x, 1f - (curAEndTime - Time.time) * ATimeFen1);
        curScale.y = curScale.z = curScale.x;
        selfTF.localScale = curScale;

        Loom.QueueOnMainThread(ASettingRadius);
    }

    public void Set(float score, float color)
    {
        Color = Mathf.Clamp(color, 0, 1);
        // Food and shields ask for animated size changes; players and moving food set their size
        // at once.
        switch (curDrawType)
        {
            case DrawType.Food:
            case DrawType.Protect:
                SetScore(score, true);
                break;
            default:
                SetScore(score);
                break;
        }        
    }

    public bool SetRadius(float radius, bool anima = false)
    {
        if (radius != Radius)
        {
            // Food always uses radius 0.3, whatever its score.
            if (curDrawType == DrawType.Food)
            {
                radius = 0.3f;
            }

            if (anima)
            {
                // Animation is used only if the change exceeds CameraFollow.ScaleSize and, for
                // food and moving food, the orthographic size is under 26; players and shields
                // animate at any zoom. Every snap sets curAEndTime to 0, which ends any running
                // animation at its next step.
                if (Mathf.Abs(selfTF.localScale.x - radius) > CameraFollow.ScaleSize)
                {
                    if (CameraFollow.selfCamera.orthographicSize < 26f || curDrawType == DrawType.Player || curDrawType == DrawType.Protect)
                    {
                        Loom.QueueOnMainThread(() =>
                        {
                            ASetRadius(radius);
                        });
                    }
                    else
                    {
                        curAEndTime = 0;
                        selfTF.localScale = radius * Vector3.one;
                    }
                }
                else
                {
                    curAEndTime = 0;
                    selfTF.localScale = radius * Vector3.one;
                }
            }
            else
            {
                curAEndTime = 0;
                selfTF.localScale = radius * Vector3.one;
            }
            // Radius and SqrRadius take the target value at once, even while the visible scale is
            // still easing toward it.
            SqrRadius = radius * radius;
            Radius = radius;

            pos = transform.position;
            pos.z = -Radius * 10f;
            transform.position = pos;

            switch (curDrawType)
            {
                case DrawType.Food:
                    // Food side count rises with frame rate and falls as the camera widens. Fps 60
                    // and Size 20 give min(8, 5) = 5 sides, and DrawFood then clamps the result to
                    // 3..6.
                    return DrawFood(Mathf.Min(Loom.Fps / 10 + 2, 7 - (int)(CameraFollow.Size / 10f)));
                case DrawType.NormalMove:
                    if (IconID > 0 || FoodIconID > 0)
                    {
                        return DrawIcon(20);
                    }
                    return DrawNoIcon(20);
                case DrawType.Player:
                    // With a key skin, no mesh is built and false is returned; the key object is
                    // shown instead.
                    if (IconKeyID > 0) return false;
                    if (IconID > 0 || FoodIconID > 0)
                    {
                        return DrawIcon(GetDrawPlayerSide(radius));
                    }
                    return DrawNoIcon(GetDrawPlayerSide(radius));
                case DrawType.Protect:
                    return DrawProtect(42);
            }
            return DrawFood(6);
        }

        return false;
    }

    int GetDrawPlayerSide(float radius)
    {
        // BallQuality 1 gives Quality 4, so radius 2 yields 16 + (int)(8 + 2·5) = 34 sides.
        // BallQuality 0 gives 16 + (int)(3·radius), which is 22 at radius 2.
        Quality = (LocalDataManager.BallQuality) << 2;
        return 16 + (int)(Quality * 2 + radius * ((Quality * 0.5f) + 3));
    }

    public bool SetScore(float score, bool anima = false)
    {
        if (score != Score)
        {
            Score = score;
            return SetRadius(Score2Radius(Score), anima);
        }
        return false;
    }

    public static float Score2Radius(float score)
    {
        // The radius is truncated to steps of 0.01, so nearby scores share a radius and SetRadius
        // skips them. Score 0 gives 0.38, and score 100 gives sqrt(17.1)·50 = 206.7, which becomes
        // 2.06.
        return ((int)(Mathf.Sqrt(score * 0.165f + 0.6f) * 50)) * 0.01f;
    }
}
