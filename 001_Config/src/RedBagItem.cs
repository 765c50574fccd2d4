/*
 * Fills one red-envelope row in the list. Awake caches the labels, textures and objects held by
 * UIReference, along with the two background colors the prefab started with. SetInfo stores the
 * node, binds the click handler and restyles the row according to the node's State. Rows are
 * reused across pages, so each state case sets every color it depends on.
 */
using UnityEngine;

public class RedBagItem : MonoBehaviour
{
    #region 控件
    /// <summary>
    /// 标题
    /// </summary>
    private UILabel Content;
    /// <summary>
    /// 状态
    /// </summary>
    private GameObject StateObj;
    /// <summary>
    /// 状态文字
    /// </summary>
    private UILabel StateLabel;
    /// <summary>
    /// 金额
    /// </summary>
    private GameObject AwardObj;
    /// <summary>
    /// 金额
    /// </summary>
    private UILabel AwardCount;
    /// <summary>
    /// 可领取状态
    /// </summary>
    private UITexture BagState;
    /// <summary>
    /// 1层背景
    /// </summary>
    private UITexture Back1;
    /// <summary>
    /// 2层背景
    /// </summary>
    private UITexture Back2;
    /// <summary>
    /// 3层背景
    /// </summary>
    private UISprite Back3;
    /// <summary>
    /// 是否是大红包
    /// </summary>
    private UITexture IsBig;
    #endregion

    /// <summary>
    /// 数据信息
    /// </summary>
    public usercmd.RetRedEnvelopeList.RedEnvNode Info { get; private set; }

    MyUIButtonListener mListener;
    UIReference r;
    /// <summary>
    /// Kept so that state 2 can restore the prefab colors after state 0 or 1 has recolored a reused
    /// row.
    /// </summary>
    private Color back1Default;
    private Color back2Default;

    public void Awake()
    {
        r = GetComponent<UIReference>();
        if (r != null)
        {

            Content = r.ObjectList[0].GetComponent<UILabel>();
            StateObj = r.ObjectList[1];
            StateLabel = r.ObjectList[2].GetComponent<UILabel>();
            AwardObj = r.ObjectList[3];
            AwardCount = r.ObjectList[4].GetComponent<UILabel>();
            IsBig = r.ObjectList[5].GetComponent<UITexture>();

            BagState = r.ObjectList[6].GetComponent<UITexture>();
            Back1 = r.ObjectList[7].GetComponent<UITexture>();
            Back2 = r.ObjectList[8].GetComponent<UITexture>();
            Back3 = r.ObjectList[9].GetComponent<UISprite>();
            back1Default = Back1.color;
            back2Default = Back2.color;

            // AddMissingComponent reuses an existing listener, so SetInfo only swaps its onClick.
            mListener = NGUITools.AddMissingComponent<MyUIButtonListener>(gameObject);
        }    
    }

    /// <summary>
    /// 设置红包数据
    /// </summary>
    public void SetInfo(usercmd.RetRedEnvelopeList.RedEnvNode Info,MyUIButtonListener.VoidDelegate Click)
    {
        // Without a UIReference nothing was cached and the call does nothing. A null node returns
        // before the handler or Info changes, so the row keeps its previous data.
        if (r != null)
        {
            if (Info == null)
            {
                return;
            }

            mListener.onClick = Click;

          
            // RedBagMainPopUIPanel.ClickItemButton reads this Info back to open the envelope.
            this.Info = Info;

            Content.text = LanguageManager.GetLanguage(4224,Info.Account);

            // States other than 0, 1 and 2 leave the text and colors from the previous call.
            switch (Info.State)
            {
                case 0:
                    StateObj.SetActive(true);
                    AwardObj.SetActive(false);
                    StateLabel.text = LanguageManager.GetLanguage(4207);
                    Content.color = new Color32(248, 255, 224, 255);
                    BagState.color = new Color32(194, 27, 41, 255); ;
                    Back1.color = new Color32(255, 186, 0, 255);
                    Back2.color = new Color32(255, 115, 38, 255);
                    Back3.color = new Color32(139, 13, 23, 255);
                    IsBig.enabled = false;
                    break;
                case 1:
                    StateObj.SetActive(true);
                    AwardObj.SetActive(false);
                    // In state 1, a positive Type picks text 4243 and 0 picks 4244; IsBig shows
                    // for any nonzero Type.
                    StateLabel.text = LanguageManager.GetLanguage((Info.Type > 0 ? 4243 : 4244));
                    Content.color = new Color32(248, 255, 224, 255);
                    BagState.color = new Color32(246, 55, 71, 255); ;
                    Back1.color = new Color32(255, 178, 46, 255);
                    Back2.color = new Color32(255, 195, 93, 255);
                    Back3.color = Color.white;
                    IsBig.enabled = Info.Type != 0;
                    break;
                case 2:
                    // Only state 2 hides the state text and shows the amount, for example EMoney
                    // 50 shows x50. The content text turns grey and the backgrounds return to
                    // their defaults.
                    StateObj.SetActive(false);
                    AwardObj.SetActive(true);
                    Content.color = new Color32(133, 126, 114, 255);
                    BagState.color = new Color32(248, 246, 221, 255); ;
                    Back1.color = back1Default;
                    Back2.color = back2Default;
                    Back3.color = Color.white;
                    AwardCount.text = "x" + Info.EMoney;
                    IsBig.enabled = false;
                    break;
            }
        }
    }
}
