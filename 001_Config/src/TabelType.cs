// Tables of GameCenterPanel.SetCurTable.
public enum TabelType
{
    CHAT = 1, // GameCenterPanel.TableChat
}
