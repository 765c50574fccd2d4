/*
 * Fills one corp card. The corp logo is downloaded asynchronously, the frame texture is chosen by
 * level, and the name, cup count and watcher count go into labels. Awake maps UIReference slots
 * 0–4; the watcher count is passed as an argument to a localized text.
 */
using UnityEngine;
using usercmd;

public class GuanZhanCorpItem : BaseUIItem
{
    #region 战队Logo
    UITexture duihuiSp;
    UITexture duihuikangSp;
    #endregion
    #region 战队名
    UILabel nameLabel;
    #endregion
    #region 观战人数
    UILabel guanzhanNumLabel;
    #endregion
    #region 获得战队将杯数
    UILabel jiangbeiNumLabel;
    #endregion
    #region 观战按钮
    GameObject guanzhanBtn;
    #endregion
    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            duihuiSp = r.ObjectList[0].GetComponent<UITexture>();

            duihuikangSp = r.ObjectList[1].GetComponent<UITexture>();

            nameLabel = r.ObjectList[2].GetComponent<UILabel>();

            guanzhanNumLabel = r.ObjectList[3].GetComponent<UILabel>();

            jiangbeiNumLabel = r.ObjectList[4].GetComponent<UILabel>();
        }
    }


    public void SetInfo(usercmd.PlayCorpInfo data)
    {
        // The logo appears only when the download callback fires, after the rest of the card is
        // already set.
        DXLoad.instance.DownLoadZhanDuiIcon(
            data.ClassicLogo,
            data.Logo,
            (Texture2D tex) =>
            {
                duihuiSp.mainTexture = tex;
            });
        // The frame resource name is built from the level: Level 3 loads "zdbox_3".
        duihuikangSp.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + data.Level);
        nameLabel.text = data.Name;
        jiangbeiNumLabel.text = data.CupNum.ToString();
        // WNum is passed as the argument of a localized format text, not written to the label
        // directly.
        guanzhanNumLabel.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000390, data.WNum.ToString());
    }
}
