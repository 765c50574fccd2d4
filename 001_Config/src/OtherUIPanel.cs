/*
 * Shows a pop-up action menu next to the last click. Show takes a flat list alternating labels and
 * actions, opens the panel and calls handleObjects. handleObjects clones the hidden template
 * button once per pair, flips the menu upward when it would run off the bottom of the screen,
 * sizes the background and places the pointer arrow. Picking an action runs it and destroys the
 * menu. SetButtonColor can restyle buttons once they exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OtherUIPanel : BaseUIPanel
{
    private static OtherUIPanel instance;
    public UISprite Back;
    public GameObject ButtonGO;
    public Transform Root;
    /// <summary>
    /// Entries come in pairs: even indexes hold the label string, odd indexes an Action or null. A
    /// trailing unpaired entry is ignored.
    /// </summary>
    public object[] ObjList;
    public Transform SanJiao;

    private List<UISprite> buttonspritelist = new List<UISprite>();
    private List<UILabel> buttontextlist = new List<UILabel>();

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("OtherUIPanel", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<OtherUIPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            Back = reference.ObjectList[1].GetComponent<UISprite>();
            Root = reference.ObjectList[0].GetComponent<Transform>();
            ButtonGO = reference.ObjectList[2];
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick =
                (ButtonObj) =>
                {
                    Close();
                };
            ButtonGO.SetActive(false);
            SanJiao = reference.ObjectList[4].transform;
        }
    }

    /// <summary>
    /// The list and position are set after Open and before handleObjects reads them.
    /// </summary>
    public static void Show(Vector3 pos, params object[] list)
    {
        Init();
        instance.Open();
        instance.ObjList = list;
        instance.Root.localPosition = pos;
        instance.handleObjects();
    }

    public static void Show(Vector3 pos, List<object> list)
    {
        Init();
        instance.Open();
        instance.ObjList = list.ToArray();
        instance.Root.localPosition = pos;
        instance.handleObjects();
    }
    public override void Open()
    {

        base.Open();
        BasePanel.curPopTempPanel = OtherUIPanel.instance;
    }
    void handleObjects()
    {
        int n = instance.ObjList.Length / 2;

        float pos = 1;

        // The menu grows downward by default, and about 55 units per button are checked against
        // the bottom edge. With an active height of 1280 the edge is -640, so a root at y -400
        // with 5 buttons reaches -675 and the menu flips upward.
        if (Root.localPosition.y - n * 55f < UIRoot.list[0].activeHeight * -0.5f)
        {
            pos = -1;
            Back.pivot = UIWidget.Pivot.Bottom;
        }

        for (int i = 0; i < n; ++i)
        {
            GameObject go = UnityEngine.Object.Instantiate(instance.ButtonGO) as GameObject;
            go.transform.parent = instance.Root;
            go.transform.localScale = Vector3.one;
            // Rows step by 50: a downward menu puts them at y -30, -80 and -130; a flipped one at
            // -30, 20 and 70.
            go.transform.localPosition = new Vector3(0, -30 - 50 * i * pos, 0);
            // Declared inside the loop so each click handler keeps its own index.
            int index = i * 2 + 1;

            buttonspritelist.Add(go.GetComponent<UISprite>());
            if (instance.ObjList[index] != null)
            {
                go.AddComponent<MyUIButtonListener>().onClick =
                (ob) =>
                {
                    ((Action)instance.ObjList[index])();
                    instance.Close();
                };
            }
            else
            {
                // A null action gives a button with no click handler and a different sprite.
                buttonspritelist[buttonspritelist.Count - 1].spriteName = "bg_yuanlvg";
            }

            buttontextlist.Add(go.GetComponentsInChildren<UILabel>(true)[0]);
            buttontextlist[buttontextlist.Count - 1].text = (string)instance.ObjList[2 * i];
            go.SetActive(true);
        }

        // The background is 10 plus 50 per button, so 3 buttons give a height of 160.
        Back.height = 10 + n * 50;
        Vector3 vec = SanJiao.position;
        // The arrow first moves to the height of the last NGUI click, is then nudged up 20, and is
        // pinned at x 82.
        vec.y = UICamera.lastWorldPosition.y;
        SanJiao.position = vec;
        vec = SanJiao.localPosition + Vector3.up * 20;
        vec.x = 82;
        float max = Back.transform.localPosition.y;
        float min = max;
        if (pos > 0)
        {
            max -= Back.height;
        }
        else
        {
            min += Back.height;
        }

        // Keeps the arrow 15 units inside the background. For a downward menu with the background
        // at y 0 and height 160, it stays between -145 and -15.
        vec.y = Mathf.Clamp(vec.y, max + 15, min - 15);
        SanJiao.localPosition = vec;
    }

    public static void SetButtonColor(int index, bool isred = true)
    {
        // Buttons only exist after Show, so an earlier call or an index past the last button does
        // nothing. True gives the bg_yuanf sprite with white text; false gives bg_yuanlv with
        // green text.
        if (instance != null && instance.buttonspritelist.Count > index)
        {
            instance.buttonspritelist[index].spriteName = isred ? "bg_yuanf" : "bg_yuanlv";
            instance.buttontextlist[index].color = isred ? GameData.White : GameData.Green;
        }
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
    }
}
