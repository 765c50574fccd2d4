/*
 * Displays one ingredient of a compose formula as an icon, a name and an owned/needed count, and
 * shows an item tip when the cell is pressed and held. SetInfo reads the need from the root item's
 * formula and the owned count from ShopUIPanel, and isEnough compares the two.
 */
using UnityEngine;
using System.Collections;
using Config;

public class ComposeItem : MonoBehaviour {

    public UILabel CountLable;
    public UITexture Icon;
    public UILabel NameLabel;
    public MyUIButtonListener Listenner;

    Transform mSelfTrans;

    public void Awake()
    {
        mSelfTrans = transform;
        var re = GetComponent<UIReference>();
        CountLable = re.ObjectList[0].GetComponent<UILabel>();
        Icon = re.ObjectList[1].GetComponent<UITexture>();
        NameLabel = re.ObjectList[2].GetComponent<UILabel>();
        // Captured before any SetInfo recolours the label, so a later call with enough items can
        // restore the original color.
        oldColor = CountLable.color;
        Listenner = gameObject.AddComponent<MyUIButtonListener>();
        // The collider lets NGUI deliver the OnPress messages handled below, and UIButtonColor
        // tints the item while it is hovered or pressed.
        NGUITools.AddWidgetCollider(gameObject);
        UIButtonColor but = gameObject.AddComponent<UIButtonColor>();
        but.tweenTarget = gameObject;
        but.hover = but.pressed = GameData.ComposeItemColor;
        ResetTrans(Icon.gameObject);
    }

    Color oldColor;

    public void SetInfo(int currootid, int curid)
    {
        CurId = curid;
        Icon.name = name = curid.ToString();
        cur = ShopUIPanel.instance.GetMyWidgetCountByID(curid);
        need = Config.ConfigObj.ShopConfig.getEquip(currootid).Formula[curid];
        NameLabel.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(curid).Name);
        CountLable.text = cur + "/" + need;
        // Example: owning 2 of a needed 3 shows "2/3" in a fixed highlight color; owning 3 or more
        // keeps the original color.
        CountLable.color = cur >= need ? oldColor : new Color(1, 0.3529412f, 0);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getEquip(curid).Icon);
    }

    private void ResetTrans(GameObject obj)
    {
        if(obj == null)
        {
            return;
        }
        Vector3 temp = obj.transform.localPosition;
        temp.y += 10;
        obj.transform.localPosition = temp;
    }

    public int cur;
    public int need;

    public bool isEnough
    {
        get { return cur >= need; }
    }

    public int CurId;

    private bool ispress;
    public void OnPress(bool state)
    {
        ispress = state;
        if(state)
        {
            // The tip appears only if the press is still held 0.5 s later; releasing stops the
            // coroutine, and ispress is checked again after the wait.
            StartCoroutine(delayshowTips());
        }
        else
        {
            StopAllCoroutines();
        }
    }

    private IEnumerator delayshowTips()
    {
        yield return new WaitForSeconds(0.5f);
        if(ispress)
            EquipInfoTips.instance.Show(CurId);
    }
}
