/*
 * Relation-screen button holding a Button kind and an Index other code can read or write; OnClick
 * plays the click sound and its branches make no further call in this code.
 */
using UnityEngine;

public class RelationButton : BaseGameButton
{
    public enum ButtonType
    {
        Non = 0,
        Attention = 1,
        Fans = 2,
        Enemy = 3,
        Bans = 4,
        Last = 5,
        Next = 6,
        AddAttention = 7,
        /// <summary>
        /// Numbering jumps from 7 to 9; since Unity serializes enum fields as integers, keep these
        /// numbers when editing so existing buttons keep their choice.
        /// </summary>
        Return=9,
        Doom=10,
        Near=11,
    }

    public static RelationPanel SelfPanel;
    public ButtonType Button;

    private int _index = 0;

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Attention:
                break;
            case ButtonType.Fans:
                break;
            case ButtonType.Enemy:
                break;
            case ButtonType.Bans:
                break;
            case ButtonType.Last:
                break;
            case ButtonType.Next:
                break;
            case ButtonType.AddAttention:
                break;
            case ButtonType.Return:
                break;
            case ButtonType.Doom:
                break;
            case ButtonType.Near:
                break;
        }
    }
}
