/*
 * Shows one queued notice each time the panel opens. Awake must run first: it wires the controls
 * from UIReference slots and hides the image template and pager. Open then takes the next
 * NoticeConfig from UICenter's notice queue and shows either its text in a scrollable label or,
 * when there is no text but an image list, a horizontal strip of downloaded images with a pager.
 * OverButton closes the popup and, while notices remain queued, asks for this panel type again.
 * Tapping the text opens any link under the touch point.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopMenuNotice : BaseUIPopPanel
{
    public static int curStep = 0;
    public UILabel Title;
    public UILabel Text;
    public UIScrollView View;
    public UIScrollView TextureScroll;
    public GameObject ImgTexure;
    public UIPage curPage;

    /// <summary>
    /// 活动图片列表
    /// </summary>
    public List<NoticeImgItem> noticeImgList = new List<NoticeImgItem>();

    public override void Awake()
    {
        base.Awake();


        // Slot layout: 0 close button, 1 text scroll view, 2 text label (also clickable for
        // links), 3 optional title, 4 image scroll view, 5 image template, 6 pager host.
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Text = r.ObjectList[2].GetComponent<UILabel>();
            View = r.ObjectList[1].GetComponent<UIScrollView>();
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = OverButton;
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = TextClick;

            // The title is only taken from a slot when more than three slots exist; otherwise the
            // serialized value is kept.
            if (r.ObjectList.Count > 3)
            {
                Title = r.ObjectList[3].GetComponent<UILabel>();
            }

            TextureScroll = r.ObjectList[4].GetComponent<UIScrollView>();
            // The image scroll and template start hidden; the template itself stays inactive and
            // only its clones are shown.
            TextureScroll.gameObject.SetActive(false);
            ImgTexure = r.ObjectList[5];
            ImgTexure.SetActive(false);

            curStep = 3;

            curPage = r.ObjectList[6].AddComponent<UIPage>();
            curPage.gameObject.SetActive(false);
        }

    }


    public override void Open()
    {
        base.Open();

        // Each Open consumes one notice; with a null or empty queue it returns right after
        // base.Open and changes nothing.
        Config.ConfigObj.NoticeConfig curConfig = null;
        if (UICenter.instance.noticeQuene != null && UICenter.instance.noticeQuene.Count > 0)
        {
            curConfig = UICenter.instance.noticeQuene.Dequeue();
        }

        if (curConfig == null) return;

        // Text takes priority, so a notice that has both text and images shows only the text.
        if (string.IsNullOrEmpty(curConfig.Text) == false)
        {
            View.gameObject.SetActive(true);
            TextureScroll.gameObject.SetActive(false);
            curPage.gameObject.SetActive(false);


            if (Title != null)
            {
                Title.text = curConfig.Name;
            }

            if (Text != null)
            {
                // Line breaks arrive as a literal backslash followed by n and are turned into real
                // newlines; the config object is overwritten, so the change sticks.
                curConfig.Text = curConfig.Text.Replace(@"\n", "\n");

                Text.text = curConfig.Text;
            }

        }
        else if (string.IsNullOrEmpty(curConfig.Img) == false)
        {
            View.gameObject.SetActive(false);
            TextureScroll.gameObject.SetActive(true);

            if (Title != null)
            {
                Title.text = curConfig.Name;
            }


            curPage.gameObject.SetActive(true);
            InitTexture(curConfig);
            TextureScroll.ResetPosition();
        }

        // This scroll reset runs for both branches.
        if (View != null)
        {
            View.ResetPosition();
        }

    }

    private void InitTexture(Config.ConfigObj.NoticeConfig curConfig)
    {
        if (curConfig != null && string.IsNullOrEmpty(curConfig.Img) == false)
        {
            // Img holds image names separated by '#', so "a#b#c" yields three clones.
            string[] imgArr = curConfig.Img.Split(char.Parse("#"));

            for (int i = 0; i < imgArr.Length; i++)
            {
                string curImgName = imgArr[i];
                GameObject go = Instantiate(ImgTexure) as GameObject;
                go.transform.parent = ImgTexure.transform.parent;
                go.transform.localScale = Vector3.one;
                // Each clone sits 775 units to the right of the previous one (index 2 lands at x =
                // 1550), matching the page width passed to CheckPage below.
                go.transform.localPosition = new Vector3(0 + i * 775, 0, 0);
                go.SetActive(true);

                NoticeImgItem item = go.AddComponent<NoticeImgItem>();
                item.SetImg(curImgName);
                noticeImgList.Add(item);
            }

            curPage.CheckPage(imgArr.Length, 1, TextureScroll.transform, 775);
        }
    }

    public void OverButton(GameObject go)
    {
        // Passing None closes the current pop panel before any reopen is requested.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);

        if (UICenter.instance.noticeQuene != null && UICenter.instance.noticeQuene.Count > 0)
        {
            // The reopen is queued through Loom.QueueOnMainThread instead of being called inline,
            // and only when at least one notice is still waiting.
            Loom.QueueOnMainThread(() =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.PopMenuNotice);
            });
        }

    }

    public void TextClick(GameObject go)
    {
        if (Text != null)
        {
            // An empty result means the touch was not on a link, so nothing opens.
            string url = Text.GetUrlAtPosition(UICamera.currentTouch.pos);
            if (string.IsNullOrEmpty(url) == false)
            {
                Application.OpenURL(url);
            }
        }
    }

    /// <summary>
    /// One image page: Awake takes the UITexture on the same object, and its click only logs
    /// actionUrl once SetAction has given it a value.
    /// </summary>
    public class NoticeImgItem : BaseUIItem
    {
        public UITexture mainTexture;

        private string actionUrl;

        public override void Awake()
        {
            base.Awake();

            mainTexture = GetComponent<UITexture>();

            gameObject.AddComponent<MyUIButtonListener>().onClick = ((go) =>
            {
                if (string.IsNullOrEmpty(actionUrl) == false)
                {
                    Debuger.Log("actionUrl:" + actionUrl);
                }
            });
        }

        public void SetImg(string imgName)
        {
            // The texture is downloaded by name from the base address stored under the
            // "DownloadPicUrl" game config. It is assigned only if mainTexture still exists, and
            // ResManager.Unload runs after that.
            DXLoad.instance.DownLoadTexture(imgName, tex =>
            {
                if (mainTexture != null)
                {
                    mainTexture.mainTexture = tex;
                    ResManager.Unload();
                }

            }, Config.ConfigObj.GameConfig.Get("DownloadPicUrl").Key, false);
        }

        public void SetAction(string _actionUrl)
        {
            actionUrl = _actionUrl;
        }
    }



}
