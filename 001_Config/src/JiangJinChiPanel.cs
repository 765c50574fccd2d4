/*
 * Shows the prize pool as one digit per label across nine labels. Each Open clears the labels and
 * then fills them from the server's pool number.
 */
using System.Collections.Generic;
using usercmd;
using UnityEngine;

public class JiangJinChiPanel : BaseUIPanel
{
	private List<UILabel> labelList = new List<UILabel>();
	public override void Awake()
	{
		base.Awake();
		var r = GetComponent<UIReference>();
		if (r != null)
		{
			for (int i = 0; i < 9; ++i)
			{
				labelList.Add(r.ObjectList[i].GetComponent<UILabel>());
			}
		}
	}
	public override void Open()
	{
		base.Open();
		foreach (var item in labelList)
		{
			if (item != null)
				item.text = string.Empty;
		}
		//请求奖金池数据
		NetworkUpdater.instance.RetGetGamePond((info, err) =>
		{
			if(info != null)
			{
				UpdateWord(info.Num.ToString());
			}
		});
	}
	void UpdateWord(string numStr)
	{
		//不够9个位的话前面加上空格
		int num = labelList.Count - numStr.Length;
		string emptychar = string.Empty;
		for (int i = 0; i < num; i++)
		{
			emptychar += " ";
		}
		numStr = emptychar + numStr;

		char[] arr = numStr.ToCharArray();
		for (int i = 0; i < labelList.Count; ++i)
		{
			char c = arr[i];
			UILabel label = labelList[i];
			label.text = c.ToString();
		}
	}
	public override void Close()
	{
		base.Close();
	}

}
