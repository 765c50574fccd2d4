/*
 * Shows a ladder floor change after a match as a column of seven floor rows that shift one floor
 * per step, with reward icons flying off on a climb. GameResultFloorItem fills one row with its
 * floor text and its reward icons from LadderConfig. GameResultFloorPop holds the seven rows,
 * picks the up or down styling, and drives each step through Loom delays and its Animator. Delayed
 * steps check countAddGO, which compares equal to null once Close has destroyed the panel, so they
 * do nothing after it is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameResultFloorItem : MonoBehaviour
{
    public GameObject xing;
    public GameObject bbt;
    public GameObject caidou;
    public UILabel floor;
    public GameObject mogu;
    /// <summary>
    /// Holds the icons switched on by the last Set; CheckReward animates these away.
    /// </summary>
    public List<GameObject> HavdReward = new List<GameObject>();
    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            xing = r.ObjectList[2];
            bbt = r.ObjectList[1];
            caidou = r.ObjectList[0];
            floor = r.ObjectList[3].GetComponent<UILabel>();
            mogu = r.ObjectList[4];
            xing.SetActive(false);
            bbt.SetActive(false);
            caidou.SetActive(false);
            mogu.SetActive(false);
        }
    }

    /// <summary>
    /// All four icons are hidden first, so a reused row keeps nothing from its previous floor. A
    /// positive Stars adds the star icon. ObjID is a single value that can match at most one of
    /// 1001, 1002 and 1010, so HavdReward holds at most two icons.
    /// </summary>
    public void Set(int count)
    {
        floor.text = LanguageManager.GetLanguage(4456, count);
        var cfg = Config.ConfigObj.LadderConfig.GetReward(count);
        HavdReward.Clear();
        xing.SetActive(false);
        bbt.SetActive(false);
        caidou.SetActive(false);
        mogu.SetActive(false);
        if (cfg.Stars > 0)
        {
            xing.SetActive(true);
            HavdReward.Add(xing);
        }
        if (cfg.ObjID == 1001)
        {
            caidou.SetActive(true);
            HavdReward.Add(caidou);
        }
        if (cfg.ObjID == 1002)
        {
            bbt.SetActive(true);
            HavdReward.Add(bbt);
        }
        if (cfg.ObjID == 1010)
        {
            mogu.SetActive(true);
            HavdReward.Add(mogu);
        }
    }
}
public class GameResultFloorPop : BasePanel
{
    static GameResultFloorPop instance;
    List<GameResultFloorItem> ItemList = new List<GameResultFloorItem>();
    int oldfloor;
    int newfloor;

    UILabel Title;


    UIReference r;
    Animator SelfAnimator;
    /// <summary>
    /// Built from its prefab only while instance is null; each Close destroys it, so the next Show
    /// rebuilds it.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            var panel = ResManager.GetGameObj("GameResultFloorPop");
            panel.transform.parent = UICenter.instance.Root;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            instance = panel.AddComponent<GameResultFloorPop>();
            LanguageManager.FilterUILable(panel.transform);
        }
    }
    public static void Show(uint oldfloor, uint newfloor)

    {

        Init();
        instance.oldfloor = (int)oldfloor;
        instance.newfloor = (int)newfloor;
        instance.Open();

    }
    bool isup;
    int times;

    string noramlstr = "New State";
    string floorplaystr;
    string countplaystr;
    GameObject countAddGO;
    GameObject countMinusGO;

    public override void Awake()
    {
        base.Awake();

        r = GetComponent<UIReference>();

        if (r != null)
        {


            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            r.ObjectList[17].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                Close();
                PlayerManager.instance.GameOverSkipAll();
            };
            Title = r.ObjectList[1].GetComponent<UILabel>();
            UICenter.ResetShader(gameObject);
            // Slots 10 to 16 become the seven rows. Slots 4 to 9 are the markers for offsets +1,
            // +2, +3, -1, -2 and -3, hidden until Open picks one.
            for (int i = 10; i < 17; i++)
            {
                ItemList.Add(r.ObjectList[i].AddComponent<GameResultFloorItem>());
            }
            for (int i = 4; i < 10; i++)
            {
                r.ObjectList[i].SetActive(false);
            }
            countAddGO = r.ObjectList[2];
            countMinusGO = r.ObjectList[3];
            boomGo = r.ObjectList[18];
        }
        SelfAnimator = GetComponent<Animator>();
    }

    public override void Open()
    {
        base.Open();
        curTempPanel = this;
        // Equal floors take the down branch, with times of 0.
        if (newfloor > oldfloor)
        {
            isup = true;
            floorplaystr = "GameResultFloorPop_+1";
            countplaystr = "TianTiShuZi_+1";
            times = newfloor - oldfloor;
            Title.text = LanguageManager.GetLanguage(4462);
        }
        else
        {
            isup = false;
            floorplaystr = "GameResultFloorPop_-1";
            countplaystr = "TianTiShuZi_-1";
            times = oldfloor - newfloor;
            Title.text = LanguageManager.GetLanguage(4463);
        }

        // Only a change of one to three floors either way lights a marker; no change or a larger
        // jump lights none.
        switch (newfloor - oldfloor)
        {
            case 3:
                r.ObjectList[6].SetActive(true);
                break;
            case 2:
                r.ObjectList[5].SetActive(true);
                break;
            case 1:
                r.ObjectList[4].SetActive(true);
                break;
            case -1:
                r.ObjectList[7].SetActive(true);
                break;
            case -2:
                r.ObjectList[8].SetActive(true);
                break;
            case -3:
                r.ObjectList[9].SetActive(true);
                break;
        }
        // Row i shows oldfloor + 3 - i, so from floor 10 the rows read 13 down to 7 and row 3 is
        // the current floor.
        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].Set(oldfloor + 3 - i);
        }
        Loom.QueueOnMainThread(() =>
        {
            if (countAddGO == null) return;
            // The Animator's offset parameter receives the signed floor change.
            SelfAnimator.SetInteger("offset", newfloor - oldfloor);
            time = 0;
            // For a move of two or three floors, extra steps reward row 2 and shift the rows by
            // one floor; a three-floor climb shifts 0.97 and 1.94 seconds after the first step.
            if (times > 1)
            {
                Loom.QueueOnMainThread(() =>
                {
                    if (countAddGO == null) return;
                    CheckReward();
                    oldfloor = isup ? oldfloor + 1 : oldfloor - 1;
                    for (int i = 0; i < ItemList.Count; i++)
                    {
                        ItemList[i].Set(oldfloor + 3 - i);
                    }
                    if (times > 2)
                    {
                        Loom.QueueOnMainThread(() =>
                        {
                            if (countAddGO == null) return;
                            CheckReward();
                            oldfloor = isup ? oldfloor + 1 : oldfloor - 1;
                            for (int i = 0; i < ItemList.Count; i++)
                            {
                                ItemList[i].Set(oldfloor + 3 - i);
                            }
                        }, 0.97f);
                    }
                }, 0.97f);
            }
            // The last step fires after times * 0.833 seconds, about 2.5 for three floors. It
            // rewards the row reached, shows the plus or minus count object and plays the count
            // animation.
            Loom.QueueOnMainThread(() =>
            {
                if (countAddGO == null) return;
                CheckReward();
                countAddGO.SetActive(isup);
                countMinusGO.SetActive(!isup);
                SelfAnimator.Play(countplaystr);
            }, times * 0.833f);
        }, 0.3f);
    }


    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    public void CloseButton(GameObject go)
    {
        Close();
        PlayerManager.instance.GameOverPop();
    }
    GameObject boomGo;
    float time;
    /// <summary>
    /// Only climbs give rewards. Row 2 holds the floor one above the current one, and its icons
    /// leave 0.1 seconds apart.
    /// </summary>
    void CheckReward()
    {
        if (!isup) return;
        if (gameObject.activeInHierarchy == false) return;
        int haved = 0;
        foreach (var item in ItemList[2].HavdReward)
        {
            StartCoroutine(MoveAndBoom(item, (haved++) * 0.1f));
        }
    }
    /// <summary>
    /// Hides the source icon and flies a copy from its spot to a random x from -400 to 399, at y
    /// 200, over 0.5 seconds. The copy is then swapped for a copy of boomGo, which is removed after
    /// 1.5 seconds.
    /// </summary>
    IEnumerator MoveAndBoom(GameObject src, float wait)
    {
        yield return new WaitForSeconds(wait);
        src.SetActive(false);
        var go = Instantiate(src) as GameObject;
        go.transform.parent = transform;
        go.transform.position = src.transform.position;
        go.transform.localScale = src.transform.localScale;
        go.SetActive(true);
        Vector3 pos = new Vector3(Random.Range(-400, 400), 200, 0);
        var oldpos = go.transform.localPosition;
        var time = 0.5f;
        while (time > 0)
        {
            go.transform.localPosition = Vector3.Lerp(oldpos, pos, 1 - time / 0.5f);
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }
        Destroy(go);
        go = Instantiate(boomGo) as GameObject;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = pos;
        go.SetActive(true);
        Destroy(go, 1.5f);
    }
}
