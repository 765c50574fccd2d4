/*
 * A popup shows an unlock picture and plays an unlock sound each time it opens, and closes when
 * its background is clicked.
 */
using UnityEngine;


public class ChestsUnlockPopPanel : BaseUIPopPanel
{
    UITexture ShopSp;
    GameObject BackBG;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChestsUnlockPopPanel;

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            ShopSp = r.ObjectList[0].GetComponent<UITexture>();
            BackBG = r.ObjectList[1];
            // The handler calls this class's Close, which only forwards to the base.
            BackBG.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Close();
            };
        }
    }

    public override void Open()
    {
        base.Open();
        ShopSp.mainTexture = ResManager.GetResouse<Texture2D>("chsets_unlock");
        SoundManager.instance.PlayEvent("MagicRoom_BaoXiang_Unlock", true, 1f);
    }

    public override void Close()
    {
        base.Close();
    }
}
