/*
 * Shows one shop item tile. SetInfo takes a ShopConfig and fills the quality label; for EquipType
 * 2 it also renders the player's name, a ball texture and an effect prefab. It then calls
 * RefreshState, which asks ShopUIPanel which of the have/use markers to show. SetStar, SetBGSelect
 * and ShowHideShengYi are called separately to draw stars, the selection background and a
 * temporary effect that replaces the ball view. Objects are read by index from UIReference in
 * Awake, so the prefab's order must match.
 */
using UnityEngine;
using System.Collections.Generic;
using Config.ConfigObj;

public class ShopColorTipItem : BaseUIItem
{
    UILabel ballNameLable;
    UITexture ballTexture;
    GameObject curEffectGo;
    GameObject curShengYiGo;
    GameObject newBlack;
    GameObject lBlack;
    Transform effectTF;
    GameObject xingjiGO;
    UILabel xingjiLabel;
    public GameObject EffectTrans;
    GameObject State_have;
    GameObject State_use;
    GameObject jiantouSp;
    GameObject Quad_bg;
    GameObject Quad_select;
    Transform StarTrans;

    public ShopConfig config { get; private set; }

    /// <summary>
    /// Star count last passed to SetStar.
    /// </summary>
    public int CurrStar;
    /// <summary>
    /// State code from ShopUIPanel.CheckState: 2 shows State_use, 1 shows State_have, and any other
    /// value hides both.
    /// </summary>
    public int CurrState;

    List<UISprite> starList = new List<UISprite>();

    public override void Awake()
    {
        base.Awake();
        
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            ballNameLable = r.ObjectList[0].GetComponent<UILabel>();
            ballTexture = r.ObjectList[1].GetComponent<UITexture>();
            newBlack = r.ObjectList[2];
            lBlack = r.ObjectList[3];
            effectTF = r.ObjectList[4].transform;
            xingjiGO = r.ObjectList[5];
            xingjiGO.AddComponent<MyUIButtonListener>().onClick = (obj) => {
                HowTipsItem.Show(LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_4986), LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_4987));
            };
            xingjiLabel = r.ObjectList[6].GetComponent<UILabel>();
            State_have = r.ObjectList[7];
            State_use = r.ObjectList[8];
            jiantouSp = r.ObjectList[9];
            StarTrans = r.ObjectList[10].transform;
            EffectTrans = r.ObjectList[11];

            Quad_bg = r.ObjectList[12];
            Quad_select = r.ObjectList[13];
        }
    }

    public void SetInfo(ShopConfig shopConfig)
    {
        config = shopConfig;

        xingjiGO.SetActive(shopConfig.Quality > 0);
        ShopConfig.SetQulityInfo(null, xingjiLabel, shopConfig.Quality);

        if (shopConfig.EquipType == 2)   // 球皮
        {
            ballNameLable.enabled = true;
            ballNameLable.text = LocalDataManager.PlayerName;
            int ballid = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
            // The material name is M followed by the id from CheckIconWithName, or M0 when that id
            // is 0 or below; only its texture is used.
            ballTexture.mainTexture = ResManager.GetResouse<Material>("M" + (ballid > 0 ? ballid.ToString() : "0")).mainTexture; 
            ballTexture.width = ballTexture.height = 150;

            // The previous effect is destroyed before the new one loads, so repeated SetInfo calls
            // do not stack effects.
            if (curEffectGo != null)
            {
                GameObject.Destroy(curEffectGo);
            }
            //添加特效
            curEffectGo = ResManager.GetGameObj(shopConfig.IconP);
            if (curEffectGo != null)
            {
                curEffectGo.transform.parent = effectTF;
                curEffectGo.transform.localScale = Vector3.one;
                curEffectGo.transform.localPosition = new Vector3(0f, 0f, -0.5f);
                // Moving the effect to the UI layer lets it render together with the tile.
                UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));

                // 添加不受后处理影响的shader
                UICenter.ResetShader(curEffectGo);
            }

            newBlack.SetActive(true);
            lBlack.SetActive(false);
        }
        RefreshState();
    }

    public void RefreshState()
    {
        // Nothing changes until both ShopUIPanel and a config from SetInfo exist.
        if (ShopUIPanel.instance != null && config != null)
        {
            CurrState = ShopUIPanel.instance.CheckState(config.Id);

            if (CurrState == 2)
            {
                State_have.SetActive(false);
                State_use.SetActive(true);
            }
            else if (CurrState == 1)
            {
                State_have.SetActive(true);
                State_use.SetActive(false);
            }
            else
            {
                State_have.SetActive(false);
                State_use.SetActive(false);
            }
        }
    }

    public void SetStar(int _currStar ,int _maxStar)
    {
        CurrStar = _currStar;

        CommonUtil.ShowHideChild(StarTrans, _maxStar);
        // The star row is rotated about z by (_maxStar - 1) / 2 * 18.5 degrees: 5 stars give 2 *
        // 18.5 = 37 degrees, and 4 stars give 1.5 * 18.5 = 27.75.
        StarTrans.localEulerAngles = Vector3.forward * (_maxStar -1) / 2 * 18.5f;

        Transform temptTansform;

        // Every child is visited, hidden ones included. Children below CurrStar get xing_2 and the
        // rest get xing_1, so 2 of 5 lights the first two.
        for (int i = 0; i < StarTrans.childCount; i++)
        {
            temptTansform = StarTrans.GetChild(i);

            if (i < CurrStar)
            {
                (temptTansform.gameObject.GetComponent<UISprite>()).spriteName = "xing_2";
            }
            else
            {
                (temptTansform.gameObject.GetComponent<UISprite>()).spriteName = "xing_1";
            }
        }

        // The arrow hides once the current star count reaches the maximum; it is not shown again
        // here.
        if (_currStar == _maxStar && jiantouSp != null)
            jiantouSp.SetActive(false);
        
    } 

    public void SetBGSelect(bool isSelect)
    {
        // Exactly one of the two backgrounds is active.
        if (isSelect)
        {
            Quad_bg.SetActive(false);
            Quad_select.SetActive(true);
        }
        else
        {
            Quad_bg.SetActive(true);
            Quad_select.SetActive(false);
        }
    }

    /// <summary>
    /// 显示隐藏圣衣特效
    /// </summary>
    /// <param name="isshow"></param>
    public void ShowHideShengYi(bool isshow)
    {
        Transform tf = ShopColorTipPanel.Instance.QieHuanShengYiEffect.transform;

        if (isshow)
        {
            uint id = 0u;

            // Picks the Id of the first shell with State 2. If none has that state, id ends as the
            // last shell's Id, and with no shells it stays 0.
            foreach (var item in ShopUIPanel.instance.MyShellDic.Values)
            {
                id = item.Id;
                if (item.State == 2)
                {
                    break;
                }
            }
            curShengYiGo = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip((int)id).Icon);
            curShengYiGo.transform.parent = effectTF;
            curShengYiGo.transform.localPosition = new Vector3(0f, 0f, -0.2f);
            curShengYiGo.transform.localScale = new Vector3(2.4f,2.4f,0.1f);

            UICenter.ResetShader(curShengYiGo);
            UICenter.ChangeLayer(curShengYiGo, LayerMask.NameToLayer("UI"));

            // The ball label and texture are hidden while the shell effect is shown in their
            // place.
            ballNameLable.enabled = ballTexture.enabled = false;

            if (EffectTrans != null)
            {
                // The shared switch effect is moved under this tile and toggled off and then on,
                // so it restarts.
                tf.parent = EffectTrans.transform;
                tf.localPosition = Vector3.zero;
                tf.gameObject.SetActive(false);
                tf.gameObject.SetActive(true);
            }
        }
        else
        {
            if (curShengYiGo != null)
            {
                Destroy(curShengYiGo);
                curShengYiGo = null;
            }

            if (EffectTrans != null)
            {
                // On hide, the shared effect goes back under the panel and stays inactive, and the
                // ball label and texture are shown again.
                tf.parent = ShopColorTipPanel.Instance.transform;
                tf.localPosition = Vector3.zero;
                tf.gameObject.SetActive(false);
            }

            ballNameLable.enabled = ballTexture.enabled = true;
        }
    }
}
