/*
 * Runs the pop-up action menu shown for another player in the relation lists, holding that
 * player's ID and list type. Awake wires each button once: private chat, remark, corps invite,
 * unfollow with confirmation, subscription settings and close. It also decides which optional
 * buttons are visible from the player's own corps role and a game config switch. SetID must run on
 * each use after Awake, because it stores the target, lays out the visible buttons and places the
 * menu near the given point. Actions hide the object rather than destroy it, so the menu is
 * reused.
 */
using UnityEngine;
using chatspace;

public class RelationSelectBtn : MonoBehaviour {

    GameObject selectBtn_1, selectBtn_2, selectBtn_3, selectBtn_4, selectBtn_5;
    UISprite bg;
    GameObject menuObj;
    UIGrid Grid;
    /// <summary>
    /// The target player's ID; zero makes the subscribe button do nothing.
    /// </summary>
    private ulong ID;
    private RelationButton.ButtonType currButtonType;
	
	void Awake ()
	{
	    var re = GetComponent<UIReference>();
	    if (re != null)
	    {
	        selectBtn_1 = re.ObjectList[0];
	        selectBtn_1.SetActive(false);
	        selectBtn_1.AddComponent<MyUIButtonListener>().onClick = go =>
	        {
                // Chat opens only if the server grants permission; the menu is hidden after the
                // private contact is set and table 1 is selected.
                ChatModule.Instance.ToReqChatPower(0, ID, (succ) => {
                    if(succ)
                    {
                        ChatData.Instance.SetCurContact(ChatType.Private, string.Empty, ID, () =>
                        { 
                            GameCenterPanel.Instance.SetCurTable(1);
	                        this.gameObject.SetActive(false);
                        });
                    }
                });
	        };
	        selectBtn_2 = re.ObjectList[1];
	        selectBtn_2.AddComponent<MyUIButtonListener>().onClick = go =>
	        {
                // Remarks are offered only for the Attention list type; for other types the button
                // just hides the menu.
                if (currButtonType == RelationButton.ButtonType.Attention)
                {
                    BeizhuUIPanel.Show(ID, (str) =>
                    {
                        UINetData.Instance.AddRemark(ID, str);
                        if (RelationPanel.Instance != null)
                        {
                            RelationPanel.Instance.DrawFollowList(true);
                        }
                    });
                   
	            }
	           this.gameObject.SetActive(false);
	        };

	        selectBtn_3 = re.ObjectList[2];
	        selectBtn_3.AddComponent<MyUIButtonListener>().onClick = go =>
	        {
		        // Re-checks at click time that the player is a corps leader with status 2 before
		        // sending the invite with their corps ID; message 4697 reports success.
		        if (UINetData.Instance.SelfPlayerDetailInfo.CorpStatus == 2 &&
		            UINetData.Instance.SelfPlayerDetailInfo.CorpMemType == (uint) RelationCorpMemberType.Leader)
		        {
			        NetworkUpdater.instance.InviteJoinCorp(err =>
			        {
				        if (err != null && err.RetCode == 0)
				        {
					        PopMessageUIItem.Show(4697);
				        }
			        }, ID, UINetData.Instance.SelfPlayerDetailInfo.CorpId);
		        }

	           this.gameObject.SetActive(false);
	        };
	        
	        selectBtn_4 = re.ObjectList[3];
	        selectBtn_4.AddComponent<MyUIButtonListener>().onClick = go =>
	        {
                if (currButtonType == RelationButton.ButtonType.Attention)
                {
                    MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826"), () =>
                    {
						// Runs only after the user confirms the dialog; on a zero return code,
						// entries matching this ID are removed, the follow list is redrawn if its
						// panel exists, and a success message shows.
						NetworkUpdater.instance.HttpUnFollow((err) =>
						{
							if (err.RetCode == 0)
							{
								for (int i = 0; i < UINetData.Instance.WorldRelationList.Count; i++)
						        {
							        var relation = UINetData.Instance.WorldRelationList[i];
							        if (relation.Id == ID)
							        {
								        //删除自己关注列表里的这个人
                                        UINetData.Instance.WorldRelationList.RemoveAt(i);
							        }
						        }
						
						        if (RelationPanel.Instance != null)
						        {
							        RelationPanel.Instance.DrawFollowList(true);
						        }
						        PopMessageUIItem.Show(LanguageManager.GetLanguage(1827),  PopMessageUIItem.PopType.Success);
							}
						}, ID);

                    }, null, false, LanguageManager.GetLanguage(1828));
                    MessageBoxUIPanel.instance.SetOKButtonColor(false);
		        }

                this.gameObject.SetActive(false);
			};
	        selectBtn_5 = re.ObjectList[7];
	        selectBtn_5.AddComponent<MyUIButtonListener>().onClick = go =>
	        {
                if (ID != 0) {
		            // The subscription panel reads its toggles from static fields, so these are
		            // set before it opens; the menu hides only when the server returned info.
		            NetworkUpdater.instance.RetCheckSubRelation((info, err) => {
			            if (info != null) {
                            RelationSubscribePopPanel.CheckID = ID;
                            RelationSubscribePopPanel.OnlineToggleValue = info.Login;
                            RelationSubscribePopPanel.GameToggleValue = info.Game;
					        UICenter.instance.OpenPopPanel(UIPopPanelType.RelationSubscribePopPanel);
					        this.gameObject.SetActive(false);
			            }
		            }, ID);
	            }
	        };
	        var selectBtn_6 = re.ObjectList[4]; //关闭
	        selectBtn_6.AddComponent<MyUIButtonListener>().onClick = go => { this.gameObject.SetActive(false); };
	        bg = re.ObjectList[5].GetComponent<UISprite>();
	        menuObj = re.ObjectList[6];
	        Grid = re.ObjectList[8].GetComponent<UIGrid>();
            // The invite button is visible only when the player's own details exist and they lead
            // a corps with status 2; this is decided once in Awake, not on each SetID.
            if(UINetData.Instance.SelfPlayerDetailInfo != null && UINetData.Instance.SelfPlayerDetailInfo.CorpStatus == 2 &&
                UINetData.Instance.SelfPlayerDetailInfo.CorpMemType == (uint)RelationCorpMemberType.Leader)
            {
                selectBtn_3.SetActive(true);
            }
            else
            {
                selectBtn_3.SetActive(false);
            }
            // A config entry whose Key is "0" hides the subscribe button; a missing entry leaves
            // it shown.
            if (Config.ConfigManager.Instance.GetGameConfig("ON_DingYue") != null && Config.ConfigManager.Instance.GetGameConfig("ON_DingYue").Key == "0")
            {
                selectBtn_5.SetActive(false);
            }
	    }
	}
	
	public void SetID(RelationButton.ButtonType buttonType , ulong _ID , Vector3 pos)
	{
		ID = _ID;
        currButtonType = buttonType;
	    // Repositioning first collapses the hidden buttons, so the fourth button's y offset sets
	    // the height: at y = -180 the background becomes 240.
	    Grid.Reposition();
	    bg.height = (int) (Mathf.Abs(selectBtn_4.transform.localPosition.y) + 60);
	    transform.position = pos;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y ,transform.localPosition.z);
		// When the local y is above -150, the menu sits at its origin; lower down it is raised by
		// 111.
		if (transform.localPosition.y > -150)
		{
            menuObj.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
            menuObj.transform.localPosition = new Vector3(0, 111, 0);
		}
	}
	
}
