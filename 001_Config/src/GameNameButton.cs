/*
 * Declares the click kinds for the GameNameUIPanel buttons; OnClick plays the base click sound and
 * then switches on Button, with no branch calling anything further in this code.
 */
using UnityEngine;

public class GameNameButton : BaseGameButton
{
    public enum ButtonType
    {
        /// <summary>
        /// Values are set explicitly; Unity stores enum fields by number, so renumbering changes
        /// what existing buttons select.
        /// </summary>
        StartGame = 1,
        ChangeName = 2,
        PersonalCenter = 3,
        Relation = 4,
        Rank = 5,
        Free = 6,
        Team = 7,
        Invide = 8,
        Shop = 9,
        Flash = 10,
        Story = 11,
    }

    public static GameNameUIPanel SelfPanel;
    public ButtonType Button = ButtonType.StartGame;
    public override void OnClick()
    {
        base.OnClick();
        switch (this.Button)
        {
            case ButtonType.StartGame:
                break;
            case ButtonType.ChangeName:
                break;
            case ButtonType.PersonalCenter:
                break;
            case ButtonType.Relation:
                break;
            case ButtonType.Rank:
                break;
            case ButtonType.Invide:
                break;
            case ButtonType.Shop:
                break;
            case ButtonType.Flash:
                break;
            case ButtonType.Story:
                break;
        }

    }
}
