/*
 * Maps each result-screen button to one GameResultUIPanel call (RestartGame, ShareGame or Exit)
 * after the click sound; the static panel must be set before any click.
 */
using UnityEngine;

public class GameResultButton : BaseGameButton
{
    public enum ButtonType
    {
        RestartGame = 1,
        ShareGame = 2,
        Exit = 3,
    }

    public ButtonType Button = ButtonType.RestartGame;
    public static GameResultUIPanel SelfPanel;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.RestartGame:
                SelfPanel.RestartGame();
                break;
            case ButtonType.ShareGame:
                SelfPanel.ShareGame();
                break;
            case ButtonType.Exit:
                SelfPanel.Exit();
                break;
        }

    }
}
