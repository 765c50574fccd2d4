/*
 * Only the Doom case reaches the shared ChangeIconPopPage, passing the _index set through
 * SetIndex; other values just play the click sound.
 */
using UnityEngine;

public class ChangeIconButton : BaseGameButton
{
    public enum ButtonType
    {
        Non = 0,
        Return = 1,
        Doom = 2,
    }
    public int _index = 0;
    public static ChangeIconPopPage SelfPanel;
    public ButtonType Button;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Doom:
                SelfPanel.Doom(_index);
                break;
        }
    }
    public void SetIndex(int index)
    {
        _index = index;
    }
}
