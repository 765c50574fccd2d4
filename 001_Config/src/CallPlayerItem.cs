using UnityEngine;
using usercmd;

// One row of the recall list: the way (CallType) a lapsed player can be called back; its part of that type is shown.
public class CallPlayerItem : MonoBehaviour
{
    public RetRecallList.RecallUser Info { get; private set; }

    public void SetInfo(RetRecallList.RecallUser info)
    {
        Info = info;
        UIReference r = GetComponent<UIReference>();
        if (r == null)
        {
            return;
        }
        for (int i = 0; i < r.ObjectList.Count; i++)
        {
            r.ObjectList[i].SetActive(i == info.CallType);
        }
    }
}
