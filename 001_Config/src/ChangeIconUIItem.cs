/*
 * Wraps the child "Group_<index>" of a parent as a clickable icon slot whose background sprite
 * switches to a highlight when selected.
 */
using System;
using UnityEngine;

public class ChangeIconUIItem {
	private UISprite DoomBK;
	private UISprite Icon;
	private Transform self;
	private Collider collider;
	public int Index;

	private string noDoomStr=string.Empty;
	private string DoomStr="xuanze";
	public ChangeIconUIItem(Transform parentTrans,int index,Action<int> OnClick=null)
	{
		this.Index=index;
		self=parentTrans.Find("Group_"+index);
		collider=self.gameObject.AddComponent<BoxCollider>();

		// A supplied callback receives this slot's index; without one, a ChangeIconButton set to
		// the same index handles clicks.
		if(OnClick!=null)
		{
			self.gameObject.AddComponent<MyUIButtonListener>().onClick =delegate(GameObject go) {
				OnClick(index);
			};
		}
		else
		{
			ChangeIconButton button=self.gameObject.AddComponent<ChangeIconButton>();
			button.Button=ChangeIconButton.ButtonType.Doom;
			button.SetIndex(index);
		}

		DoomBK=self.gameObject.GetComponent<UISprite>();
		// Remembers the sprite's starting name so that Update(false) can restore it.
		noDoomStr=DoomBK.spriteName;

		Icon=self.Find("Icon").gameObject.GetComponent<UISprite>();
	}

	public void Update(bool isDoom)
	{
		DoomBK.spriteName=isDoom?DoomStr:noDoomStr;
	}
}
