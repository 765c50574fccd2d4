/*
 * A code-entry popup for claiming a Weixin reward. Show stores the award and type in statics,
 * creates a single instance under UICenter's root from a resource if none exists, and opens it.
 * Open resets the input's submit handler and shows the award text. Submitting normalizes the typed
 * code, and the claim button sends the code and type to the server. On RetCode 0 it records the
 * claim, refreshes the right-side buttons and closes. Close destroys the object, so the next Show
 * loads a new one.
 */
using UnityEngine;
using Config;

public class WeixinRewardtankuangPopPanel : BasePanel
{
    //奖励数量
    public static string BangBangTang_Award;
    public static int BangBangTang_Type;
    private static WeixinRewardtankuangPopPanel instance;
    public static WeixinRewardtankuangPopPanel Instant
    {
        get { return instance; }
    }

    UIInput codeInput;
    UILabel content;

    private static void Init()
    {
        // After Close destroys the object, Unity's equality makes this compare true, so a fresh
        // panel is loaded.
        if (instance == null)
        {
            var go = ResManager.GetGameObj("WeixinRewardtankuangPopPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<WeixinRewardtankuangPopPanel>();

            LanguageManager.FilterUILable(go.transform);
        }
    }



    public static void Show(string award,int type)
    {
        BangBangTang_Award = award;
        BangBangTang_Type = type;
        Init();
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = ClosePanelHandler;
            codeInput = r.ObjectList[1].GetComponent<UIInput>();
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = GetAwardHandler;
            content = r.ObjectList[3].GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    /// <param name="go"></param>
    private void ClosePanelHandler(GameObject go)
    {
        Close();
    }

    public override void Open()
    {
        base.Open();
        // Clearing before adding stops repeated opens from stacking submit handlers.
        codeInput.onSubmit.Clear();
        codeInput.onSubmit.Add(new EventDelegate(CodeSubmitComplete));

        content.text = LanguageManager.GetLanguage(4074, BangBangTang_Award);
    }

    /// <summary>
    /// 验证码提交后，处理输入框的内容
    /// </summary>
    private void CodeSubmitComplete()
    {
        string str = codeInput.value;
        // Only the text between the first '[' and the next ']' is kept. "ab[12-3 4]x" gives left 2
        // and right 9, so Substring(3, 6) is "12-3 4", which becomes "1234". Without a '[' the
        // whole input is kept.
        int left = str.IndexOf('[');
        int right = str.IndexOf(']', left + 1);
        if (left != -1 && right != -1)
        {
            int idLength = right - left;
            str = str.Substring(left + 1, idLength - 1);
        }

        // Replace already removes every match, so the loop body runs at most once.
        while (str.IndexOf('-') != -1 || str.IndexOf(' ') != -1)
        {
            str = str.Replace("-", string.Empty);
            str = str.Replace(" ", string.Empty);
        }

        str = str.ToUpper();

        codeInput.value = str;
    }

    private void GetAwardHandler(GameObject go)
    {
        int charLenght = UICenter.GetStringCharLength(codeInput.value);
        // An empty code only shows a message; no request is sent.
        if (charLenght == 0)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4092), PopMessageUIItem.PopType.Success);
            return;
        }

        NetworkUpdater.instance.GetWeixinReward((err) =>
        {
            // Any other RetCode is ignored here and the popup stays open.
            if (err.RetCode == 0)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(4066, BangBangTang_Award), PopMessageUIItem.PopType.Success);
                UINetData.Instance.UpdateWeixinReward(BangBangTang_Type);
                //更新右侧按钮显示
                if (RightButtonPanel.instance != null)
                {
                    RightButtonPanel.instance.CheckRed();
                }

                // The pop panel layer is cleared before this popup destroys itself.
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                ClosePanelHandler(null);
            }
        }, codeInput.value, BangBangTang_Type);
    }

    public override void Close()
    {
        Destroy(gameObject);
    }
}
