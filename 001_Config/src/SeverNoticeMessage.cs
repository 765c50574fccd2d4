/*
 * Shows a timed server notice banner, built from a prefab on demand, whose text scrolls left and
 * which removes itself when the notice time runs out. Open sets the end time from the notice's
 * LastTm seconds. Only when a notice URL is set does it load the notice config, then fill in the
 * text, title and time flag and enable Update. Update scrolls the text, refreshes the countdown in
 * the title once a second, and destroys the banner when the countdown reaches zero.
 * PlayerDanMuPanel.OnSetting runs both on open and on destroy.
 */
using UnityEngine;
using usercmd;
using System;
using Config;


public class SeverNoticeMessage : MonoBehaviour
{
    public static bool isOpen
    {
        get
        {
            return minstance != null;
        }
    }

    static SeverNoticeMessage minstance = null;

    public static SeverNoticeMessage instance
    {
        get
        {
            if (minstance == null)
            {
                GameObject UIObj = ResManager.GetGameObj("SeverNoticeMessage", null);
                UIObj.transform.parent = UICenter.instance.Root;
                UIObj.transform.localPosition = Vector3.zero;
                UIObj.transform.localScale = Vector3.one;
                minstance = UIObj.AddComponent<SeverNoticeMessage>();
            }
            return minstance;
        }
    }

    public UILabel Title;
    public UILabel TimeLable;
    public UILabel Text;
    public Transform TextTF;
    float rend = 0;
    private DateTime OverTime;
    usercmd.RetSendNotice curNotice;

    float width = 1000;
    float start = 1100;
    float end = 84;
    float lasttime = 0;
    bool canUpdate = false;
    bool showtime = false;

    public void Awake()
    {
        UIReference r = this.GetComponent<UIReference>();
        if (r != null)
        {
            Title = r.ObjectList[0].GetComponent<UILabel>();
            TimeLable = r.ObjectList[2].GetComponent<UILabel>();
            Text = r.ObjectList[1].GetComponent<UILabel>();
            TextTF = r.ObjectList[1].transform;
        }

        Text.text = string.Empty;
    }

    public void Open(usercmd.RetSendNotice notice)
    {
        curNotice = notice;

        PlayerDanMuPanel.OnSetting();

        OverTime = DateTime.Now.AddSeconds(notice.LastTm);

        Title.text = string.Empty;

        canUpdate = false;

        if (UICenter.instance.NoticeUrl.Length > 0)
        {
            StartCoroutine(UICenter.instance.LoadingNotice(true, () =>
            {
                Text.text = Config.ConfigObj.NoticeConfig.GetText(2);
                TextTF.localPosition = Vector3.right * start;
                // rend is the x at which the text's right edge has passed end. For example, a
                // 600-wide text gives 84 - 600 = -516, after which the text jumps back to x 1100.
                rend = end - Text.width;
                canUpdate = true;
                showtime = Config.ConfigObj.NoticeConfig.isShowTime(2);
                Title.text = Config.ConfigObj.NoticeConfig.GetName(2);
            }));
        }
    }


    public void Update()
    {
        if (canUpdate == false)
            return;

        if (Text.text.Length > 0)
        {
            TextTF.localPosition -= Vector3.right * 50 * Time.deltaTime;

            if (TextTF.localPosition.x < rend)
            {
                TextTF.localPosition = Vector3.right * start;
            }
        }

        // The once-a-second check uses Time.time, while the remaining seconds come from the wall
        // clock.
        if (Time.time - lasttime > 1)
        {
            lasttime = Time.time;

            int lastsec = (int)(OverTime - DateTime.Now).TotalSeconds;

            if (showtime)
            {
                Title.text = Config.ConfigObj.NoticeConfig.GetName(2) + QQMath.GetDefualtTime(lastsec);
            }

            if (lastsec <= 0)
            {
                //time out
                GameObject.Destroy(gameObject);
                // minstance is cleared here so isOpen turns false and the next access to instance
                // builds a new banner.
                minstance = null;
            }
        }

    }

    public void OnDestroy()
    {
        PlayerDanMuPanel.OnSetting();
    }
}
