/*
 * One entry in a list of help questions. Every instance subscribes to a shared static click event,
 * and a tap on any item raises it for all of them. The tapped item acts and highlights, while the
 * others reset their background. An entry with id 0 runs an action chosen by type; any other id is
 * sent as a chat question.
 */
using UnityEngine;
using System;
using static Config.ConfigObj.SystemHelperConfig;
using chatspace;
public class SystemHelperItem : BaseUIItem
{
    private UISprite Back;
    private UILabel Content;
    private UIReference r;
    private GameObject SelfGo;
    public static Action<GameObject> ItemClickAction;

    SysQuestionItem Info;

    int type;

    public override void Awake()
    {
        base.Awake();
        SelfGo = gameObject;
        if (null == r)
        {
            r = GetComponent<UIReference>();

            Content = r.ObjectList[0].GetComponent<UILabel>();
            Back    = r.ObjectList[1].GetComponent<UISprite>();

            ItemClickAction += OnItemClick;
            this.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = (GameObject obj) =>
            {
                // Invoking the static event reaches every live item, and each one compares the
                // tapped object with its own.
                ItemClickAction(obj);
            };
       }
    }
    void OnDestroy()
    {
        // Unsubscribing keeps destroyed items off the shared static event.
        ItemClickAction -= OnItemClick;
    }
    public void SetInfo(int type, SysQuestionItem Info)
    {
        if (Info == null)
        {
            return;
        }
        collider.enabled = true;
        this.Info = Info;
        this.type = type;
        Content.text = LanguageManager.GetLanguage(Info.Title);

        Back.spriteName = "bg_baido";
    }
    
    protected void OnItemClick(GameObject go)
    {
        if (Info == null)
        {
            return;
        }
        if (go == SelfGo)
        {
            if (Info.id == 0)
            {
                switch (type)
                {
                    case 1://立刻提交

                        NetworkUpdater.instance.OpenWebView("");
                        break;
                    case 2://在线客服

                        NetworkUpdater.instance.OpenWebView("");
                        break;
                    case 3://提交建议

                       
                        AdviceUIPanel.Show(2);
                        break;
                }
            }
            else
            {
                //直接发送
                ChatModule.OnRetSystemQuestion(Info);
            }
            // After either action, the question list is hidden and this item keeps the highlighted
            // background.
            ChatSystemHelper.Instance.HideQuestion();
            Back.spriteName = "bg_shenglvan";
        }
        else
        {
            Back.spriteName = "bg_baido";
        }
    }
}
