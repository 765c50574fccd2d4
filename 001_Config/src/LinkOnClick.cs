/*
 * When the clicked label has a link at the last UI touch point, passes the stored user ID to the
 * personal home page and opens that popup.
 */
using UnityEngine;

public class LinkOnClick : MonoBehaviour
{
    ulong m_userID;

    public ulong UserID
    {
        set { m_userID = value; }
    }

    void OnClick()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null)
		{
			string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
			if (!string.IsNullOrEmpty(url))
			{
                PersonalHomePage.m_playerID = m_userID;
                UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
			}
		}
	}
}
