/*
 * Draws page dots under a Root child by cloning a Prototype child, and highlights one dot by
 * enabling its "fg" sprite. Initialize destroys the old dots, places page_count clones 30 units
 * apart centred on zero, then calls Set. Set clamps the index and moves the highlight off the
 * previously stored sprite.
 */
using UnityEngine;

public class UIPageIndicator : MonoBehaviour
{
	public Transform m_transRoot;
	public Transform m_transPrototype;
	public UISprite m_currentFG;
	private void Awake()
	{
		m_transRoot = transform.Find("Root");
		m_transPrototype = transform.Find("Prototype");
	}

	public void Initialize(int page_count, int page_index)
	{
		//SpacingX==30

		for(int i=m_transRoot.childCount-1;i>=0;i--)
		{
			Transform old=m_transRoot.GetChild(i);
			// Detached before Destroy, whose removal is deferred to later in the frame, so
			// childCount and GetChild afterwards see only the new dots.
			old.parent=null;
			Destroy(old.gameObject);
		}

		//一共page_count页, from -(page_count-1)*30*0.5f ,有page_count个元素,每个元素间隔30
		Vector3 first=new Vector3(-(page_count-1)*30*0.5f, 0,0);

		for(int i=0;i<page_count;i++)
		{
			GameObject go=(GameObject)Instantiate(m_transPrototype.gameObject);
			Transform page=go.transform;
			page.parent=m_transRoot;
			page.localPosition=first+Vector3.right*i*30;
			page.localRotation=Quaternion.identity;
			page.localScale=Vector3.one;
			page.gameObject.SetActive(true);
			page.FindChild("fg").GetComponent<UISprite>().enabled=false;
		}

		Set(page_index);

	}

	public void Set(int page_index)
	{
		int count=m_transRoot.childCount;
		if(count<=0) return;

		if(m_currentFG!=null)
		{
			m_currentFG.enabled=false;
		}

		page_index=Mathf.Clamp(page_index,0,count-1);

		Transform page=m_transRoot.GetChild(page_index);
		UISprite spr_fg=page.FindChild("fg").GetComponent<UISprite>();
		spr_fg.enabled=true;

		m_currentFG=spr_fg;
	}


}
