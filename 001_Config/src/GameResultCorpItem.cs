/*
 * Fills one row of a team ranking list. Awake wires the row's widgets from UIReference slots,
 * SetRank stages the row's fade-in and top-three badges, and SetInfo shows a team's name, score,
 * icon and frame. SetInfo returns whether the row belongs to the player's own team.
 */
using UnityEngine;
using usercmd;

public class GameResultCorpItem : MonoBehaviour {
	UISprite Back;
	UILabel Rank;
	GameObject R1;
	GameObject R2;
	GameObject R3;
	UILabel Name;
	UILabel Score;
	UITexture Icon;
	UITexture IconBox;

	TweenAlpha AlphaTween;

	GameObject SelfFx;

	/// <summary>
	/// Slots 0 to 9 must hold these widgets in this order; without a UIReference every widget field
	/// stays null.
	/// </summary>
	public void Awake()
	{
        AlphaTween = GetComponent<TweenAlpha>();
		UIReference r = GetComponent<UIReference>();
		if(r!=null)
		{
			Back = r.ObjectList[0].GetComponent<UISprite>();
			Rank = r.ObjectList[1].GetComponent<UILabel>();
			R1 = r.ObjectList[2];
			R2 = r.ObjectList[3];
			R3 = r.ObjectList[4];
			Name = r.ObjectList[5].GetComponent<UILabel>();
			Score = r.ObjectList[6].GetComponent<UILabel>();
			Icon = r.ObjectList[7].GetComponent<UITexture>();
			IconBox = r.ObjectList[8].GetComponent<UITexture>();
			SelfFx = r.ObjectList[9];
        }
    }
	public void SetRank(int rank)
	{
		// Each rank waits 0.2 seconds longer before fading in, so rank 3 starts at 0.6 seconds and
		// the rows appear in rank order.
		AlphaTween.delay = rank * 0.2f;
        Rank.text = rank.ToString();
		R1.SetActive(rank==1);
		R2.SetActive(rank==2);
		R3.SetActive(rank==3);
    }

	public bool SetInfo(BLevelInfo.BattleNode node)
	{
        Name.text = node.Name;
        Score.text = node.Scores.ToString();
		DXLoad.instance.DownLoadZhanDuiIcon((int)node.ClassicLogo, node.Logo, (tex) =>
		{
			Icon.mainTexture = tex;
    });
        IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + node.Level.ToString());
        if (node.Id == UINetData.Instance.SelfPlayerDetailInfo.CorpId)
        {
            Back.spriteName = "zhanduizi";
            SelfFx.SetActive(true);
			return true;
        }
        else {
            Back.spriteName = "gs_1";
            SelfFx.SetActive(false);
            return false;
        }
    }
}
