/*
 * Shows a single red envelope in one of three views chosen by Info.State (0: a scratch-off cover,
 * 1: opened and waiting to be claimed, 2: claimed with the amount shown) and moves it forward
 * through server calls. Open stores the node and calls RefreshRedBag, which fills the sender
 * fields and calls RefreshRedBagState to pick the view. Scratching past half the cover leads to
 * ScrapeRedBagOverButton, which asks the server to open the envelope and sets State 1.
 * OpenRedBagButton then claims it and sets State 2. Each of these steps edits the shared Info node
 * and rebuilds the view. Voice messages are parsed out of Info.Text and played through
 * PersonalHomePage, which Update drives every frame.
 */
using System;
using chatspace;
using LitJson;
using usercmd;
using UnityEngine;

public class RedBagOpenPage : BasePanel
{
    /// <summary>
    /// Server node being shown; State, EMoney and the other fields are changed here in place as the
    /// envelope advances.
    /// </summary>
    private usercmd.RetRedEnvelopeList.RedEnvNode Info;
    private GameObject ScrapeRedBagObj;
    private UITexture ScrapeTexture;
    private UILabel ScrapeLabel;
    private GameObject OpenRedBagObj;
    private UILabel ScrapeContent;
    private GameObject OpenObj;
    private GameObject TypeObj;
    private UILabel StateLabel;
    private UILabel Content;
    private GameObject AudioObj;
    private UILabel AudioTime;
    private GameObject SenderObj;
    private UITexture Icon;
    private UILabel Name;
    private UISprite IsOnline;
    private GameObject AwardObj;
    private UILabel AwardCount;
    private UILabel AwardLabel;
    private UIPlayTween AwardPlayTween;
    private Transform ContenTrans;
    private UISprite AudioSprite;
    private Animation mAnimation;
    private GameObject SmallBagEffect;
    private GameObject BigBagEffect;
    private GameObject OpenBagEffect;
    private UISprite AudioStop;
    private UISprite AudioPlay;

    private GameObject ScrapeSmallBagEffect;
    private GameObject ScrapeBigBagEffect;
    private ScrapeOffTexture mScrapeOffTexture;
    private UILabel HaveSendLabel;
    private MyUIButtonListener SendRedBag;
    private MyUIButtonListener ReceiveRedBag;

    public override void Awake()
    {
        base.Awake();

        // Every field is wired from the UIReference object list by fixed index, so the prefab's
        // list order must match these indices; without a UIReference all fields stay null.
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            ScrapeRedBagObj = reference.ObjectList[0];
            OpenRedBagObj = reference.ObjectList[1];
            mAnimation = OpenRedBagObj.GetComponent<Animation>();
            ScrapeContent = reference.ObjectList[2].GetComponent<UILabel>();
            OpenObj = reference.ObjectList[4];
            TypeObj = reference.ObjectList[5];
            Content = reference.ObjectList[6].GetComponent<UILabel>();
            AudioObj = reference.ObjectList[7];
            AudioObj.AddComponent<MyUIButtonListener>().onClick = OnClickListen;
            AudioTime = reference.ObjectList[8].GetComponent<UILabel>();
            SenderObj = reference.ObjectList[9];
            SenderObj.AddComponent<MyUIButtonListener>().onClick = ShowSenderButton;
            Icon = reference.ObjectList[10].GetComponent<UITexture>();
            AwardObj = reference.ObjectList[11];
            AwardPlayTween = AwardObj.GetComponent<UIPlayTween>();
            AwardCount = reference.ObjectList[12].GetComponent<UILabel>();
            SendRedBag = reference.ObjectList[13].AddComponent<MyUIButtonListener>();
            SendRedBag.onClick = SendButton;
            reference.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = OpenRedBagButton;
            reference.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            Name = reference.ObjectList[16].GetComponent<UILabel>();
            StateLabel = reference.ObjectList[17].GetComponent<UILabel>();
            ContenTrans = reference.ObjectList[18].transform;
            AudioSprite = reference.ObjectList[19].GetComponent<UISprite>();
            SmallBagEffect = reference.ObjectList[20];
            BigBagEffect = reference.ObjectList[21];
            OpenBagEffect = reference.ObjectList[22];
            ScrapeTexture = reference.ObjectList[23].GetComponent<UITexture>();
            // The cover image must be assigned before SetInfo below, because SetInfo copies its
            // pixels into the scratchable texture.
            ScrapeTexture.mainTexture = ResManager.GetResouse<Texture2D>("hbgua");
            ScrapeLabel = reference.ObjectList[24].GetComponent<UILabel>();
            AwardLabel = reference.ObjectList[25].GetComponent<UILabel>();
            AudioPlay = reference.ObjectList[26].GetComponent<UISprite>();
            AudioStop = reference.ObjectList[27].GetComponent<UISprite>();
            ReceiveRedBag = reference.ObjectList[28].AddComponent<MyUIButtonListener>();
            ReceiveRedBag.onClick = ReceiveButton;
            ScrapeSmallBagEffect = reference.ObjectList[29];
            ScrapeBigBagEffect = reference.ObjectList[30];
            IsOnline = reference.ObjectList[31].GetComponent<UISprite>();
            HaveSendLabel = reference.ObjectList[32].GetComponent<UILabel>();



            mScrapeOffTexture = ScrapeTexture.gameObject.AddComponent<ScrapeOffTexture>();
            // ScrapeLabel is passed as the region whose uncovered share decides when scratching
            // counts as done.
            mScrapeOffTexture.SetInfo(ScrapeTexture.mainTexture as Texture2D, ScrapeLabel);
            // OnOk can fire on every drag once over half is cleared; ScrapeRedBagOverButton's
            // activeSelf check turns that into a single request.
            mScrapeOffTexture.OnOk = () => ScrapeRedBagOverButton(null);

            UICenter.ResetShader(SmallBagEffect);
            UICenter.ResetShader(BigBagEffect);
            UICenter.ResetShader(OpenBagEffect);
        }


    }

    /// <summary>
    /// Info is set before anything else because RefreshRedBag and every button handler read it.
    /// </summary>
    public void Open(usercmd.RetRedEnvelopeList.RedEnvNode Info)
    {
        this.Info = Info;
        base.Open();
        // Resets the animated object's transform so a pose left by an earlier animation play does
        // not carry over into the next envelope.
        OpenRedBagObj.transform.localPosition = Vector3.zero;
        OpenRedBagObj.transform.localScale = Vector3.one;
        OpenRedBagObj.transform.localEulerAngles = Vector3.zero;

        gameObject.SetActive(true);
        // All effects and the receive button start hidden; only the scratch, open and claim
        // handlers turn them back on.
        SmallBagEffect.SetActive(false);
        BigBagEffect.SetActive(false);
        OpenBagEffect.SetActive(false);
        ScrapeBigBagEffect.SetActive(false);
        ScrapeSmallBagEffect.SetActive(false);
        ReceiveRedBag.gameObject.SetActive(false);
        RefreshRedBag();
    }

    public override void Update()
    {
        base.Update();
        // Advances any voice playback started in OnClickListen; Close stops it so audio does not
        // outlive the panel.
        PersonalHomePage.AudioUpdate();
    }

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
        PersonalHomePage.StopAudio();
    }

    public void RefreshRedBag()
    {
        // Uses PassIcon when it is non-empty and otherwise falls back to the numeric Icon turned
        // into a string; the texture is applied later, when the download callback runs.
        string Url = string.IsNullOrEmpty(Info.PassIcon) ? Info.Icon.ToString() : Info.PassIcon;
        DXLoad.instance.DownLoadTexture(Url, delegate(Texture2D tex)
        {
            Icon.mainTexture = tex;
        });
        // One localized string, built from the sender's account, is written into three labels
        // shared across the views.
        Name.text = ScrapeContent.text = AwardLabel.text = LanguageManager.GetLanguage(4224, Info.Account);
        IsOnline.enabled = false;
        RefreshRedBagState();
    }

    private void RefreshRedBagState()
    {
        string text = Info.Text;
        int soundtype = 0;
        // ReadAudioString rewrites text in place and sets soundtype: 0 leaves plain text, 1 leaves
        // an audio key and returns its length in seconds; any other soundtype skips both cases and
        // leaves the content widgets as they were.
        uint Audiotime = (uint)ChatUtils.ReadAudioString(ref text, ref soundtype);
        switch (soundtype)
        {
            case 0:
                Content.text = ('"' + text + '"');
                AudioObj.SetActive(false);
                break;
            case 1:
                Content.text = string.Empty;
                // A 5-second clip shows as 5" (string plus a quote char).
                AudioTime.text = Audiotime.ToString() + '"';
                AudioStop.enabled = true;
                AudioPlay.enabled = false;
                AudioObj.SetActive(true);
                break;
        }
        switch (Info.State)
        {
            case 0:
                ScrapeRedBagObj.SetActive(true);
                OpenRedBagObj.SetActive(false);
                ScrapeTexture.gameObject.SetActive(true);
                // Re-initialising rebuilds the cover from the original image, so a partly
                // scratched cover from an earlier envelope is restored.
                mScrapeOffTexture.Init();
                ScrapeLabel.text = LanguageManager.GetLanguage(Info.Type > 0 ? 4252 : 4253);
                break;
            case 1:
                ScrapeRedBagObj.SetActive(false);
                OpenRedBagObj.SetActive(true);
                OpenObj.SetActive(true);
                AwardObj.SetActive(false);
                SendRedBag.gameObject.SetActive(false);
                HaveSendLabel.enabled = false;

                // Colour, position and font size are set again in each state because states 1 and
                // 2 reuse the same Content, AudioTime and Name widgets with different styling.
                Content.color = AudioTime.color = AudioSprite.color = new Color32(251, 255, 232, 255);
                Name.color = new Color32(170, 27, 39, 255);
                SenderObj.transform.localPosition = new Vector3(0, 211);
                Content.fontSize = AudioTime.fontSize = 30;
                StateLabel.text = LanguageManager.GetLanguage(Info.Type > 0 ? 4243 : 4244);
                TypeObj.SetActive(Info.Type != 0);
                break;
            case 2:
                ScrapeRedBagObj.SetActive(false);
                OpenRedBagObj.SetActive(true);
                OpenObj.SetActive(false);
                AwardObj.SetActive(true);
                // The send button and the already-sent label are mutually exclusive, both driven
                // by the main panel's CanSendBag.
                SendRedBag.gameObject.SetActive(RedBagMainPopUIPanel.instance.CanSendBag);
                HaveSendLabel.enabled = !RedBagMainPopUIPanel.instance.CanSendBag;
                Content.color = AudioTime.color = AudioSprite.color = Name.color = new Color32(133, 156, 114, 255);
                SenderObj.transform.localPosition = new Vector3(0, 125);
                Content.fontSize = AudioTime.fontSize = 18;
                // For example, EMoney 50 displays as X50.
                AwardCount.text = "X" + Info.EMoney;
                break;
        }
    }

    public void OnClickListen(GameObject go)
    {
        // The text is parsed again here the same way as in RefreshRedBagState, so the audio key is
        // recovered from the raw Info.Text.
        string text = Info.Text;
        int soundtype = 0;
        uint time = (uint)ChatUtils.ReadAudioString(ref text, ref soundtype);
        if (soundtype != 1)
            return;
        DXLoad.instance.DownLoadAudio(text, delegate(string audioUrl, byte[] byts)
        {
            Debuger.Log("播放地址:" + audioUrl);
            // An empty or null URL from the download means nothing is played and the sprites are
            // left unchanged.
            if (audioUrl != null && audioUrl != string.Empty)
            {
                // Of the three callbacks, the first swaps to the play sprite, the second writes
                // the remaining seconds, and the third restores the full length and the stop
                // sprite.
                PersonalHomePage.PlayAudio(audioUrl, time, () =>
                {
                    AudioStop.enabled = false;
                    AudioPlay.enabled = true;
                }, lefttime =>
                {
                    AudioTime.text = lefttime.ToString() + '"';
                }, () =>
                {
                    AudioTime.text = time.ToString() + '"';
                    AudioStop.enabled = true;
                    AudioPlay.enabled = false;
                });
            }
        });
    }

    public void ScrapeRedBagOverButton(GameObject go)
    {
        // Hiding the cover before the request makes this run once per envelope even though OnOk
        // keeps firing on later drags.
        if (!ScrapeTexture.gameObject.activeSelf)
            return;
        ScrapeTexture.gameObject.SetActive(false);
        NetworkUpdater.instance.RedOpenRedEnvelope(delegate(RetErrorMsg err)
        {
            // Only RetCode 0 moves the envelope to State 1; the list refresh at the end also
            // happens only on success.
            if (err.RetCode != 0)
                return;
            Info.State = 1;
            ScrapeSmallBagEffect.SetActive(Info.Type == 0);
            ScrapeBigBagEffect.SetActive(Info.Type != 0);
            // The state-1 view is built in a callback deferred through Loom with a delay argument
            // of 2, so the scratch effect plays first; the list refresh below runs at once.
            Loom.QueueOnMainThread(delegate()
            {
                mAnimation.Play("HongBaoBig");
                SmallBagEffect.SetActive(Info.Type == 0);
                BigBagEffect.SetActive(Info.Type != 0);
                RefreshRedBagState();

            }, 2f);
            RedBagMainPopUIPanel.instance.RefreshRedBagList();
        }, Info.Id);
    }

    public void OpenRedBagButton(GameObject go)
    {
        // The main panel's CanOpen gates claiming; when it is false a localized message is shown
        // and no request is sent.
        if (!RedBagMainPopUIPanel.instance.CanOpen)
        {
            PopMessageUIItem.Show(4240);
            return;
        }
        SmallBagEffect.SetActive(false);
        BigBagEffect.SetActive(false);
        NetworkUpdater.instance.RedGetRedEnvelope(delegate(RetGetRedEnvelope get, RetErrorMsg err)
        {
            // Success here is signalled by a null err, unlike the RetCode check in
            // ScrapeRedBagOverButton.
            if (err == null)
            {
                mAnimation.Play("CaiHongBao");
                OpenBagEffect.SetActive(true);
                Info.State = 2;
                Info.EMoney = get.EMoney;
                // OpenNum is bumped on the main panel before its list refresh so the count matches
                // the new state.
                RedBagMainPopUIPanel.instance.OpenNum++;
                RedBagMainPopUIPanel.instance.RefreshRedBagList();

                Loom.QueueOnMainThread(delegate()
                {

                    ReceiveRedBag.gameObject.SetActive(true);
                    RefreshRedBagState();
                    AwardPlayTween.Play(true);
                    // These lines run after RefreshRedBagState and override its state-2 choice, so
                    // the send button stays hidden until ReceiveButton shows it.
                    SendRedBag.gameObject.SetActive(false);
                    HaveSendLabel.enabled = false;
                }, 1f);
            }
        }, Info.Id);
    }

    public void ShowSenderButton(GameObject go)
    {
        // A FromId of 0 gives no player to show, so the click does nothing.
        if (Info.FromId == 0)
            return;
        PlayerMiniInfoUIPanel.Show(Info.FromId, null, null);
    }

    public void SendButton(GameObject go)
    {
        // Sending needs at least one fan; with zero or fewer, a message is shown and the main
        // panel is not called.
        if (UINetData.Instance.RelationStat.FansNum <= 0)
        {
            PopMessageUIItem.Show(4258);
            return;
        }
        RedBagMainPopUIPanel.instance.SendButton(null);
    }

    public void ReceiveButton(GameObject go)
    {
        // Only shows the claimed amount and swaps controls; no request is sent here, the amount
        // having been applied in OpenRedBagButton.
        PopMessageUIItem.Show(LanguageManager.GetLanguage(4255, Info.EMoney), PopMessageUIItem.PopType.Success);
        go.SetActive(false);
        SendRedBag.gameObject.SetActive(RedBagMainPopUIPanel.instance.CanSendBag);
        HaveSendLabel.enabled = !RedBagMainPopUIPanel.instance.CanSendBag;
    }

    public void CloseButton(GameObject go)
    {
        Close();
    }
}
