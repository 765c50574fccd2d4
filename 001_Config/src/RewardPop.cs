/*
 * Reward pop-up that shows one item id and amount at a time, with icon, name, tips text and staged
 * effects. Show(list) stores the given list itself as a queue and shows its head. Each Close drops
 * the head and reshows the same panel for the next entry, and destroys the panel once the queue is
 * empty. The single-item Show overloads set the static CurID and Count without touching the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardPop : BaseUIPopPanel
{
    static RewardPop instance;
    public static int CurID;
    public static int Count;
    private Transform mSelfTrans;
    private UIPlayTween mPlayTween;
    private UITexture Icon;
    private UILabel mTitleLable;
    private UILabel NameLable;
    private UILabel EffectLable;
    private GameObject mBuyBtnObj;
    private GameObject mFxLeafObj;
    private GameObject mFxLightObj;
    /// <summary>
    /// The entry at the head of the queue is the one on screen. The stored object is the caller's
    /// own list, so Close's removals empty that list.
    /// </summary>
    static List<KeyValuePair<uint, uint>> RewardList = new List<KeyValuePair<uint, uint>>();

    public static void Show(uint id, uint count)
    {
        Show((int)id, (int)count);
    }

    public static void Show(int id, int count)
    {
        CurID = id;
        Count = count;
        Init();
        instance.Open();
    }

    public static void Show(List<KeyValuePair<uint, uint>> list)
    {
        // An empty list shows nothing and leaves the previous queue in place.
        if (list.Count == 0)
        {
            return;
        }

        RewardList = list;

        Show((int)RewardList[0].Key, (int)RewardList[0].Value);
    }

    private static void Init()
    {
        if (instance == null)
        {
            GameObject obj = ResManager.GetGameObj("RewardPop");
            obj.transform.parent = UICenter.instance.Root;
            obj.transform.localPosition = Vector3.forward * -100;
            obj.transform.localScale = Vector3.one;

            instance = obj.AddComponent<RewardPop>();

            LanguageManager.FilterUILable(obj.transform);
        }
    }

    public override void Awake()
    {
        base.Awake();

        mSelfTrans = transform;
        UIReference refer = GetComponent<UIReference>();

        // Awake requires the UIReference. Its positions are 0 for the tween player (also the
        // effects' parent), 1 the icon, 2 the title, 3 the name, 4 the confirm button and 5 the
        // effect text.
        mPlayTween = refer.ObjectList[0].GetComponent<UIPlayTween>();
        Icon = refer.ObjectList[1].GetComponent<UITexture>();
        mTitleLable = refer.ObjectList[2].GetComponent<UILabel>();
        NameLable = refer.ObjectList[3].GetComponent<UILabel>();
        mBuyBtnObj = refer.ObjectList[4];
        EffectLable = refer.ObjectList[5].GetComponent<UILabel>();

        mBuyBtnObj.AddComponent<MyUIButtonListener>().onClick = Return;

        mFxLeafObj = LoadFxPrefabs("OpenBoxYeZi");
        mFxLightObj = LoadFxPrefabs("OpenBoxEffect");
    }

    public override void Open()
    {
        base.Open();
        UICenter.ResetTween(gameObject.GetComponentsInChildren<UITweener>());
        SoundManager.instance.PlayEvent("UI_Click_CheckIn");
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getIcon(CurID));
        // The name line is the localized name, an "x" and the amount, so a Count of 5 gives the
        // name plus "x5".
        NameLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(CurID).Name) + "x" + Count;
        EffectLable.text = LanguageManager.GetLanguage(Config.ConfigObj.ShopConfig.getEquip(CurID).Tips);
        ShowFx();
    }

    void OnDestroy()
    {

    }

    public override void Close()
    {
        base.Close();

        // With a three-entry queue, each close shows the next entry. The third close empties the
        // queue here and destroys the panel.
        if (RewardList.Count > 0)
        {
            RewardList.RemoveAt(0);
        }

        if(RewardList.Count > 0)
        {
            Show(RewardList);
        }
        else
        {
            Destroy(gameObject);
        } 
    }

    public void Return(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Timeline from Open: tween group 11 plays at once, the leaf effect appears after 0.3 s, and
    /// tween group 12 and the light effect start after 1 s. resetOnPlay restarts each group from
    /// its beginning.
    /// </summary>
    private void ShowFx()
    {
        mPlayTween.tweenGroup = 11;
        mPlayTween.resetOnPlay = true;
        mPlayTween.Play(true);
        StartCoroutine(ShowLight());
        StartCoroutine(ShowLeaf());
    }

    IEnumerator ShowLight()
    {
        yield return new WaitForSeconds(1f);
        mPlayTween.tweenGroup = 12;
        mPlayTween.resetOnPlay = true;
        mPlayTween.Play(true);

        if (mFxLightObj != null)
        {
            mFxLightObj.SetActive(true);
            UICenter.ResetShader(mFxLightObj);
        }
    }

    IEnumerator ShowLeaf()
    {
        yield return new WaitForSeconds(0.3f);

        if (mFxLeafObj != null)
        {
            mFxLeafObj.SetActive(true);
            UICenter.ResetShader(mFxLeafObj);
        }
    }

    private GameObject LoadFxPrefabs(string name)
    {
        GameObject fxObj = null;

        fxObj = ResManager.GetGameObj(name);

        if (fxObj != null)
        {
            fxObj.transform.parent = mPlayTween.transform;
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
            fxObj.transform.eulerAngles = Vector3.zero;
            // Effects start hidden under the tween player's object, and only the ShowFx coroutines
            // switch them on.
            fxObj.SetActive(false);
        }

        return fxObj;
    }
}
