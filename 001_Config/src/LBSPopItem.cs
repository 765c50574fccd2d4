/*
 * One row of the location picker. A row shows either one of the two sentinel names from
 * LBSPopPanel, a place with an address, or a name with an empty address. Clicking sets isShowPos
 * and poiLocation from the row. It then sends the location description, and on success closes the
 * panel and updates SelfPlayerDetailInfo. In parallel, SetShowPos sends the show flag and GPS
 * string, then refetches the player's detail info.
 */
using UnityEngine;
using usercmd;

public class LBSPopItem : BaseUIItem
{
	public override void Awake()
	{
		base.Awake();
		UIReference component = base.GetComponent<UIReference>();
		if (component != null)
		{
			this.nameLabel = component.Get<UILabel>(0);
			this.locationLabel = component.Get<UILabel>(1);
			this.bgSp = component.Get<UISprite>(2);
			base.gameObject.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.MainClick);
		}
	}

	public void SetInfo(string _nameStr, string _locationStr)
	{
		this.nameStr = _nameStr;
		this.locationStr = _locationStr;
		// The two sentinel names are replaced by localized text, while real place names are shown
		// as given.
		if (this.nameStr == LBSPopPanel.NO_SHOW_POS)
		{
			this.nameLabel.text = LanguageManager.GetLanguage("1987", new object[0]);
		}
		else if (this.nameStr == LBSPopPanel.SHOW_POS)
		{
			this.nameLabel.text = LanguageManager.GetLanguage("1996", new object[0]);
		}
		else
		{
			this.nameLabel.text = this.nameStr;
		}
		this.locationLabel.text = this.locationStr;
		// A row with no address has its name label moved to y -1.25, since no second line sits
		// under it.
		if (this.locationStr == string.Empty)
		{
			this.nameLabel.gameObject.transform.localPosition = new Vector3(this.nameLabel.gameObject.transform.localPosition.x, -1.25f, this.nameLabel.gameObject.transform.localPosition.z);
		}
	}

	public void MainClick(GameObject go)
	{
		this.isShowPos = false;
		this.poiLocation = string.Empty;
		if (this.nameStr == LBSPopPanel.NO_SHOW_POS)
		{
			this.isShowPos = false;
		}
		else if (this.nameStr == LBSPopPanel.SHOW_POS)
		{
			this.isShowPos = true;
		}
		else
		{
			// Any non-sentinel row turns showing on. A place with an address is prefixed by the
			// panel's province row, so province "P" and name "N" give "P•N". If the panel is gone,
			// poiLocation stays empty. A row without an address sends its name alone.
			this.isShowPos = true;
			if (this.locationStr != string.Empty)
			{
				if (LBSPopPanel.Instant != null)
				{
					string province = LBSPopPanel.Instant.GetProvince();
					this.poiLocation = province + "•" + this.nameStr;
				}
			}
			else
			{
				this.poiLocation = this.nameStr;
			}
		}
		NetworkUpdater.instance.UpdateLocalDesc(delegate(RetErrorMsg err)
		{
			if (err.RetCode == 0u)
			{
				if (LBSPopPanel.Instant != null)
				{
					LBSPopPanel.Instant.Close();
				}
				UINetData.Instance.SelfPlayerDetailInfo.Position = this.poiLocation;
				// Location is set to a fixed nonzero constant when the position is shown and to 0
				// otherwise.
				UINetData.Instance.SelfPlayerDetailInfo.Location = ((!this.isShowPos) ? 0u : 10223647u);
				UINetData.Instance.SelfPlayerDetailInfo.ShowPos = ((!this.isShowPos) ? false : true);
				if (PersonalHomePage.Instance != null)
				{
					PersonalHomePage.Instance.m_PlayerMainHomePage.DoRefresh();
				}
			}
		}, this.poiLocation);
		// SetShowPos is called right away and does not wait for the UpdateLocalDesc reply.
		this.SetShowPos();
	}

	public void SetShowPos()
	{
		System.Action<RetErrorMsg> ret = delegate(RetErrorMsg err)
		{
			if (err.RetCode == 0u)
			{
				NetworkUpdater.instance.HttpReqDetailInfoSelf(new System.Action<RetDetailInfo, RetErrorMsg>(this.SelfDetailInfo));
			}
		};
		NetworkUpdater.instance.HttpFillInfo(ret, new object[]
		{
			"pos",
			(!this.isShowPos) ? 0 : 1
		});
		if (!this.isShowPos)
		{
			// Hiding the position sends a GPS string of seven zero fields in place of the stored
			// updataGPSInfo.
			NetworkUpdater.instance.SetGPSInfo("0|0|0|0|0|0|0");
		}
		else
		{
			NetworkUpdater.instance.SetGPSInfo(NetworkUpdater.instance.updataGPSInfo);
		}
	}

	public void SelfDetailInfo(RetDetailInfo msg, RetErrorMsg err)
	{
		// Any error or a missing message leaves the cached player info unchanged.
		if (err != null || msg == null)
		{
			return;
		}
		UINetData.Instance.SelfPlayerDetailInfo = msg;
		if (PersonalHomePage.Instance != null)
		{
			PersonalHomePage.Instance.m_PlayerMainHomePage.DoRefresh();
		}
	}

	public UILabel nameLabel;

	public UILabel locationLabel;

	public UISprite bgSp;

	public string nameStr;

	public string locationStr;

	public bool isShowPos;

	private string poiLocation;
}
