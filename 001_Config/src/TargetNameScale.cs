/*
 * Builds the name label above a ball from a cached template, scales it against the parent's size,
 * and shows a heart count in Flash rooms. Create loads the template once into a static field,
 * copies it, adds this component and parents the copy to the root. Awake sets up the label and the
 * heart children from UIReference. LateUpdate, on every other frame, hides the label when the
 * parent looks small, or else rescales it. setInfo fills in the name and the heart count.
 */
using UnityEngine;

public class TargetNameScale : MonoBehaviour
{
    public const string ObName = "BallNameTarget";
    public Transform SelfTF;
    public Transform Parent;
    public UILabel NameText;
    public GameObject HeartRoot;
    public UILabel HeartCount;
    public Transform BallTF;
    static GameObject TargetNameGO;
    int count = 0;
    float Percent;
    bool isShowHeart;
    public static Font TextFont = null;

    public static TargetNameScale Create(Transform root)
    {
        if (TargetNameGO == null)
        {
            TargetNameGO = ResManager.GetResouse<GameObject>(ObName);
            UICenter.ResetShader(TargetNameGO);
            // The template is kept inactive so it never shows itself; each copy is activated at
            // the end of Create.
            TargetNameGO.SetActive(false);
        }

        GameObject go = GameObject.Instantiate(TargetNameGO) as GameObject;
        // The copy is inactive, so this component's Awake waits until SetActive(true) at the end
        // of Create.
        TargetNameScale tw = go.AddComponent<TargetNameScale>();
        go.transform.parent = root;
        tw.Parent = root;
        tw.BallTF = root;
        go.transform.localPosition = new Vector3(0, 0f, -0.05f);
        go.transform.localScale = Vector3.one * 0.01f;
        go.transform.localRotation = Quaternion.identity;
        go.SetActive(true);
        return tw;
    }

    void Awake()
    {
        NameText = this.GetComponent<UILabel>();
        if (TextFont == null)
        {
            // TextFont keeps the template's original font, captured once, before the label
            // switches to GameData.LocalFont.
            TextFont = NameText.trueTypeFont;
        }
        NameText.trueTypeFont = GameData.LocalFont;
        NameText.text = string.Empty;
        NameText.fontSize = 32;
        NameText.depth = 120;
        var uiRef = this.GetComponent<UIReference>();
        // The UIReference ObjectList must hold the heart root at index 0 and the count label at
        // index 1.
        HeartRoot = uiRef.ObjectList[0];
        HeartCount = uiRef.ObjectList[1].GetComponent<UILabel>();
        HeartRoot.transform.localScale *= 0.53333336f;
        HeartRoot.transform.localPosition = new Vector3(-10.62f, 32.624f, 0);
    }

    void OnEnable()
    {
        count = Random.Range(0, 2);
        if (SelfTF != null)
        {
            SelfTF.localScale = Vector3.zero;
        }
    }

    void Start()
    {
        SelfTF = transform;
        SelfTF.localScale = Vector3.zero;
    }


    void LateUpdate()
    {
        if ((count & 1) == 1)
        {
            Percent = Parent.localScale.x * CameraFollow.SizeFen1;
            // Below 0.04 the label is only disabled; its scale is left as it was.
            if (Percent < 0.04f)
            {
                if (NameText.enabled)
                {
                    NameText.enabled = false;
                }
            }
            else
            {
                // A bigger parent gives a smaller label scale. Parent x 2 gives 0.01166 - 0.002 =
                // 0.00966, times 1.875 is about 0.0181. From parent x 9.66 up, the scale stays at
                // the floor 0.002 times 1.875 = 0.00375.
                SelfTF.localScale = Vector3.one * Mathf.Clamp(0.01166f - Parent.localScale.x * 0.001f, 0.0020f, 0.0150f) * 1.875f;
                if (!NameText.enabled)
                {
                    NameText.enabled = true;
                }
            }
        }
        count++;
    }



    public void setInfo(string pname, ulong playerid, int count = 0)
    {
        NameText.text = string.Empty;
        NameText.text = pname;
        // Hearts show only for a positive count in a Flash room. The count text is still filled in
        // for any positive count, with a leading space.
        isShowHeart = count > 0 && PlayerManager.instance.curRoomType == RoomType.Flash;
        HeartRoot.SetActive(isShowHeart);
        HeartCount.text = count > 0 ? " " + count : string.Empty;
    }
}
