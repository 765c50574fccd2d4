/*
 * Shows a reward popup for one item ID, with its localized name, a ball texture chosen from the
 * player's name, and the item's effect object. Show builds one instance under Root2 only when none
 * exists, sets the ID and opens it. Close ignores clicks in the first 0.7 s after opening and
 * otherwise destroys the object, so the next Show rebuilds it.
 */
using UnityEngine;
using Config;
using Config.ConfigObj;

public class RewardGuangHuanPop : BaseUIPopPanel {

    private static RewardGuangHuanPop instance;
    private int ID;
    Transform Root;
    UILabel Name;
    UITexture ballTexture;

    GameObject curEffectGo;
    private float opentime;

    private static void Init()
    {
        if(instance == null)
        {
            GameObject temp = ResManager.GetGameObj("RewardGuangHuanPop");
            temp.transform.parent = UICenter.instance.Root2;
            temp.transform.localPosition = Vector3.forward * -100;
            temp.transform.localScale = Vector3.one;
            instance = temp.AddComponent<RewardGuangHuanPop>();
            LanguageManager.FilterUILable(temp.transform);
        }
    }

    public static void Show(int id)
    {
        Init();
        instance.ID = id;
        instance.Open();
    }
	public override void Awake() {
        base.Awake();

        var re = GetComponent<UIReference>();
        if (re != null) {

            re.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = go => {
                Close();
            };

            Root = re.ObjectList[2].transform;
            Name = re.ObjectList[3].GetComponent<UILabel>();
            ballTexture = re.ObjectList[4].GetComponent<UITexture>();

        }
	}

    public override void Open()
    {
        base.Open();
        SoundManager.instance.PlayEvent("UIS_LevelUpOpen");
        opentime = Time.time;
        curPopTempPanel = this;
        Config.ConfigObj.ShopConfig sc = Config.ConfigObj.ShopConfig.getEquip(ID);
        Name.text = LanguageManager.GetLanguage(sc.Name);
        var h = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
        // A positive h selects the material named "M" followed by h, and anything else falls back
        // to "M0"; for example, h = 3 loads "M3".
        ballTexture.mainTexture = ResManager.GetResouse<Material>("M" + (h > 0 ? h.ToString() : "0")).mainTexture;
        ballTexture.width = ballTexture.height = 220;

        curEffectGo = ResManager.GetGameObj(sc.IconP);
        // The effect prefab is optional; when present it is scaled to 352, moved onto the UI
        // layer, and UICenter helpers adjust its shaders and render queue.
        if (curEffectGo != null)
        {
            curEffectGo.transform.parent = Root;
            curEffectGo.transform.localScale = Vector3.one * 352;
            curEffectGo.transform.localPosition = new Vector3(0, 0, -0.5f);
            UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
            UICenter.ResetShader(curEffectGo);
            UICenter.AddRenderQueue(curEffectGo);
        }

    }

    public override void Close()
    {
        // Example: opened at Time.time 10.0, a click at 10.5 is ignored and a click at 10.8 closes
        // the popup.
        if(Time.time - opentime > 0.7f)
        {
            base.Close();
            Destroy(gameObject);
        }
        
    }

}
