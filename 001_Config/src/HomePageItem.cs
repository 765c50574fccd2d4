/*
 * Holds the list-row helpers used by the home-page screens. CloneItemBase keeps a template
 * GameObject and makes positioned copies of it. Each subclass takes its template by name from a
 * page's OPLogicBase in its constructor and then binds its own labels in Init. A page usually
 * creates one item per row, calls OnClone on each item except the first, and then calls Init, so
 * that lookups run under the copy. MatchHomePageItem also keeps its record for a click handler
 * that opens a room-detail panel, and the lover and fan items switch between an online and an
 * offline sprite.
 */
using UnityEngine;

public class HomePageItem
{

    public HomePageItem() 
    {
    }

}


/// <summary>
/// m_objBase is the template and m_obj is this item's own instance. The two are the same object
/// until OnClone replaces m_obj.
/// </summary>
public class CloneItemBase
{
    public GameObject m_obj;
    public GameObject m_objBase;
    public OPLogicBase m_opLogic;

    public virtual void Init()
    {
    }

    /// <summary>
    /// Copies the template under the same parent and offsets it by (x, y) multiplied by index. For
    /// example, (0, -71.875, 2) moves the copy 143.75 below the template. It returns null, and
    /// m_obj stays unchanged, when there is no template.
    /// </summary>
    public GameObject OnClone(float x,float y,int index)
    {
        if (m_objBase != null)
        {
            m_obj = GameObject.Instantiate(m_objBase) as GameObject;
            m_obj.name = m_objBase.name + index;
            // Local position and scale are copied again after parenting, because assigning
            // transform.parent keeps the world pose, which would change these local values.
            m_obj.transform.parent = m_objBase.transform.parent;
            Vector3 vec = new Vector3(x * index,y * index, 0);

            m_obj.transform.localPosition = m_objBase.transform.localPosition;
            m_obj.transform.localScale = m_objBase.transform.localScale;
            m_obj.transform.localPosition = m_obj.transform.localPosition + vec;
            return m_obj;
        }
        return null;
    }



    /// <summary>
    /// Same copy-and-place as the first overload, but here the offset is (x*valueX, y*valueY);
    /// index only sets the name suffix.
    /// </summary>
    public GameObject OnClone(float x, float y,float valueX,float valueY, int index)
    {
        if (m_objBase != null)
        {
            m_obj = GameObject.Instantiate(m_objBase) as GameObject;
            m_obj.name = m_objBase.name + index;
            m_obj.transform.parent = m_objBase.transform.parent;
            m_obj.transform.localPosition = m_objBase.transform.localPosition;
            m_obj.transform.localScale = m_objBase.transform.localScale;
            Vector3 vec = new Vector3(x * valueX, y * valueY, 0);
            m_obj.transform.localPosition = m_obj.transform.localPosition + vec;
            return m_obj;
        }
        return null;
    }
}


//荣誉页面的克隆
public class HonoralHomePageItem : CloneItemBase
{
    public UILabel m_season;
    public UILabel m_rank;
    public UISprite m_icon;
    public UILabel m_rank2;

    /// <summary>
    /// The template is the "Prototype" child. m_opLogic is named after it, and Init later points it
    /// at m_obj.
    /// </summary>
    public HonoralHomePageItem(OPLogicBase oplogic)
    {
        m_obj = oplogic.GetGameObject("Prototype");
        m_opLogic = new OPLogicBase(m_obj.name);
        m_objBase = m_obj;
    }


    public override void Init()
    {
        base.Init();
        m_opLogic.SetPanelRoot(m_obj);
        m_season = m_opLogic.GetUILabel("Season");
        m_rank = m_opLogic.GetUILabel("Rank");
        m_icon = m_opLogic.GetUISprite("Icon");
        m_rank2 = m_opLogic.GetUILabel("Rank2");
    }
    private LevelBigItem m_level;
    /// <summary>
    /// With a medal, any existing level widget is hidden, and trans is not used (the caller passes
    /// null). Without a medal, a LevelBigItem is created once under trans at (0, -10, 0) and scale
    /// 0.4. It is reused on later calls and updated from Level and Scores.
    /// </summary>
    public void OnShowLevel(usercmd.RetHonorList.HonorUser info, Transform trans)
    {
        //奖杯
        if (info.Medal > 0)
        {
            if (m_level != null)
            {
                m_level.gameObject.SetActive(false);
            }
        }
        //段位
        else
        {
            if (m_level == null)
            {
                m_level = LevelBigItem.Create(trans);
                m_level.transform.localPosition = new Vector3(0, -10f, 0);
                m_level.transform.localScale = Vector3.one*(float)(0.4);
            }
            else
            {
                m_level.gameObject.SetActive(true);
            }
            m_level.InitInfo((int)info.Level,(int)info.Scores);
        }
    }
}

public class MatchHomePageItem : CloneItemBase
{
    /// <summary>
    /// Stored by SetData so that PlayerInfoClick can use the record shown in this row.
    /// </summary>
    private usercmd.RetMatchList.MatchData matchData;
    public UILabel m_playeName;
    public UITexture m_playerPic;
    public UILabel m_dateTime;
    public UILabel m_rank;
    public UILabel m_weight;
    public UILabel m_eatNum;
    public UILabel m_lifeTime;
    public UILabel m_colorBean;
    public GameObject m_douObj;
    public MatchHomePageItem(OPLogicBase oplogic)
    {
        m_obj = oplogic.GetGameObject("neirong");
        m_objBase = m_obj;
        m_opLogic = new OPLogicBase(m_obj.name);
    }

    public override void Init()
    {
        base.Init();
        m_opLogic.SetPanelRoot(m_obj);
        var temp = m_opLogic.GetGameObject("bgspr1");
        // AddMissingComponent keeps a single listener on the row background, so the click always
        // reaches PlayerInfoClick.
        NGUITools.AddMissingComponent<MyUIButtonListener>(temp).onClick = PlayerInfoClick;
        m_playeName = m_opLogic.GetUILabel("playername");
        m_playerPic = m_opLogic.GetUITexture("playerpic");
        m_dateTime = m_opLogic.GetUILabel("datetime");
        m_rank = m_opLogic.GetUILabel("rank");
        m_weight = m_opLogic.GetUILabel("weight");
        m_eatNum = m_opLogic.GetUILabel("eatnum");
        m_lifeTime = m_opLogic.GetUILabel("lifetime");
        m_colorBean = m_opLogic.GetUILabel("colorbean");
        m_douObj = m_opLogic.GetGameObject("UISprite_10");
    }

    public void SetData(usercmd.RetMatchList.MatchData data)
    {
        matchData = data;
    }
    /// <summary>
    /// Acts only on the local player's own page and only when a record has been set. The age in
    /// days is taken from FormatUnixTime for large times, or from Time divided by 86400 otherwise.
    /// For example, 345600 gives 4 days, which is over 3 and shows popup 4365. The popup also shows
    /// when OnlyStr is empty. Otherwise the room match list for OnlyStr is requested, and its Datas
    /// go to GamePlayerInfoPanel.
    /// </summary>
    private void PlayerInfoClick(GameObject obj)
    {
        if (matchData != null)
        {
            if (PersonalHomePage.m_playerID != LocalDataManager.ID)
                return;
            double daysgone = 0;
            if (matchData.Time > 1000000000)
            {
                daysgone = QQMath.FormatUnixTimeHaveGone(matchData.Time.ToString()).TotalDays;
            }
            else
            {
                daysgone = matchData.Time / (60 * 60 * 24);
            }

            if (daysgone > 3 || string.IsNullOrEmpty(matchData.OnlyStr))
            {
                PopMessageUIItem.Show(4365);
                return;
            }
            NetworkUpdater.instance.GetRetRoomMatchList((Info, Err) =>
            {
                GamePlayerInfoPanel.Show(Info.Datas);
            }, matchData.OnlyStr);
        }
    }
}

public class LoverHomePageItem : CloneItemBase
{
    public UILabel m_loveNum;                //亲密度
    public UITexture m_playerPic;            //头像
    public UILabel m_playerName;             //昵称
    /// <summary>
    /// Not set in this class: whoever fills the row must assign it before a click, because OnClick
    /// navigates to this id.
    /// </summary>
    public ulong m_playerID;                 //playerid
    public GameObject m_objOnline;           //在线离线
    public GameObject m_btnObj;
    public LoverHomePageItem(OPLogicBase oplogic)
    {
        m_obj = oplogic.GetGameObject("loverobj");
        m_objBase = m_obj;
        m_opLogic = new OPLogicBase(m_obj.name);
    }


    public override void Init()
    {
        base.Init();
        m_opLogic.SetPanelRoot(m_obj);
        m_loveNum = m_opLogic.GetUILabel("lovernum");
        m_playerName = m_opLogic.GetUILabel("lovername");
        m_playerPic = m_opLogic.GetGameObject("loverpic").GetComponent<UITexture>();
        m_objOnline = m_opLogic.GetGameObject("zhangt");

        InitButton();
    }

    public void InitButton()
    {
        MyUIButtonListener.Get(m_playerPic.gameObject).onClick = OnClick;
    }

    public void OnClick(GameObject go)
    {
        PersonalHomePage.Instance.GotoOtherHomePage(m_playerID);
    }

    /// <summary>
    /// OnLine and OffLine look up the two status sprites under "zhangt" and show exactly one of
    /// them.
    /// </summary>
    public void OnLine()
    {
        GameObject objZS = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject objLX = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        objZS.SetActive(true);
        objLX.SetActive(false);
    }
    
    public void OffLine()
    {
        GameObject objZS = m_objOnline.transform.FindChild("UISprite_14").gameObject;
        GameObject objLX = m_objOnline.transform.FindChild("UISprite_15").gameObject;
        objZS.SetActive(false);
        objLX.SetActive(true);
    }
}

public class FansHeadItem : CloneItemBase
{
    public UITexture m_fansPic;
    public GameObject m_objOnline;
    /// <summary>
    /// Assigned by the code that fills the row; OnClickLoverHost opens the home page for this id.
    /// </summary>
    public ulong m_playerID;

    public FansHeadItem(OPLogicBase oplogic) 
    {
        m_obj = oplogic.GetGameObject("fanshead");
        m_objBase = m_obj;
        m_opLogic = new OPLogicBase(m_obj.name);
    }

    public override void Init()
    {
        base.Init();
        m_opLogic.SetPanelRoot(m_obj);
        m_fansPic = m_opLogic.GetGameObject("fanspic").GetComponent<UITexture>();
        m_objOnline = m_opLogic.GetGameObject("zhangt");

        MyUIButtonListener.Get(m_fansPic.gameObject).onClick = OnClickLoverHost;
    }

    public void OnLine()
    {
        GameObject objZS = m_objOnline.transform.FindChild("zt_1").gameObject;
        GameObject objLX = m_objOnline.transform.FindChild("zt_2").gameObject;
        objZS.SetActive(true);
        objLX.SetActive(false);
    }

    public void OffLine()
    {
        GameObject objZS = m_objOnline.transform.FindChild("zt_1").gameObject;
        GameObject objLX = m_objOnline.transform.FindChild("zt_2").gameObject;
        objZS.SetActive(false);
        objLX.SetActive(true);
    }
    public void OnClickLoverHost(GameObject go) 
    {
        PersonalHomePage.Instance.GotoOtherHomePage(m_playerID);
    }
}
