/*
 * Uploads JPEG-encoded textures and AMR audio bytes to server endpoints as multipart forms, and
 * reports the server's JSON reply through callbacks. The static Upload overloads create a host
 * GameObject on first use so they can run coroutines without a component in the scene, and each
 * call starts its own coroutine. An ErrCode of 0 in the reply counts as success, and texture
 * uploads show a progress UI while the request runs.
 */
using UnityEngine;
using System.Collections;
using UnityNetwork;
using LitJson;
using System;
/******************************
*
*
*  图片上传工具
*
*
* **/
public class DXUpload : MonoBehaviour
{
    /// <summary>
    /// JPEG quality passed to EncodeToJPG.
    /// </summary>
    public int Quality = 80;
    private static DXUpload instance;
    /// <summary>
    /// Creates the host object on first use, and later calls reuse it.
    /// </summary>
    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("DXUpload");
            instance = go.AddComponent<DXUpload>();
        }
    }
    public static void Upload(Texture2D texture, Action<string> onOk = null, int type = 1)
    {
        // A null texture returns at once and onOk is never called.
        if (texture == null) return;
        Init();
        instance.StartCoroutine(instance.UploadTexture(texture, onOk, type));
    }

    public static void Upload(byte[] audioDatas, int time, Action<bool, string> onFinish, int type = 0)
    {
        if (audioDatas == null) return;
        Init();
        instance.StartCoroutine(instance.UploadAudio(audioDatas, time, onFinish, type));
    }


    #region 携程 
    //onOk 传url 文件名用户自定义 先上传
    private IEnumerator UploadTexture(Texture2D texture, Action<string> onOk = null, int type = 1)
    {
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        form.AddField("enctype", "multipart/form-data");
        // The uploaded file name is texture.name plus .jpg.
        form.AddBinaryData("uploadfile", texture.EncodeToJPG(this.Quality), texture.name + ".jpg", "image/jpeg");
        string uploadUrl = string.Empty;
        // type 1 and any unknown value use UploadTextureURL, 2 uses UploadBUGTextureURL, and 3
        // uses UploadCorpTextureURL.
        switch (type)
        {
            case 1:
                uploadUrl = NetworkUpdater.UploadTextureURL;
                break;
            case 2:
                uploadUrl = NetworkUpdater.UploadBUGTextureURL;
                break;
            case 3:
                uploadUrl = NetworkUpdater.UploadCorpTextureURL;
                break;
            default:
                uploadUrl = NetworkUpdater.UploadTextureURL;
                break;
        }
        // The session cookie string is appended after &, so it travels in the query string.
        WWW www = new WWW(uploadUrl + "&" + HttpClient.SelfCookie["Cookie"], form);
        Debuger.Log(www.url);
        Debuger.Log(form.data.Length / 1000f + "KB");
        UploadProgressUI.Show(www);
        yield return www;
        if (www.error == null && www.text != null)
        {
            Debuger.Log(www.text);
            JsonData json = JsonMapper.ToObject(www.text);
            // onOk gets the raw reply text only when ErrCode is 0; otherwise the code is shown
            // through ErrCodeTips.
            if (onOk != null && int.Parse(json["ErrCode"].ToString()) == 0)
            {
                Debuger.Log("图片上传成功！");
                onOk(www.text);
            }
            else
            {
                NetworkUpdater.ErrCodeTips(uint.Parse(json["ErrCode"].ToString()), null);
            }
        }
        // Runs after success and failure alike, closing the progress UI and unloading resources.
        UploadProgressUI.Close();
        ResManager.Unload();
        if (www.error != null)
        {
            // Network errors show message 1781 to the player, and onOk is not called.
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1781"), PopMessageUIItem.PopType.Success, false);
            Debuger.Log(www.error);
        }
        www.Dispose();
    }

    private IEnumerator UploadAudio(byte[] audioDatas, int time, Action<bool, string> onFinish, int type)
    {
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        form.AddField("enctype", "multipart/form-data");
        form.AddField("time", time.ToString());
        form.AddField("kind", type);
        form.AddBinaryData("uploadfile", audioDatas, "audio.amr");
        // type 0 uses UploadAudioURL and other values use TempUploadAudioURL; the same value is
        // also sent as the kind field.
        string url = type == 0 ? NetworkUpdater.UploadAudioURL : NetworkUpdater.TempUploadAudioURL;
        WWW www = new WWW(url + "&" + HttpClient.SelfCookie["Cookie"], form);
        yield return www;
        // With no callback, the reply is never read.
        if (onFinish == null) { www.Dispose(); yield break; }
        if (www.error == null)
        {
            if (string.IsNullOrEmpty(www.text))
            {
                onFinish(false, LanguageManager.GetLanguage(1781));
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);
                if (int.Parse(json["ErrCode"].ToString()) == 0)
                {
                    Debuger.Log("音频上传成功！");
                    onFinish(true, www.text);
                }
                else
                {
                    onFinish(false, LanguageManager.GetLanguage(1781));
                }
            }
        }
        else
        {
            onFinish(false, www.error);
        }
        www.Dispose();
    }
    #endregion
}
