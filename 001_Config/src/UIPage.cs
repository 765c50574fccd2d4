/*
 * Shows one page dot per page of a scroll view and moves an arrow onto the dot nearest the scroll
 * offset. Awake takes the dot root, first dot and arrow from UIReference slots 0, 1 and 2. Public
 * CheckPage resizes and lays out the dots, and hides the whole control when there is a single
 * page. After that, Update tracks the given scroll view.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIPage : MonoBehaviour {
	private UIReference r;
    public GameObject PageRoot;
	private Transform PageArrow;
	private List<UISprite> PageList = new List<UISprite>();
	void Awake () {
		r = GetComponent<UIReference>();
		PageRoot = r.ObjectList[0];
		PageList.Add( r.ObjectList[1].GetComponent<UISprite> ());
		PageArrow = r.ObjectList[2].transform;
	}
	private int CheckPage( int count , int per )
	{
		// Rounds up: 7 items at 3 per page gives 2 + 1 = 3 pages.
		int res = count / per + ( count % per > 0 ? 1 : 0 );
		if( res < 2 ) {
			return 1;
		}
		foreach(UISprite tmp in PageList)
		{
			tmp.enabled = true;
		}
		if (PageList.Count < res)
		{
			for (int i = PageList.Count; i < res; i++)
			{
				PageList.Add( ( GameObject.Instantiate( PageList[0].gameObject ) as GameObject ).GetComponent<UISprite> () );
				PageList[i].transform.parent = PageList[0].transform.parent;
				PageList[i].transform.localScale = Vector3.one;
			}
		}
		else if (res < PageList.Count)
		{
			for (int i = res; i < PageList.Count; i++)
			{
				PageList[i].enabled = false;
			}
		}
		// Centres dots 30 apart, so 3 pages sit at -30, 0 and 30.
		int begin = -(res - 1) * 15;
		for (int i = 0; i < res; i++)
		{
			PageList[i].transform.localPosition = Vector3.right * (begin + i * 30);
		}
		return res;
	}

	Transform curScrollView;
	
	float Width = 1100f;
	public void CheckPage( int count , int per , Transform scrollview , float width = 1100)
	{
		curScrollView = scrollview;
		gameObject.SetActive( CheckPage(count,per) > 1 );
		Width = width;
	}
	void Update()
	{
		if (curScrollView != null)
		{
			int index = Mathf.RoundToInt((Mathf.Abs(curScrollView.localPosition.x) + 200f ) / Width);
			index = Mathf.Clamp(index, 0, PageList.Count - 1);
			PageArrow.localPosition = PageList[index].transform.localPosition;
		}
	}
}
