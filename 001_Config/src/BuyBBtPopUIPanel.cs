/*
 * Shows a timed e-money offer with its counts and a countdown, and runs the purchase. Show builds
 * one instance under the UI root only when none exists. Update refreshes the minutes and seconds
 * once a second from UINetData's end time, and closes the panel when the time runs out. Buy sends
 * the request and, on a zero return code, closes this panel and opens BuyBBtOKPopUIPanel. Close
 * plays the tween backwards and destroys the object 0.3 s later, then asks BaseGameNameUIPanel to
 * re-check the offer.
 */
using UnityEngine;
using System;

public class BuyBBtPopUIPanel : BaseUIPopPanel
{

    private static BuyBBtPopUIPanel instance;
    UILabel BBtCount;
    UILabel MoguCount;
    UILabel MinitCount;
    UILabel SecondCount;
    /// <summary>
    /// Seconds until the next countdown refresh; starting at 0 makes the first Update draw the time
    /// at once.
    /// </summary>
    float time = 0;

    private static void Init()
    {
        if (instance == null)
        {
            GameObject temp = ResManager.GetGameObj("BuyBBtPopUIPanel");
            temp.transform.parent = UICenter.instance.Root;
            temp.transform.localPosition = new Vector3(0, 0, 0);
            temp.transform.localScale = Vector3.one;
            instance = temp.AddComponent<BuyBBtPopUIPanel>();
            LanguageManager.FilterUILable(temp.transform);
        }
    }

    public static void Show()
    {
        Init();
        instance.Open();
    }
    public override void Awake()
    {
        base.Awake();

        var re = GetComponent<UIReference>();
        if (re != null)
        {
            // ObjectList slots: 0 and 6 close, 1 and 2 are the minute and second labels, 3 and 4
            // the two counts, 5 the buy button.
            re.ObjectList[0].AddMissingComponent<MyUIButtonListener>().onClick = go =>
            {
                Close();
            };
            re.ObjectList[6].AddMissingComponent<MyUIButtonListener>().onClick = go =>
            {
                Close();
            };
            BBtCount = re.ObjectList[4].GetComponent<UILabel>();
            MoguCount = re.ObjectList[3].GetComponent<UILabel>();
            MinitCount = re.ObjectList[1].GetComponent<UILabel>();
            SecondCount = re.ObjectList[2].GetComponent<UILabel>();

            re.ObjectList[5].AddMissingComponent<MyUIButtonListener>().onClick = Buy;
        }

    }

    public override void Open()
    {
        base.Open();
        curPopTempPanel = this;
        BBtCount.text = UINetData.Instance.BuyEMoneyInfo.EMoney.ToString();
        MoguCount.text = UINetData.Instance.BuyEMoneyInfo.Mushroom.ToString();
        PlayerManager.instance.CurEndRoom = null;
        PlayerManager.instance.NBInfo = null;
    }

    public override void Close()
    {
        if (PlayTween != null)
        {
            PlayTween.Play(false);
        }
        // The destroy waits 0.3 s so the reverse tween can play, and instance is tested again
        // inside the callback rather than assumed.
        Loom.QueueOnMainThread(() =>
        {
            if (instance != null)
            {
                Destroy(instance.gameObject);
            }
            if (BaseGameNameUIPanel.instance != null)
            {
                BaseGameNameUIPanel.instance.CheckBuyEMoney();
            }
        }, 0.3f);

    }

    public override void Update()
    {
        base.Update();
        if (time <= 0)
        {
            time = 1;
            // Example: 125 seconds left shows "02" minutes and "05" seconds; the truncating cast
            // turns 0.9 s into 0, which closes the panel.
            int second = (int)(UINetData.Instance.BuyEMoneyEndTime - DateTime.Now).TotalSeconds;
            if (second > 0)
            {
                MinitCount.text = (second / 60).ToString("#00");
                SecondCount.text = (second % 60).ToString("#00");
            }
            else
            {
                Close();
            }

        }
        time -= Time.deltaTime;
    }

    public void Buy(GameObject go)
    {
        NetworkUpdater.instance.ReqBuyEMoney((err) =>
        {
            if (err.RetCode == 0)
            {
                Close();
                BuyBBtOKPopUIPanel.Show();
            }
        });
    }
}
