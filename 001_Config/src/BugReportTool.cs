using UnityEngine;

// Measures the room connection: the times of sent room messages against the times replies come
// back, and logs the round trip once in a while.
public class BugReportTool : MonoBehaviour
{
    private float lastSend = -1f;
    private float rttSum;
    private int rttCount;
    private float nextLog;

    public void Init()
    {
        lastSend = -1f;
        rttSum = 0f;
        rttCount = 0;
        nextLog = Time.time + 10f;
    }

    public void AddSend(float time)
    {
        if (lastSend < 0f)
        {
            lastSend = time;
        }
    }

    public void AddGet(float time)
    {
        if (lastSend >= 0f)
        {
            rttSum += time - lastSend;
            rttCount++;
            lastSend = -1f;
        }
        if (time >= nextLog && rttCount > 0)
        {
            Debuger.Log("Room round trip: " + (rttSum / rttCount * 1000f).ToString("0") + " ms over " + rttCount);
            nextLog = time + 10f;
        }
    }
}
