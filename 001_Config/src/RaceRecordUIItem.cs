/*
 * Clickable match-record row that swaps the base row's sprite avatar for a circular downloaded
 * texture. On tap, it opens the room's match details when the record is recent enough.
 */
using UnityEngine;

public class RaceRecordUIItem : WatchRaceRecordUIITem
{
    private usercmd.RetMatchList.MatchData data;
    public RaceRecordUIItem(Transform parentTrans, int index) : base(parentTrans, index)
    {
        Icon = Get<UISprite>(Get(Info, "Icon"));

        // The new UITexture copies the sprite's depth and uses its width for both sides, so the
        // avatar is square.
        int depth = Icon.depth;
        int w = Icon.width;
        GameObject obj = Icon.gameObject;
        GameObject.Destroy(Icon);
        NIcon = obj.AddComponent<UITexture>();
        NIcon.depth = depth;
        NIcon.width = w;
        NIcon.height = w;
        NIcon.shader = Shader.Find("Unlit/Transparent Colored Circle");
        NGUITools.AddMissingComponent<MyUIButtonListener>(Info.parent.gameObject).onClick = OnClickItem;
    }

    public override void SetRaceRecord(usercmd.RetMatchList.MatchData matchData)
    {
        base.SetRaceRecord(matchData);

        if (matchData != null)
        {
            data = matchData;
            // A non-empty PassIcon is preferred; otherwise the numeric Icon is passed as a string.
            DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(matchData.PassIcon) ? matchData.PassIcon : matchData.Icon.ToString(), delegate(Texture2D tex)
            {
                NIcon.mainTexture = tex;
            });
        }
    }

    public void OnClickItem(GameObject obj)
    {
        if (data != null)
        {
            double timegone = 0;
            // Values above 1000000000 are read as Unix timestamps and smaller ones as elapsed
            // seconds; for example, 259200 / 86400 is 3 days, which still passes the check below.
            if (data.Time > 1000000000)
            {
                timegone = QQMath.FormatUnixTimeHaveGone(data.Time.ToString()).TotalDays;
            }
            else
            {
                timegone = data.Time / 86400;
            }

            // Records older than 3 days, or without OnlyStr, show message 4365 instead of
            // requesting details.
            if (timegone > 3 || string.IsNullOrEmpty(data.OnlyStr))
            {
                PopMessageUIItem.Show(4365);
            }

            else
            {
                NetworkUpdater.instance.GetRetRoomMatchList(delegate(usercmd.RetRoomMatchList Info, usercmd.RetErrorMsg Err)
                {
                    GamePlayerInfoPanel.Show(Info.Datas);
                }, data.OnlyStr);
            }
        }
    }

}
