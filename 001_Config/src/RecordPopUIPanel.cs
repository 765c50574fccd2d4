/*
 * A popup, built once and kept in Instant, that records the player's voice through NetworkUpdater
 * into a file named from LocalDataManager.ID and uploads it. Awake wires the close and record
 * buttons and the state label from the UIReference list. RecordComplete takes the finished file
 * and starts the upload. Close stops any recording still running and clears Instant, so the next
 * Show builds a new panel.
 */
using System.IO;
using UnityEngine;

// Records the player's voice introduction and uploads it (audio upload kind 0).
public class RecordPopUIPanel : MonoBehaviour
{
    public static RecordPopUIPanel Instant;
    const int MaxTime = 60;

    UILabel StateLabel;
    bool isRecording;

    public static void Show()
    {
        if (Instant == null)
        {
            GameObject go = ResManager.GetGameObj("RecordPopUIPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = new Vector3(0, 0, -100);
            go.transform.localScale = Vector3.one;
            Instant = go.AddComponent<RecordPopUIPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        Instant.gameObject.SetActive(true);
    }

    void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = RecordClick;
            StateLabel = r.ObjectList[2].GetComponent<UILabel>();
        }
    }

    void RecordClick(GameObject go)
    {
        // The first click starts recording. Any later click only stops it, because isRecording
        // stays true until RecordComplete clears it, so each click in between calls StopRecording
        // again.
        if (!isRecording)
        {
            isRecording = true;
            NetworkUpdater.instance.StartRecording(DXLoad.AudioPath + "/" + DXLoad.instance.GetAudioName(LocalDataManager.ID), MaxTime);
            StateLabel.text = LanguageManager.GetLanguage("1800");
        }
        else
        {
            NetworkUpdater.instance.StopRecording();
        }
    }

    // 录音结束 (NetworkUpdater.RecordOver): 上传
    public void RecordComplete(string path, int length)
    {
        isRecording = false;
        // A missing file ends here with no message, and the panel stays open for another try.
        if (!File.Exists(path))
        {
            return;
        }
        DXUpload.Upload(File.ReadAllBytes(path), length, (succ, str) =>
        {
            // Success shows language row 242, and failure shows the text the upload returned; both
            // use the Success pop type.
            PopMessageUIItem.Show(succ ? LanguageManager.GetLanguage(242) : str, PopMessageUIItem.PopType.Success);
            if (succ)
            {
                Close();
            }
        }, 0);
    }

    void Close()
    {
        if (isRecording)
        {
            NetworkUpdater.instance.StopRecording();
        }
        Destroy(gameObject);
        // Clearing Instant after Destroy makes the next Show build a new panel instead of reusing
        // the destroyed one.
        Instant = null;
    }
}
