/*
 * Turns touch drags and keyboard input into movement and action requests sent to
 * PlayerManager.instance. Pressing shows the joystick panel at the touch point, and dragging moves
 * the stick knob while keeping it within MaxLength. Each frame while dragging, Update sends the
 * knob offset scaled to a length of at most one. Arrow keys send unit directions, W and Space send
 * Spit and Devide button events, and a click sends a zero move.
 */
using UnityEngine;
public class UITouchControl : MonoBehaviour {
	public float MaxLength = 200;
    public Transform StickTF;
	public UIPanel mUIPanel;

	private Vector3 zero = Vector3.zero;

	public float MaxLengthfen1;
	private float SqrMaxLength;
	private Vector3 direction;
	private bool isDraging;
	public void Start () 
	{
		mUIPanel.alpha = 0;
		SqrMaxLength = MaxLength * MaxLength;
		// Cached reciprocal so Update multiplies instead of dividing; until Start runs it stays
		// zero and drag moves come out zero.
		MaxLengthfen1 = 1 / MaxLength;
	}

    public void OnEnable()
    {
        if (StickTF != null)
            StickTF.localPosition = Vector3.zero;
        if(mUIPanel!=null)
			mUIPanel.alpha = 0f;
        isDraging = false;
    }

	public void OnPress( bool ispress ){
		if (ispress) {
            isDraging = false;
            StickTF.localPosition = Vector3.zero;
            mUIPanel.alpha = 1;
            UICamera.lastWorldPosition.z = 0;
            mUIPanel.transform.position = UICamera.lastWorldPosition;
		}else{
            isDraging = false;
			mUIPanel.alpha = 0;
		}
	}
	public void OnDragStart(){
		isDraging = true;
	}
	public void OnDrag( Vector2 delta ){
		isDraging = true;
		UICamera.lastWorldPosition.z = 0;
		StickTF.position = UICamera.lastWorldPosition;
		// Compares squared lengths to avoid a square root; with MaxLength 200, a knob 300 units
		// out is pulled back to 200 along the same direction.
		if (StickTF.localPosition.sqrMagnitude > SqrMaxLength) {
			StickTF.localPosition = StickTF.localPosition.normalized * MaxLength;
		}
    }

    public void OnDragOver() {
        isDraging = false;
    }

    public void OnClick() {
        PlayerManager.instance.Move(ref zero);
        isDraging = false;
    }

    public void Update () {
		if (isDraging) {
			direction = StickTF.localPosition *  MaxLengthfen1;
			PlayerManager.instance.Move( ref direction );
		}
        // Each held arrow key calls Move separately, so holding two keys sends two moves in the
        // same frame.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            direction = Vector3.up;
            PlayerManager.instance.Move(ref direction);
        
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            direction = -Vector3.up;
            PlayerManager.instance.Move(ref direction);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            direction = Vector3.right;
            PlayerManager.instance.Move(ref direction);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            direction = -Vector3.right;
            PlayerManager.instance.Move(ref direction);
        }

        //吐孢 w键
        if (Input.GetKeyDown(KeyCode.W))
        {
            PlayerManager.instance.SelfPlayerEvent(PlayerInGameButton.ButtonType.Spit);
        }
        //分裂 空格键
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerManager.instance.SelfPlayerEvent(PlayerInGameButton.ButtonType.Devide);
        }
    }
}
