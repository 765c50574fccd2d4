/*
 * Base for the UI buttons below: Awake caches the transform and game object, Open and Close toggle
 * active state, ReSet reopens, and OnClick plays the button sound when isPlaySound is set.
 */
using UnityEngine;
public class BaseGameButton : MonoBehaviour
{
    protected Transform _trans;
    protected GameObject _obj;
    public bool isPlaySound = true;
    // ! Unity3D Awake --> OnEnable --> Start once!
    public virtual void Awake()
    {
        // Subclasses overriding Awake must call base, or _obj stays null and Open or Close throws.
        _trans = transform;
        _obj = gameObject;
    }
    /// <summary>
    ///  回复默认设置
    /// </summary>
    public virtual void ReSet()
    {
        Open();
    }
    public virtual void Open()
    {
        _obj.SetActive(true);
    }
    public virtual void Close()
    {
        _obj.SetActive(false);
    }
    public virtual void OnClick()
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlayEvent(SoundType.Btn, false, 1f);
        }
    }
   
}
