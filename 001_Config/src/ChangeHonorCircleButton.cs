/*
 * Drives the shared honor-circle page: Doom sends the button's _iconId, CloseInfo calls CloseInfo,
 * and SetIndex stores a position separately in _index.
 */
using UnityEngine;

public class ChangeHonorCircleButton : BaseGameButton
{
    public enum ButtonType
    {
        SeeInfo = 1,
        Doom = 2,
        CloseInfo = 3,
    }
    public int _index = 0;
    /// <summary>
    /// Doom passes this value, not _index, so setting one does not change the other.
    /// </summary>
    public int _iconId = 0;
    public static  ChangeHonorCirclePage SelfPanel;
    public ButtonType Button = ButtonType.Doom;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button) 
        {
            case ButtonType.Doom:
                SelfPanel.Doom(_iconId);
                break;
            case ButtonType.SeeInfo :
                break;
            case ButtonType.CloseInfo :
                SelfPanel.CloseInfo();
                break;
        }
    }
    public void SetIndex(int index )
    {
        _index=index ;
    }
}
