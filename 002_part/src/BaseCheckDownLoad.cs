/*
 * Verifies the "common" resource group after the main update. Files listed in both the remote and
 * the local version data are compared by hash and length, and mismatches are downloaded again.
 * Each pass starts in CheckDownLoadRes, and download callbacks shrink the shared downLoadList.
 * Whichever callback empties the list starts the next pass, saving the group first only when that
 * last download succeeded. The checkCount budget lets at most two passes run before AllFinsh fires
 * regardless of outcome.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;


/// <summary>
/// 检查下载公共资源
/// 检查下载的完整性
/// </summary>
public class BaseCheckDownLoad
{
    private static string commonGroupStr = "common";
    public static Action AllFinsh;
    /// <summary>
    /// Decremented on every entry to CheckDownLoadRes: the first call leaves 2 and checks, the
    /// second leaves 1 and checks, and the third reaches 0 and fires AllFinsh.
    /// </summary>
    private static int checkCount = 3;
    private static List<LocalVersion.ResInfo> downLoadList;
    /// <summary>
    /// 检查资源
    /// </summary>
    public static void CheckDownLoadRes()
    {
        checkCount--;
        if (checkCount <= 0)
        {
            if (null != AllFinsh)
            {
                AllFinsh();
            }
            return;
        }
        // If either side lacks the group there is nothing to compare, so the chain ends at once.
        if (!ResmgrNative.Instance.verRemote.groups.ContainsKey(commonGroupStr) || !ResmgrNative.Instance.verLocal.groups.ContainsKey(commonGroupStr))
        {
            if (null != AllFinsh)
            {
                AllFinsh();//所有资源更新完发出通知
            }
            return;
        }
        else
        {
            downLoadList = new List<LocalVersion.ResInfo>();
        }

        RemoteVersion.Group remoteGroup = ResmgrNative.Instance.verRemote.groups[commonGroupStr];
        LocalVersion.VerInfo localGroup = ResmgrNative.Instance.verLocal.groups[commonGroupStr];
        if (remoteGroup != null && localGroup != null)
        {

            foreach (RemoteVersion.Group.FileInfo remoteFile in remoteGroup.files.Values)
            {
                // Remote files with no local record are not checked.
                if (localGroup.listfiles.ContainsKey(remoteFile.name))
                {
                    LocalVersion.ResInfo localInfo = localGroup.listfiles[remoteFile.name];
                    if (localInfo != null)
                    {
                        if (remoteFile.hash != localInfo.hash || remoteFile.length != localInfo.size)
                        {
                            //需要更新的加入列表，准备更新
                            downLoadList.Add(localInfo);
                        }
                    }
                }
            }
        }
        if (downLoadList != null && downLoadList.Count > 0)
        {
            foreach (LocalVersion.ResInfo resInfo in downLoadList)
            {
                Download(resInfo, new Action<LocalVersion.ResInfo, System.Exception>(DownLoadCallBack), true);
            }
        }
        else
        {
            if (null != AllFinsh)
            {
                AllFinsh();//所有资源更新完发出通知
            }
        }


    }

    //下载指定资源
    public static void Download(LocalVersion.ResInfo resInfo, Action<LocalVersion.ResInfo, System.Exception> onDown, bool UpdateVerInfo = true)
    {

        Action<WWW, string> WWWcallback = delegate (WWW WWW, string tag)
        {
            System.Exception err = null;
            try
            {
                if (WWW.error == null && WWW.bytes != null) //下载成功压缩包处理
                {
                    ResmgrNative.Instance.SaveToCache(resInfo.group + "/" + resInfo.name, WWW.bytes);
                    resInfo.size = WWW.bytes.Length;
                    resInfo.progress = WWW.progress;
                    // The stored hash is the Base64 SHA-1 of the downloaded bytes, which is what
                    // the next pass compares with the remote hash.
                    resInfo.hash = Convert.ToBase64String(ResmgrNative.Instance.sha1.ComputeHash(WWW.bytes));
                    resInfo.state = LocalVersion.ResState.ResState_UseDownloaded;
                    resInfo.needupdate = false;
                }
                else //下载失败
                {
                    err = new System.Exception();
                }



            }
            catch (System.Exception E)
            {
                err = E;
            }
            // An empty body, giving a size of zero, counts as a failure even when the request
            // itself succeeded.
            if (resInfo.size == 0)
            {
                err = new System.Exception("下载size==0" + WWW.url);
            }
            if (null == err)
            {
                // Version data for the group is written only when there was no error.
                if (UpdateVerInfo)
                {
                    ResmgrNative.Instance.verLocal.SaveGroup(resInfo.group);
                }
            }
            if (onDown != null)
            {
                onDown(resInfo, err);
            }
        };
        // Milliseconds since 1970-1-1, parsed as local time, are appended as a query so each
        // request URL differs and no cached response is reused.
        string arg = DateTime.Now.Subtract(DateTime.Parse("1970-1-1")).TotalMilliseconds.ToString();
        // Requests group/name_version?stamp, so the local version number is part of the remote
        // file name.
        ResmgrNative.Instance.LoadFromRemote(resInfo.group + "/" + resInfo.name + "_" + ResmgrNative.Instance.verLocal.ver + "?" + arg, string.Empty, WWWcallback, Driver.SoureceVersion);
        resInfo.needupdate = true;
    }


    /// <summary>
    /// Both outcomes remove the entry, and nothing more happens until the list empties. After a
    /// success the group is saved and rechecked; after a failure it is rechecked without saving.
    /// Either way another unit of checkCount is used.
    /// </summary>
    private static void DownLoadCallBack(LocalVersion.ResInfo resinfo, System.Exception err)
    {
        if (null == err)
        {
            lock (downLoadList)
            {
                downLoadList.Remove(resinfo);

                LoadingUIManager.instance.loadingState.text = LoadingWord.GetTipWord(3);
                if (downLoadList.Count == 0)
                {
                    onDownLoadFinish();
                }
            }
        }
        else
        {
            lock (downLoadList)
            {
                downLoadList.Remove(resinfo);
                if (downLoadList.Count == 0)
                {
                    CheckDownLoadRes();        //重试
                }
            }
        }
    }

    static void onDownLoadFinish()
    {
        ResmgrNative.Instance.verLocal.Save(new string[] { "common" });       //检查校验资源done
        CheckDownLoadRes();
    }
}
