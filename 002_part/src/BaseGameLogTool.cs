using UnityEngine;
using System.Collections;

public class BaseGameLogTool : MonoBehaviour
{
    /// <summary>
    /// The pop item.
    /// </summary>
    GameObject popItem;

    /// <summary>
    /// The dispose time.
    /// </summary>
    float disposeTime = 4;


    void Start()
    {
        Debuger.EnableLog = true;
        Application.RegisterLogCallback(HandleLog);

    }

    /// <summary>
    /// Handles the log.
    /// </summary>
    /// <param name="logString">Log string.</param>
    /// <param name="stackTrace">Stack trace.</param>
    /// <param name="type">Type.</param>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        string formatStr = "{0}:{1}";
        if (type == LogType.Exception || type == LogType.Error)
        {
            logString += '\n' + stackTrace;
            formatStr = string.Format(formatStr, type, logString);

            ShowDebugItem(formatStr);
        }

    }

    /// <summary>
    /// Shows the debug item.
    /// </summary>
    /// <param name="str">String.</param>
    void ShowDebugItem(string str)
    {
        DestroyItem();

        disposeTime = 4;
        UnityEngine.Object prefab = UnityEngine.Resources.Load("DebugPopItem");
        popItem = GameObject.Instantiate(prefab) as GameObject;
        popItem.transform.parent = Driver.Instance.UIRoot.transform;
        popItem.transform.localPosition = Vector3.zero - new Vector3(0, 300, 0);
        popItem.transform.localScale = Vector3.one;
        UILabel uIlabel = popItem.transform.Find("Label").GetComponent<UILabel>();
        uIlabel.text = str;
    }



    /// <summary>
    /// Destroies the item.
    /// </summary>
    void DestroyItem()
    {
        if (popItem != null)
        {
            Destroy(popItem);
            popItem = null;
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (popItem != null)
        {
            disposeTime -= Time.deltaTime;
            if (disposeTime < 0)
            {
                DestroyItem();
            }
        }

    }
}
