/*
 * Fills one row of a lover ranking list from a LoveUser record. Awake takes its widgets from fixed
 * slots 0 to 9 of the UIReference on the same object, so that component must exist before SetInfo
 * is called.
 */
using UnityEngine;

public class LoverHomeItem : MonoBehaviour 
{
	private UILabel mingciLabel;
	private UITexture playerIconSp;
	private GameObject huguanSp;
	private UISprite sexSp;
	private UILabel playerNameLabel;
	private UILabel signLabel;
	private UILabel huojianLabel;
	private UILabel feijiLabel;
	private UILabel caidouLabel;
	private UILabel xihuanLabel;
	
	public void Awake()
	{
		UIReference uiRef = GetComponent<UIReference>();
		if(uiRef != null)
		{
			mingciLabel      = uiRef.ObjectList[0].GetComponent<UILabel>();
			playerIconSp     = uiRef.ObjectList[1].GetComponent<UITexture>();
			huguanSp         = uiRef.ObjectList[2];
			huguanSp.SetActive(false);
			sexSp            = uiRef.ObjectList[3].GetComponent<UISprite>();
			playerNameLabel  = uiRef.ObjectList[4].GetComponent<UILabel>();
			signLabel        = uiRef.ObjectList[5].GetComponent<UILabel>();
			huojianLabel     = uiRef.ObjectList[6].GetComponent<UILabel>();
			feijiLabel       = uiRef.ObjectList[7].GetComponent<UILabel>();
			caidouLabel      = uiRef.ObjectList[8].GetComponent<UILabel>();
			xihuanLabel      = uiRef.ObjectList[9].GetComponent<UILabel>();
		}
	}
	
	/// <summary>
	/// The icon comes from PassIcon when it is non-empty, otherwise from the numeric Icon. huguanSp
	/// is visible only when RelType is 4. The four counts are cast to int and formatted with
	/// GetNumberOver10k.
	/// </summary>
	public void SetInfo(usercmd.RetLoveList.LoveUser user, int index)
	{
		mingciLabel.text = index.ToString();
		DXLoad.instance.DownLoadTexture(
			!string.IsNullOrEmpty(user.PassIcon)?user.PassIcon:user.Icon.ToString(),
			(tex)=>{playerIconSp.mainTexture = tex;}, null, false);
		sexSp.spriteName = ResNameTool.GetSex((int)user.Sex);
		playerNameLabel.text = user.Account;
		signLabel.text = user.Sign;
		huguanSp.SetActive(user.RelType==4);
		huojianLabel.text = LogicInterface.Instance.GetNumberOver10k((int)user.GiftRocket);
		feijiLabel.text = LogicInterface.Instance.GetNumberOver10k((int)user.GiftPlane);
		caidouLabel.text = LogicInterface.Instance.GetNumberOver10k((int)user.Money);
		xihuanLabel.text = LogicInterface.Instance.GetNumberOver10k((int)user.LoveNum);
	}
}
