/*
 * Moves a Target transform that parents the draggable camera, so dragging shifts the view
 * vertically. Press and Drag record each drag step. After release, LateUpdate replays that step
 * with a fading glide, springs back once Target reaches maxHight, and keeps Target between
 * minHight and maxHight plus overflow. CenterOn jumps and SpringCenterOn glides to a world height.
 * Drags and raycast hits reset an idle countdown; when it expires with nothing playing and no
 * popup open, the frame rate drops to 35 until interaction restores 60.
 */
using UnityEngine;

public class AccumulationDragCamera : MonoBehaviour {

    #region initData

    /// <summary>
    /// Idle seconds before the frame rate is lowered; delayTime is reset to this on every applied
    /// drag and every click that hits a collider.
    /// </summary>
    private const float waittime = 30f;

    public static AccumulationDragCamera Instance
    {
        private set;
        get;
    }
    public GameObject centerObj
    {
        private set;
        get;
    }
    protected Transform mTrans;

    protected bool mPressed = false;
    protected bool mDragStarted = false;

    protected UIRoot mRoot;
    protected float mMomenttime = 0;
    protected float pixelSize = 1f;
    protected Camera draggableCamera;
    protected Transform Target;

    /// <summary>
    /// With x at zero, drags only ever move Target vertically; Drag negates it so Target moves
    /// opposite to the finger.
    /// </summary>
    protected Vector2 scale = new Vector2(0f, 1f);
    protected float minHight = 2;
    protected float momentumAmount = 35f;

    protected Vector2 mOldMomentum = Vector2.zero;
    protected Vector2 mMomentum = Vector2.zero;

    protected float overflow = 5;

    private float delayTime = waittime;

    #endregion
    #region function

    void Awake()
    {
        Instance = this;
        Init();
    }

    public void Init()
    {
        draggableCamera = AccumulationManager.Instance.DraggableCamera;
        Target = AccumulationManager.Instance.Target;

        mTrans = draggableCamera.transform;
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        // Parenting the camera to Target means every change to Target.localPosition moves the
        // view.
        mTrans.parent = Target;
        // World units per screen pixel at the camera's depth: distance divided by the focal length
        // in pixels. Example: z of -10, height 1000, FOV 60 gives a focal length of about 866, so
        // pixelSize is about 0.0115.
        pixelSize = Mathf.Abs(mTrans.position.z / (Screen.height * 0.5f / (Mathf.Tan(draggableCamera.fieldOfView * 0.5f * Mathf.Deg2Rad))));
    }

    void OnEnable()
    {
        mMomentum = Vector2.zero;
    }

    void OnDisable() {
        Application.targetFrameRate = 60;
    }

    void OnDestroy() {
        Application.targetFrameRate = 60;
    }
    
    void LateUpdate()
    {
        float deltaTime = RealTime.deltaTime;
        // Fade the momentum
        if (!mPressed)
        {
            if (mMomenttime > 0)
            {
                // The upper bound is the current value, so this only stops the countdown at zero.
                mMomenttime = Mathf.Clamp(mMomenttime - deltaTime, 0, mMomenttime);
                // Quadratic fade: with 0.75 s left the factor is 0.5 × 0.5, a quarter of the saved
                // step per frame.
                mMomentum = mOldMomentum * (mMomenttime / 1.5f) * (mMomenttime / 1.5f);
                Target.localPosition += (Vector3)mMomentum;
                
                if (Target.localPosition.y >= AccumulationCreator.Instance.maxHight)
                {
                    mMomenttime = 0;
                }
                
            }
            //调整拖动回弹
            if (Target.localPosition.y >= AccumulationCreator.Instance.maxHight)
            {
                // Restarted on every unpressed frame while Target is at or above the top.
                SpringCenterOn(new Vector3(Target.localPosition.x, AccumulationCreator.Instance.maxHight, Target.localPosition.z));
            }
        }

        // Runs while pressed too, so a drag can overshoot the top by at most overflow before
        // release springs it back.
        Target.localPosition = new Vector3(Target.localPosition.x, Mathf.Clamp(Target.localPosition.y, minHight, AccumulationCreator.Instance.maxHight + overflow), Target.localPosition.z);

        delayTime -= Time.deltaTime;
        if (delayTime < 0)
        {
            if (AccumulationManager.Instance.isPlaying == false
                && UICenter.instance.CurUIPopPanel == UI_POP_TYPE.NONE
                && Application.targetFrameRate != 35)
            {
                Application.targetFrameRate = 35;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && NGUITools.GetActive(gameObject)) Press(isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject)) Drag(delta);
    }

    /// <summary>
    /// A press clears momentum; release starts a 1.5 s glide from half the last drag step.
    /// </summary>
    void Press(bool isPressed)
    {
        if (isPressed) mDragStarted = false;
        mPressed = isPressed;

        if (isPressed)
        {
            mMomentum = Vector3.zero;
        }
        else
        {
            //保存拖动时延持续时间1.5秒
            mMomenttime = 1.5f;

            // The button was released
            mOldMomentum = mMomentum * 0.5f;
        }
    }

    void Drag(Vector2 delta)
    {
        if (Target == null || AccumulationManager.Instance.isPlaying == true)
        {
            return;
        }
        // The first drag event after a press is not applied; it only removes a running spring so
        // the glide stops under the finger.
        if (!mDragStarted)
        {
            mDragStarted = true;
            SpringPosition sp = Target.GetComponent<SpringPosition>();
            if (sp != null) DestroyImmediate(sp);
            return;
        }

        // Turns the pixel delta into world units at the camera's depth.
        if (mRoot != null) delta *= mRoot.pixelSizeAdjustment * pixelSize;

        mMomentum = Vector2.Scale(delta, -scale);
        Target.localPosition += (Vector3)mMomentum;
        delayTime = waittime;

        if (Application.targetFrameRate != 60)
        {
            Application.targetFrameRate = 60;
        }
    }

    public void CenterOn(Transform trans)
    {
        // Applies the world height gap at once, with no clamping or spring.
        var pos = new Vector2(0, trans.position.y - Target.position.y);
        Target.localPosition += (Vector3)pos;
    }


    public void CenterOn(Vector3 pos)
    {
        var pos1 = new Vector2(0, pos.y - Target.position.y);
        Target.localPosition += (Vector3)pos1;
    }

    public void SpringCenterOn(Transform trans)
    {
        // Snaps Target to within limitY of the goal, then springs the rest inside minHight to
        // maxHight; strength 3 here, 8 in the Vector3 overload.
        var y = Mathf.Clamp(Target.position.y, trans.position.y - AccumulationCreator.Instance.limitY, trans.position.y + AccumulationCreator.Instance.limitY);
        Target.position = new Vector3(Target.position.x, y, Target.position.z);
        //拖动移动效果
        var temp = Target.localPosition + new Vector3(0, trans.position.y - Target.position.y, 0);
        temp = new Vector3(temp.x, Mathf.Clamp(temp.y, minHight, AccumulationCreator.Instance.maxHight), temp.z);
        SpringPosition.Begin(Target.gameObject, temp, 3);

    }

    public void SpringCenterOn(Vector3 target) {
        var y = Mathf.Clamp(Target.position.y, target.y - AccumulationCreator.Instance.limitY, target.y + AccumulationCreator.Instance.limitY);
        Target.position = new Vector3(Target.position.x, y, Target.position.z);
        //拖动移动效果
        var temp = Target.localPosition + new Vector3(0, target.y - Target.position.y, 0);
        temp = new Vector3(temp.x, Mathf.Clamp(temp.y, minHight, AccumulationCreator.Instance.maxHight), temp.z);
        SpringPosition.Begin(Target.gameObject, temp, 8);
    }

    #endregion

    public void OnClick()
    {
        // Casts up to 1000 units from the last touch; a tap that hits nothing leaves the idle
        // timer running.
        var ray = draggableCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        RaycastHit result;
        if (Physics.Raycast(ray, out result, 1000))
        {
            GameObject hitHouse = result.collider.gameObject;
            hitHouse.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            
            delayTime = waittime;
            if (Application.targetFrameRate != 60)
            {
                Application.targetFrameRate = 60;
            }
        }
    }
}
