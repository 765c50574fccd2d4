/*
 * Wraps one ShopShellItem in a panel whose two buttons just deactivate it. SetInfo takes a full
 * shell ID, drops the level digit to get the group (e.g. 1234 gives 123) and refreshes the item.
 */
using UnityEngine;

public class ShopShellPanel : BaseUIPanel
{
	private ShopShellItem shellItem;
    public override void Awake()
	{
        base.Awake();
		UIReference mUIReference = this.GetComponent<UIReference>();
		if(mUIReference != null)
		{
			mUIReference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				this.gameObject.SetActive(false);
			};
            mUIReference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                this.gameObject.SetActive(false);
            };

			shellItem = mUIReference.ObjectList[2].AddComponent<ShopShellItem>();
		}
	}

	public void SetInfo(int id)
	{
        if (shellItem != null)
        {
			shellItem.curHID = id / 10;
			shellItem.Refresh ();
        }
	}

    public override void Open()
    {
        base.Open();
    }
}
