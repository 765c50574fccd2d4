/*
 * Row button on the rank list: SetId stores a user id, and a click passes it to the shared
 * RankPanel's Select or opens ZhanDuiMainPanel for it.
 */
using UnityEngine;

public class RankUserButton : BaseGameButton
{
    public enum ButtonType
    {
        Non = 0,
        Select = 1,
        SelectZD=2,
    }

    public ButtonType Button;
    public static RankPanel SelfPanel;
    private int _index = 0;

    /// <summary>
    /// Defaults to 0 until SetId runs, and 0 is then passed on unchanged.
    /// </summary>
    public ulong _id = 0;
    public override void OnClick()
    {
        base.OnClick();
        switch (Button)
        {
            case ButtonType.Select:
                SelfPanel.Select(_id);
                break;
            case ButtonType.SelectZD:
                ZhanDuiMainPanel.Show(_id);
                break;
        }
    }
    public void SetIndex(int index)
    {
        _index = index;
    }

    public void SetId(ulong id)
    {

        _id = id;
    }
}
