/*
 * Singleton that downloads the resources ResmgrNative lists as local for copyGroups, then calls
 * FileCopyFinshFunc. BeginLoadRes fetches the list, and each download's callback removes its
 * entry. Whichever callback empties the list ends the run, saving version data only when that last
 * download succeeded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InitFileInfoTool
{


    const string FirstEnterGame = "FirstEnterGame";


    /// <summary>
    /// Reading this property has a side effect: the first read for a version writes the key and
    /// returns true, and later reads return false. For VERSION 4.0.0 the key is
    /// FirstEnterGame4.0.0.
    /// </summary>
    public bool isFirstCopy
    {
        get
        {
            if (PlayerPrefs.HasKey(FirstEnterGame + Driver.VERSION))
            {
                return false;
            }
            else
            {
                PlayerPrefs.SetString(FirstEnterGame + Driver.VERSION, "true");//第一次拷贝文件
                return true;
            }

        }
    }


    private static InitFileInfoTool instance;

    public string[] copyGroups = new string[]{
        "common"};

    public static InitFileInfoTool GetInstance()
    {
        if (instance == null)
        {
            instance = new InitFileInfoTool();
        }
        return instance;
    }

    public void BeginLoadRes()
    {
        downLoadList = ResmgrNative.Instance.GetLocaloadRes(copyGroups);
        total = downLoadList.Count;

        if (downLoadList.Count > 0)
        {
            DownLoadfiles();
        }
        else
        {
            Finish();
        }
    }

    private IList<LocalVersion.ResInfo> downLoadList;

    public static System.Action FileCopyFinshFunc;

    private void DownLoadfiles()
    {
        ResmgrNative.Instance.taskState.Clear();
        LoadingUIManager.instance.loadingState.text = LoadingWord.GetTipWord(1);
        foreach (LocalVersion.ResInfo resInfo in downLoadList)
        {
            resInfo.Download(new System.Action<LocalVersion.ResInfo, System.Exception>(this.DownLoadCallBack), true, true);
        }
        // DownLoadfiles is registered as the task-finish callback, so it can run again over
        // whatever entries remain.
        if (downLoadList.Count > 0)
        {
            //开始等待线程
            ResmgrNative.Instance.WaitForTaskFinish(this.DownLoadfiles);
        }


    }

    float total;
    /// <summary>
    /// Failures are only logged; if the failing download is the last one left, Finish runs without
    /// saving.
    /// </summary>
    private void DownLoadCallBack(LocalVersion.ResInfo resinfo, System.Exception err)
    {
        if (null == err)
        {
            lock (downLoadList)
            {

                downLoadList.Remove(resinfo);

                if (downLoadList.Count == 0)
                {
                    onDownLoadFinish();
                }
            }
        }
        else
        {
            Debug.LogWarning(err);
            lock (downLoadList)
            {
                downLoadList.Remove(resinfo);
                if (downLoadList.Count == 0)
                {
                    this.Finish();
                }
            }
        }
    }

    void onDownLoadFinish()
    {
        ResmgrNative.Instance.verLocal.Save(copyGroups);       //检查校验资源done
        this.Finish();
    }

    void Finish()
    {
        // Task state is cleared before the callback so the next stage starts from empty counts.
        ResmgrNative.Instance.taskState.Clear();
        if (FileCopyFinshFunc != null)
        {
            FileCopyFinshFunc();
        }
    }
}
