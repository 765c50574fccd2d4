/*
 * Popup that spends one guard-bar item from the player's ladder record. Show first fetches the
 * local player's ladder info and stores the first returned user as UINetData.SelfLadderInfo. It
 * then builds the popup if needed and opens it, so Open can show the fresh count. The popup
 * destroys itself on Close and is rebuilt on the next Show.
 */
using UnityEngine;

public class ProtectUsePopUI : BasePanel
{
    static ProtectUsePopUI instance;
    System.Action OnOk;
    UILabel ProtectCountLable;
    private static void Init()
    {
        // Unity's null check also treats a destroyed object as null, so the instance destroyed in
        // Close is recreated here.
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ProtectUsePopUI");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ProtectUsePopUI>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(System.Action onok = null)
    {
        NetworkUpdater.instance.RetLadderInfo((info, err) =>
        {
            if(info != null)
            {
                // Nothing opens when the request returns no info.
                UINetData.SelfLadderInfo = info.Users[0];
                Init();
                instance.OnOk = onok;
                instance.Open();
            }
        }, LocalDataManager.ID);
    }

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            ProtectCountLable = r.ObjectList[0].GetComponent<UILabel>();
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go)=>
            {
                UseClick();
            };
            GameObject obj = AccUtils.LoadEffect("BaoHuIUi", r.ObjectList[4].transform);
            UICenter.ResetShader(obj);
            UICenter.ChangeLayer(obj, LayerMask.NameToLayer("UI"));
            UICenter.AddRenderQueue(obj);
        }
    }

    public override void Open()
    {
        base.Open();
        ProtectCountLable.text = UINetData.SelfLadderInfo.GuardBar.ToString();
    }


    public void UseClick()
    {
        // With no guard bars left, no request is sent and message 4438 is shown instead.
        if(UINetData.SelfLadderInfo.GuardBar > 0)
        {
            NetworkUpdater.instance.UseGuardBar((err) =>
            {
                if (err.RetCode == 0)
                {
                    // After a successful use, the local copy is updated instead of fetched again:
                    // one fewer bar, bit 0x02 set in FState and copied into the player detail
                    // record, then the optional OnOk callback before closing.
                    UINetData.SelfLadderInfo.GuardBar--;
                    UINetData.SelfLadderInfo.FState |= 0x02;
                    UINetData.Instance.SelfPlayerDetailInfo.FState = UINetData.SelfLadderInfo.FState;
                    PopMessageUIItem.Show(4447);
                    if (OnOk != null)
                    {
                        OnOk();
                    }
                     Close();
                }
            });
        }
        else
        {
            PopMessageUIItem.Show(4438);
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(this.gameObject);
    }
}
