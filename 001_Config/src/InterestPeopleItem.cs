/*
 * Fills one row of the interest list from a RetInterestList.InterestUser: name, sex, a sign line
 * chosen by interest type, level, and follow and fan counts. Awake binds the widgets by index, so
 * it must run before SetInfo. Tapping the icon opens the mini info panel for the row's user once
 * SetInfo has stored that user.
 */
using UnityEngine;
using usercmd;

/// <summary>
/// 感兴趣的人开始
/// </summary>
public class InterestPeopleItem : MonoBehaviour
{
    private UILabel SignLabel;//挨着昵称的内容
    private UITexture iconSp;//头像
    private UISprite sexSp;//性别
    private PlayerNameItem NameItem;//昵称
    private UILabel guanzhuLabel;//关注数                                                                

    private UILabel fensiLabel;//粉丝数
    /// <summary>
    /// 等级项
    /// </summary>
    private LevelItem Level;

    private RetInterestList.InterestUser currData;
    public void Awake()
    {
        UIReference init = this.GetComponent<UIReference>();
        if (init != null)
        {
            Level = init.ObjectList[0].AddComponent<LevelItem>();
            SignLabel = init.ObjectList[1].GetComponent<UILabel>();
            iconSp = init.ObjectList[2].GetComponent<UITexture>();
            sexSp = init.ObjectList[3].GetComponent<UISprite>();
            NameItem = init.ObjectList[4].AddMissingComponent<PlayerNameItem>();
            guanzhuLabel = init.ObjectList[5].GetComponent<UILabel>();
            fensiLabel = init.ObjectList[6].GetComponent<UILabel>();
            init.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (currData != null)
                {
                    PlayerMiniInfoUIPanel.Show(currData.Id);
                }
            };
        }
    }

    public void SetInfo(RetInterestList.InterestUser data)
    {
        currData = data;
        NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        sexSp.spriteName = ResNameTool.GetSex((int)data.Sex);
        // For the same-city type, the sign text is a format string whose {0} is filled with
        // TypeValue. Other types use the sign text as it is.
        if (data.Type == (uint)InterestType.MINE_CITY)//如果是同城
        {
            SignLabel.text = string.Format(ResNameTool.GetInsterestSign(data.Type), data.TypeValue);
        }
        else
        {
            SignLabel.text = ResNameTool.GetInsterestSign(data.Type);
        }
        Level.SetInfo(data.Level, data.Scores);
        // Counts are cast from uint to int before GetNumberOver10k formats them.
        guanzhuLabel.text = LogicInterface.Instance.GetNumberOver10k((int)data.Follows);
        fensiLabel.text = LogicInterface.Instance.GetNumberOver10k((int)data.Fans);
    }
}
