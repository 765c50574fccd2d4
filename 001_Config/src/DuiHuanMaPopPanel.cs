/*
 * Runs one shared redeem-code popup that is built on the first Show; every Show clears the input.
 * Submit trims the code and stops with a message if nothing is left. Otherwise it sends the code
 * through GetWeixinReward with 0, and on a reply with RetCode 0 it shows a success text and
 * destroys the popup, so the next Show builds a new one.
 */
using UnityEngine;

// The redeem-code dialog: the code is sent as a reward code (GetWeixinReward).
public class DuiHuanMaPopPanel : MonoBehaviour
{
    static DuiHuanMaPopPanel instance;
    UIInput CodeInput;

    public static void Show()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("DuiHuanMaPopPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<DuiHuanMaPopPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        instance.gameObject.SetActive(true);
        instance.CodeInput.value = string.Empty;
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            // The UIReference order is 0 for the input, 1 for the close button and 2 for the
            // submit button.
            CodeInput = r.ObjectList[0].GetComponent<UIInput>();
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { Destroy(gameObject); };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = Submit;
        }
    }

    public void Submit(GameObject go)
    {
        string code = UICenter.TrimAll(CodeInput.value);
        if (code.Length == 0)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4092), PopMessageUIItem.PopType.Success);
            return;
        }
        NetworkUpdater.instance.GetWeixinReward((err) =>
        {
            // If the reply is null or RetCode is not zero, the popup stays open and nothing is
            // shown from here.
            if (err != null && err.RetCode == 0)
            {
                PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);
                Destroy(gameObject);
            }
        }, code, 0);
    }
}
