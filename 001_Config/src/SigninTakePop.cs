/*
 * Popup for claiming one sign-in day's reward. Show creates or reuses a single static instance,
 * copies in the day, month, rewards, claimability, refusal message and callback, then Open fills
 * the title and up to two reward slots. The take button requests that month and day's reward; only
 * a non-null response shows a success message, runs the callback and closes. Close destroys the
 * GameObject, so the next Show builds it again from the resource.
 */
using UnityEngine;
using System.Collections.Generic;
using Config.ConfigObj;
using usercmd;

public class SigninTakePop : BaseUIPopPanel
{
    /// <summary>
    /// After Close destroys the object, Unity's == null reports this reference as null, so Init
    /// builds a fresh popup.
    /// </summary>
    static SigninTakePop instance;

    List<IDValue> List;
    int Day;
    int Month;
    bool CanTake;
    System.Action OnTake;
    string Pop;

    public static void Init()
    {
        if (instance == null)
        {
            GameObject obj = ResManager.GetGameObj("SigninTakePop");
            obj.transform.parent = UICenter.instance.Root;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            LanguageManager.FilterUILable(obj.transform);
            instance = obj.AddComponent<SigninTakePop>();
        }
    }

    public static void Show(int days,int month, List<IDValue> list, bool cantake,string pop, System.Action ontake)
    {
        // The fields are assigned after Init but before Open, because Open reads them.
        Init();
        instance.List = list;
        instance.Day = days;
        instance.Month = month;
        instance.OnTake = ontake;
        instance.CanTake = cantake;
        instance.Pop = pop;
        instance.Open();
    }

    UIGrid Grid;
    UILabel Title;
    UISprite TakeBtnSprite;

    
    GameObject Reward1;
    GameObject Reward2;
    UILabel RewardCount1;
    UILabel RewardCount2;

    UITexture RewardIcon1;
    UITexture RewardIcon2;

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {

            // Indexes 0 and 1 both just close the popup. Index 2 is the take button, whose sprite
            // also shows whether claiming is allowed.
            r.ObjectList[0].AddMissingComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };
            r.ObjectList[1].AddMissingComponent<MyUIButtonListener>().onClick = (go) =>
            { Close(); };
            r.ObjectList[2].AddMissingComponent<MyUIButtonListener>().onClick = TakeBtn;

            TakeBtnSprite = r.ObjectList[2].GetComponent<UISprite>();
            Grid = r.ObjectList[3].GetComponent<UIGrid>();
            Title = r.ObjectList[4].GetComponent<UILabel>();
            Reward1 = r.ObjectList[5];
            Reward2 = r.ObjectList[8];
            RewardCount1 = r.ObjectList[6].GetComponent<UILabel>();
            RewardCount2 = r.ObjectList[9].GetComponent<UILabel>();
            RewardIcon1 = r.ObjectList[7].GetComponent<UITexture>();
            RewardIcon2 = r.ObjectList[10].GetComponent<UITexture>();
        }
    }

    public override void Open()
    {
        base.Open();
         curPopTempPanel=this;
         TakeBtnSprite.spriteName = CanTake ? "bg_yuanlv" : "bg_yuanlvg";
         Title.text = LanguageManager.GetLanguage(4853,Month, Day);
         // Only the first two entries are shown, and an empty list hides both slots. The list must
         // not be null.
         Reward1.SetActive(List.Count > 0);
         if (List.Count > 0)
         {
             RewardIcon1.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(List[0].ID));
             RewardCount1.text = LanguageManager.GetLanguage(4499,List[0].Value, LanguageManager.GetLanguage(ShopConfig.getEquip(List[0].ID).Name));
         }
         Reward2.SetActive(List.Count > 1);
         if (List.Count > 1)
         {
             RewardIcon2.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(List[1].ID));
             RewardCount2.text = LanguageManager.GetLanguage(4499, List[1].Value, LanguageManager.GetLanguage(ShopConfig.getEquip(List[1].ID).Name));
         }
         Grid.Reposition();
    }

    public void TakeBtn(GameObject go)
    {
        // An unclaimable day shows the caller's message instead of sending a request.
        if (!CanTake)
        {
            PopMessageUIItem.Show(Pop, PopMessageUIItem.PopType.Success, false);
            return;
        }

        NetworkUpdater.instance.RecvSReward((sreward, msg) =>
        {
            // A null response leaves the popup open with no message.
            if (sreward !=null)
            {

                PopMessageUIItem.Show(4163);
                if (OnTake !=null)
                {
                    OnTake();
                }
                Close();
            }
        }, Month, Day);
    }

    public override void Close()
    {
        base.Close();
        Destroy(base.gameObject);
    }
}
