/*
 * Ranked result-screen button: restart and share call the shared panel directly, while Attention
 * and Praise pass _index, which SetIndex fills from an int or from a name.
 */
using UnityEngine;

public class GameResultRankButton : BaseGameButton
{
    public enum ButtonType
    {
        No = 0,
        RestartGame = 1,
        ShareGame = 2,
        Attention = 3,
        Praise = 4,
    }

    public ButtonType Button;
    public static GameResultRankPanel SelfPanel;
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
            case ButtonType.Attention:
                SelfPanel.Attention(_index);
                break;
            case ButtonType.Praise:
                SelfPanel.Praise(_index);
                break;
		}
		
    }
    private int _index = 0;
    public void SetIndex(int index)
    {
        _index = index;
    }
	
	public void SetIndex(string name)
    {
		if(string.IsNullOrEmpty(name))
        {
			return ;
		}
		
		// Takes the text after the first underscore: "item_3" and "row_3_x" both give 3, while a
		// name without an underscore leaves _index unchanged.
		string[] strs = name.Split('_');
		
		if(strs==null || strs.Length<2)
        {
			return ;
		}
		
		// int.Parse throws FormatException when that part is not a number, as in "a_b".
		_index = int.Parse(strs[1]);
	}
}
