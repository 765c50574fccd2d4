/*
 * Drives one player message row in a chat list, either a text bubble or a voice clip. OnAwake
 * resolves fourteen UIReference slots once and hooks up the avatar, the link-aware label and the
 * voice button. SetInfo looks up the sender in ChatUserData, loads the icon and branches on the
 * type parsed out of the message text. Voice-button clicks go through the static ListenAction,
 * which every awakened item joins, so one click reaches every live item. Update times the
 * send-wait spinner, and the ShowHide and PlayBackTween overrides switch the wait, warning and
 * fade states.
 */
using UnityEngine;
using System;

public class ChatUIItem : ChatBaseUIItem
{
    UILabel Name;
    GameObject IsFocus;
    UISprite IconBack;
    UITexture Icon;
    GameObject AudioObj;
    UISprite AudioSprit;
    MyUISpriteAnimation AudioAni;
    UILabel AudioTime;
    UISprite Back;
    TweenAlpha BackTween;
    UILabel Content;
    GameObject IsListen;
    GameObject IsWaiting;
    GameObject IsWarning;
    Transform Root;
    GameObject AudioBtnObj;
    PlayerNameItem NameItem;

    /// <summary>
    /// Set only when the voice start callback fires, and cleared by StopAuido or by the finish
    /// callback.
    /// </summary>
    bool isPlaying = false;
    bool isWaiting = false;
    /// <summary>
    /// Shared by all items. Each item adds OnClickListen in OnAwake and removes it in OnDestroy, so
    /// a click on any voice button is broadcast to every live row.
    /// </summary>
    public static System.Action<GameObject> ListenAction;
    Color Original;

    UIReference r;
    chatspace.ChatUser User;
    /// <summary>
    /// Seconds spent waiting so far. SetInfo and ShowHideWating(true) reset it to 0.
    /// </summary>
    float watingTime = 0;

    public override void OnAwake()
    {
        base.OnAwake();

        if(r==null)
        {
            r = GetComponent<UIReference>();
            Name = r.ObjectList[0].GetComponent<UILabel>();
            IsFocus = r.ObjectList[1];
            IconBack = r.ObjectList[2].GetComponent<UISprite>();
            NGUITools.AddMissingComponent<MyUIButtonListener>(IconBack.gameObject).onClick = OnClickIcon;
            Icon = r.ObjectList[3].GetComponent<UITexture>();
            AudioObj = r.ObjectList[4];
            AudioSprit = AudioObj.GetComponent<UISprite>();
            AudioAni = AudioObj.GetComponent<MyUISpriteAnimation>();
            AudioTime = r.ObjectList[5].GetComponent<UILabel>();
            Back = r.ObjectList[6].GetComponent<UISprite>();
            BackTween = r.ObjectList[6].GetComponent<TweenAlpha>();
            Content = r.ObjectList[7].GetComponent<UILabel>();
            Original = Content.color;
            NGUITools.AddMissingComponent<ChatURLOnClick>(Content.gameObject);
            IsListen = r.ObjectList[8];
            IsWaiting = r.ObjectList[9];
            IsWarning = r.ObjectList[10];
            Root = r.ObjectList[11].transform;
            AudioBtnObj = r.ObjectList[12];
            // Runs once per item because of the r guard. The button handler calls the static
            // delegate rather than this item's method, which is what makes the click a broadcast.
            ListenAction += OnClickListen;
            NGUITools.AddMissingComponent<MyUIButtonListener>(AudioBtnObj).onClick = (GameObject obj) =>
            {
                ListenAction(obj);
            };
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(r.ObjectList[13]);
        }
    }

    /// <summary>
    /// While waiting, the spinner appears only after half a second, so quick sends don't flash it.
    /// At 60 fps it turns on around frame 31. After 10 seconds, waiting ends, the warning shows and
    /// the fade tween is reset.
    /// </summary>
    void Update()
    {
        if (isWaiting)
        {
            watingTime += Time.deltaTime;
            if (watingTime > .5f)
            {
                if (!IsWaiting.activeSelf)
                    IsWaiting.SetActive(true);
            }

            if(watingTime>10)
            {
                watingTime = 0;
                ShowHideWarning(true);
                ShowHideWating(false);
                PlayBackTween(false);
            }
        }
    }

    public override void SetInfo(chatspace.ChatItem Info)
    {
        base.SetInfo(Info);
        // base.SetInfo still receives a null item. The early return happens before any playback or
        // wait state is reset.
        if (Info == null) return;
        isPlaying = false;
        isWaiting = false;
        watingTime = 0;

        // With its default forceinfo, GetUser returns a placeholder carrying only the Id when the
        // sender isn't cached. In that case the icon and name below come from that placeholder.
        User = chatspace.ChatUserData.Instance.GetUser(Info.UserId);
        if (User == null) return;

        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (Texture2D tex) =>
        {
            Icon.mainTexture = tex;
        });

        Name.text = chatspace.ChatUtils.GetChatName(User);

        NameItem.SetVip(User.VIPCard, User.VIPLevel);

        string text;
        // UserId 0 marks system messages, whose Text is passed to LanguageManager for the
        // displayed string.
        if (Info.UserId == 0)
        {
            text = LanguageManager.GetLanguage(Info.Text);
        }
        else
        {
            text = Info.Text;
        }

        chatspace.ChatUtils.AnalyticalMsgKey(ref text);
        int textType = 0;
        // ReadAudioString strips any audio marker from text and reports the kind of message
        // through textType. Its return value is the clip length shown in AudioTime.
        int audiotime = (int)chatspace.ChatUtils.ReadAudioString(ref text, ref textType);

        IsFocus.SetActive(UINetData.Instance.CheckRelation(Info.UserId) == (uint)FriendData.FriendRelation.Focus);
        
        switch (textType)
        {
            case chatspace.ChatUtils.TextType:
                Content.text = text;
                AudioBtnObj.SetActive(false);
                IsListen.SetActive(false);
                ProcessContent(text);
                break;
            case chatspace.ChatUtils.AudioType:
                string space = string.Empty;
                // Padding spaces widen the bubble with clip length. Integer division truncates and
                // the result is clamped to 10–25. For example, 4 gives 8, clamped to 10; 13 gives
                // 11; 70 gives 30, clamped to 25.
                int spacecount = Mathf.Clamp(10 + (audiotime - 10) / 3, 10, 25);
                for (int i = 0; i < spacecount; i++)
                {
                    space += " ";
                }
                Content.text = space;
                Content.overflowMethod = UILabel.Overflow.ResizeHeight;
                AudioTime.text = audiotime.ToString() + '"';
                AudioBtnObj.SetActive(true);

                AudioObj.SetActive(Info.isSuccess);
                // The unheard badge shows only on other users' voice messages not yet listened to.
                IsListen.SetActive(Info.UserId != LocalDataManager.ID && !Info.isListen);
                break;
        }

        Back.UpdateAnchors();
        ShowHideWating(false);
        ShowHideWarning(!Info.isSuccess);
        PlayBackTween(false);
        Back.color = GameData.Gray;

        AudioAni.enabled = false;
        AudioSprit.spriteName = "voice_3";

        // In temporary room or team chats, a delivered, unheard voice message from someone else
        // starts playing as soon as the row is bound.
        switch (chatspace.ChatData.Instance.curChatType)
        {
            case chatspace.ChatType.TempRoom:
            case chatspace.ChatType.TempTeam:
                if (Info.isSuccess && Info.UserId != LocalDataManager.ID && !Info.isListen)
                {
                    OnClickListen(AudioBtnObj);
                }
                break;
            default:
                break;
        }
   }

    /// <summary>
    /// Same width measurement as ChatTipsItem.ProcessContent, but capped at 320 pixels. Glyphs
    /// totalling 321 pixels switch the label to a fixed 320 width that grows in height.
    /// </summary>
    void ProcessContent(string text)
    {
        bool iswrap = false;
        string withoutSymbols = NGUIText.StripSymbols(text);
        Font bitmapFont = Content.trueTypeFont;
        bitmapFont.RequestCharactersInTexture(text, Content.fontSize, Content.fontStyle);
        CharacterInfo info;
        float pixels = 0.0f;
        int max = 320;

        for (int i = 0; i < withoutSymbols.Length; ++i)
        {
            bitmapFont.GetCharacterInfo(withoutSymbols[i], out info, Content.fontSize);
            pixels += info.width;
            if (pixels > max)
            {
                iswrap = true;
                break;
            }
        }

        if (iswrap)
        {
            Content.overflowMethod = UILabel.Overflow.ResizeHeight;
            Content.width = max;
        }
        else
        {
            Content.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
    }

	void OnDestroy ()
	{
		// Without this, the static delegate would keep calling into destroyed rows.
		ListenAction -= OnClickListen;
	}

    public override void RefreshInfo()
    {
        if (Info == null) return ;

        base.RefreshInfo();

        string text;
        if (Info.UserId == 0)
        {
            text = LanguageManager.GetLanguage(Info.Text);
        }
        else
        {
            text = Info.Text;
        }

        chatspace.ChatUtils.AnalyticalMsgKey(ref text);
        int textType = 0;
        uint audiotime = (uint)chatspace.ChatUtils.ReadAudioString(ref text, ref textType);

        // Only voice messages are redrawn here. Text rows keep their label, and voice rows get a
        // fixed ten-space padding rather than the length-scaled padding from SetInfo.
        switch (textType)
        {
            case chatspace.ChatUtils.TextType:
                break;
            case chatspace.ChatUtils.AudioType:
                Content.text = "          ";
                AudioTime.text = audiotime.ToString() + '"';
                AudioBtnObj.SetActive(true);

                AudioObj.SetActive(Info.isSuccess);
                IsListen.SetActive(Info.UserId != LocalDataManager.ID && !Info.isListen);
                break;
        }
    }

    public override int GetHeight()
    {
        // The label height plus 52 pixels when the name is shown, or 36 without it. For example, a
        // 40-pixel label with the name shown gives 92.
        return Content.height + (Name.gameObject.activeSelf ? 52 : 36);
    }

    public override void ShowHideName(bool isshow, bool isself)
    {
        base.ShowHideName(isshow, isself);

        Name.gameObject.SetActive(isshow);

        // The local player's rows keep their root in place. Other rows move down 16 pixels when
        // the name is shown to make room for it.
        if (isself) return;
        if (!isshow)
            Root.localPosition = Vector3.zero;
        else
        {
            Root.localPosition = new Vector3(0, -16, 0);
        }
    }

    public void OnClickIcon(GameObject go)
    {
        if (User == null)
        {
            return;
        }

        // Id 0 is the system sender, which opens no profile panel.
        if (User.Id == 0)
        {
            return;
        }

        PlayerMiniInfoUIPanel.Show(User.Id);
    }

    public void OnClickListen(GameObject go)
    {
        if (Info == null) return;

        // Because clicks are broadcast, pressing any voice button stops whichever item is
        // currently playing instead of starting a new clip.
        if (isPlaying)
        {
            StopAuido();
        }
        else
        {
            // Only the row that owns the pressed button goes on to start playback.
            if (go == AudioBtnObj)
            {
                string text = Info.Text;
                chatspace.ChatUtils.AnalyticalMsgKey(ref text);
                int textType = 0;
                uint time = (uint)chatspace.ChatUtils.ReadAudioString(ref text, ref textType);

                if (textType != chatspace.ChatUtils.AudioType)
                    return;

                // The background is tinted while the clip downloads. The start callback sets it
                // back to gray.
                Back.color = new Color32(206, 206, 206, 255);

                DXLoad.instance.DownLoadAudio(text, (string audioUrl, byte[] byts) =>
                {
                    if (audioUrl != null && audioUrl != string.Empty)
                    {
                        VoiceUtils.Instance.PlayVoice(audioUrl, time, () =>
                            {
                                // Unity's overloaded equality makes a destroyed component compare
                                // equal to null, so callbacks arriving after the row is gone do
                                // nothing.
                                if (r == null)
                                {
                                    return;
                                }
                                Back.color = GameData.Gray;
                                isPlaying = true;
                                AudioAni.enabled = true;
                                if (chatspace.ChatData.Instance.CurChatContact != null)
                                {
                                    chatspace.ChatData.Instance.CurChatContact.SetChatListen(Info.ChatID);
                                }
                                IsListen.SetActive(false);

                                // Outside temporary chats, the contact list entry is refreshed so
                                // its unheard state updates.
                                switch (chatspace.ChatData.Instance.curChatType)
                                {
                                    case chatspace.ChatType.TempRoom:
                                    case chatspace.ChatType.TempTeam:
                                        break;
                                    default:
                                        ChatContactPanel.RefreshItem(chatspace.ChatUtils.GetContactUniqueID(Info));
                                        break;
                                }
                            },
                            (float lefttime) =>
                            {
                            },
                            () =>
                            {
                                if (r == null)
                                {
                                    return;
                                }
                                isPlaying = false;
                                AudioAni.enabled = false;
                                AudioSprit.spriteName = "voice_3";
                            });
                    }
                }, 2);
            }
        }

    }

    private void StopAuido()
    {
        isPlaying = false;
        AudioAni.enabled = false;
        AudioSprit.spriteName = "voice_3";
        VoiceUtils.Instance.StopVoice();
    }

    /// <summary>
    /// While the tween plays, the warning is hidden and the voice button's collider is off, so it
    /// can't be clicked. Stopping the tween rewinds it and restores full opacity.
    /// </summary>
    public override void PlayBackTween(bool play)
    {
        BackTween.enabled = play;
        if (!play)
        {
            BackTween.ResetToBeginning();
            Back.alpha = 1;
        }
        else
        {
            ShowHideWarning(false);
        }
        AudioBtnObj.collider.enabled = !play;
    }

    public override void ShowHideWating(bool isShow)
    {
        // Turning waiting on only restarts the timer. Update shows the spinner after half a
        // second.
        isWaiting = isShow;
        if(isWaiting)
        {
            watingTime = 0;
            ShowHideWarning(false);
        }
        else
        {
            IsWaiting.SetActive(false);
        }
    }

    public override void ShowHideWarning(bool isShow)
    {
        IsWarning.SetActive(isShow);
    }
}
