/*
 * Loads, caches and saves images and audio for the game: photos picked or taken through the
 * Android activity, textures and audio fetched by name from a download server, and team flag icons
 * built from tinted templates. Public entry points such as DownLoadTexture and DownLoadAudio try
 * the memory cache and local files under temporaryCachePath first, and fall back to WWW downloads.
 * Fetched bytes are written back to disk on a Loom worker thread. Results arrive through
 * callbacks, some right away and others on a later frame. Awake sets instance and creates the
 * Photo and Audio folders, and Start calls Init, which fetches the activity the photo picker needs
 * on device. Any path built from a name is checked with IsUnderFolder before downloaded bytes are
 * written to it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using UnityNetwork;
/******************************
*
*
*  图片加载工具
*
*
* **/
public class DXLoad : MonoBehaviour
{

    public static DXLoad instance { get; private set; }

    /// <summary>
    /// Passed as both the width and the height argument of the native TakePhoto call.
    /// </summary>
    public static int TextureSize = 1000;
    /// <summary>
    /// Picked and downloaded photos are stored under this folder, and the names given to the
    /// loaders are relative to it.
    /// </summary>
    public static string PhotoPath = Application.temporaryCachePath + "/Photo";
    public static string AudioPath = Application.temporaryCachePath + "/Audio";
    /// <summary>
    /// In the editor, SelectPhoto and TakePhoto hand this texture straight to the callback instead
    /// of opening a picker; Reset clears it.
    /// </summary>
    public Texture2D curTexture;//ＰＣＴＥＳＴ
    /// <summary>
    /// Cache of small textures, keyed by the name or relative path used to load them; CacheQueue
    /// holds the same keys in insertion order so the oldest can be evicted.
    /// </summary>
    public Dictionary<string, Texture2D> CacheDic = new Dictionary<string, Texture2D>();
    public Queue<string> CacheQueue = new Queue<string>();
    /// <summary>
    /// Current Android activity, fetched in Init; it stays null in the editor.
    /// </summary>
    private AndroidJavaObject mMainActivity = null;
    /// <summary>
    /// Callback from the latest SelectPhoto or TakePhoto call; a newer call replaces it, and
    /// SelectPhotoOK uses it once a file name arrives.
    /// </summary>
    private Action<Texture2D> OnSelectOk;
    private int removeGCCount = 10;
    /// <summary>
    /// Sets the singleton and makes sure both cache folders exist before any load or save builds
    /// paths into them.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (!Directory.Exists(PhotoPath))//路径是否存在
        {
            Directory.CreateDirectory(PhotoPath);//创建一个文件夹
        }
        if (!Directory.Exists(AudioPath))//路径是否存在
        {
            Directory.CreateDirectory(AudioPath);//创建一个文件夹
        }
    }
    void Start()
    {
        Init();
    }
    //初始化
    public void Init()
    {
        // Editor runs have no Android player class, so the activity lookup is skipped there.
        if (Application.isEditor) return;
        mMainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
    //选择本地图片
    public void SelectPhoto(Action<Texture2D> OnOk)
    {
        OnSelectOk = OnOk;
        if (Application.isEditor)
        {
            if (curTexture != null)
                OnOk(curTexture);
        }
        else
        {
            // The mode string, the size, the output folder and the last number go to the Java side
            // as they are; SelectPhotoOK takes the chosen file name, relative to PhotoPath, to
            // finish the flow.
            mMainActivity.Call("TakePhoto", "selectphoto", TextureSize, TextureSize, PhotoPath, 100);
        }
        // Connection-lost checks are turned off while the picker is open, and SelectPhotoOK turns
        // them back on.
        NetworkUpdater.ShowLostCheck = false;
    }
    //拍照获取图片
    public void TakePhoto(Action<Texture2D> OnOk)
    {
        OnSelectOk = OnOk;
        if (Application.isEditor)
        {
            if (curTexture != null)
                OnOk(curTexture);
        }
        else
        {
            // Same native call as SelectPhoto, but with the camera mode string.
            mMainActivity.Call("TakePhoto", "takePhoto", TextureSize, TextureSize, PhotoPath, 100);
        }
        NetworkUpdater.ShowLostCheck = false;
    }
    //选择图片成功
    public void SelectPhotoOK(string Name)
    {
        Debuger.Log("SelectPhotoOK:" + Name);
        // An empty name means nothing was chosen: no texture is loaded and the callback is not
        // called, but the connection check is still restored.
        if (!string.IsNullOrEmpty(Name))
        {
            loadLocalTexture(Name, OnSelectOk);
        }
        NetworkUpdater.ShowLostCheck = true;
        NetworkUpdater.cutTime = DateTime.Now;
    }

    #region 图片处理
    /// <summary>
    /// 加载本地图片
    /// </summary>
    /// <param name="Name"></param> 名字不包括路径
    /// <param name="onOk"></param>
    private void loadLocalTexture(string Name, Action<Texture2D> onOk, bool issamll = false)
    {
        // The small path reads the bytes off the main thread and decodes them itself; the other
        // path lets WWW load the file inside a coroutine.
        if (issamll)
        {
            Loom.RunAsync(() =>
            {
                // The file is read on a Loom worker, but the Texture2D has to be created on
                // Unity's main thread, so the code hops back to it.
                var datas = ReadFile(PhotoPath + "/" + Name); //读到内存
                Loom.QueueOnMainThread(() =>
                {
                    // The 2x2 size is only a start; LoadImage resizes the texture to the decoded
                    // image.
                    Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
                    tex.LoadImage(datas);
                    tex.Apply(false);
                    if (onOk != null && tex != null)
                    {
                        onOk(tex);
                    }
                    // Cached after the callback runs; CacheTexture keeps it only if it is narrower
                    // than 200 pixels.
                    CacheTexture(Name, tex);
                });
            });

        }
        else
        {
            StartCoroutine(IEloadLocalTexture(Name, onOk));
        }
    }

    IEnumerator IEloadLocalTexture(string Name, Action<Texture2D> onOK)
    {
        WWW www = new WWW("file:///" + PhotoPath + "/" + Name);
        yield return www;
        // On failure the callback is not called at all, unlike downLoadTexture, which reports
        // null.
        if (www.error == null && www.texture != null)
        {
            onOK(www.texture);
            CacheTexture(Name, www.texture);
        }
    }

    void Reset()
    {
        curTexture = null;
    }
    //nameurl 带 所有的路径
    IEnumerator downLoadTexture(string downloadurl, string nameurl, Action<Texture2D> onOK)
    {
        string path = PhotoPath + "/" + nameurl;
        yield return new WaitForEndOfFrame();
        // A null base URL falls back to NetworkUpdater.DownloadURL; nameurl may contain
        // subfolders, as in base/a/b.png.
        if (downloadurl == null)
            downloadurl = NetworkUpdater.DownloadURL;
        WWW www = new WWW(downloadurl + "/" + nameurl);
        yield return www;
        if (www.error == null && www.texture != null)
        {
            onOK(www.texture);
            CacheTexture(nameurl, www.texture);
            var data = www.bytes;
            // Bytes are saved only when the target resolves inside PhotoPath, so a name with ..
            // segments is still delivered but not written, and the next request for it downloads
            // again.
            if (IsUnderFolder(PhotoPath, path))
            Loom.RunAsync(() =>
            {
                // Cuts off the file name to get its folder, which is created first so nested names
                // like team/5.png can be written.
                var pathsrt = path.Remove(path.LastIndexOf('/'));
                if (!Directory.Exists(pathsrt))//路径是否存在
                {
                    Directory.CreateDirectory(pathsrt);//创建一个文件夹
                }
                // FileMode.Create overwrites any existing file with the same name.
                FileStream fs = new FileStream(path, FileMode.Create);
                fs.Write(data, 0, data.Length);
                fs.Flush();
                fs.Close();
            });
        }
        else
        {
            onOK(null);
        }
        if (www.error != null)
        {
            Debuger.Log(www.error);
        }
    }

    #endregion

    #region 声音处理

    //本地加载 
    private IEnumerator loadLocalAudio(string Name, Action<string, byte[]> onOk)
    {
        Debuger.Log("本地加载Audio");
        yield return new WaitForEndOfFrame();
        WWW w = new WWW("file:///" + AudioPath + "/" + Name);
        yield return w;
        if (w.error != null)//本地加载失败
        {

            // A failed local read clears curTexture through Reset and ends without calling onOk.
            this.Reset();
            Debuger.LogWarning("error:" + w.error);
            yield break;
        }
        // Exceptions thrown by the callback are caught and only logged.
        try
        {
            if (onOk != null && w.bytes != null)
            {
                onOk(AudioPath + "/" + Name, w.bytes);
            }
        }
        catch (Exception ex)
        {
            Debuger.LogWarning("error:" + ex.Message);
        }
    }
    //nameurl 是名字+路径
    private IEnumerator downLoadAudio(string nameurl, Action<string, byte[]> onOK, int type = 0)
    {
        string path = AudioPath + "/" + nameurl;
        // Names that resolve outside AudioPath are rejected before any disk or network access, and
        // no callback is made.
        if (!IsUnderFolder(AudioPath, path))
        {
            Debuger.Log("invalid audio name:" + nameurl);
            yield break;
        }
        // A file already on disk goes to loadLocalAudio instead of being downloaded, so each clip
        // is fetched from the network once.
        if (File.Exists(path))//本地有
        {
            StartCoroutine(loadLocalAudio(nameurl, onOK));
        }
        else
        {
            Debuger.Log("网络加载Audio");
            yield return new WaitForEndOfFrame();
            // type 0 selects DownloadURL; any other value selects TempDownloadURL.
            string durl = type == 0 ? NetworkUpdater.DownloadURL : NetworkUpdater.TempDownloadURL;
            WWW www = new WWW(durl + "/" + nameurl);
            yield return www;
            if (www.error == null && www.bytes != null)
            {
                var bytes = www.bytes;
                Loom.RunAsync(() =>
               {
                   var pathsrt = path.Remove(path.LastIndexOf('/'));
                   if (!Directory.Exists(pathsrt))//路径是否存在
                   {
                       Directory.CreateDirectory(pathsrt);//创建一个文件夹
                   }
                   FileStream fs = new FileStream(path, FileMode.Create);
                   fs.Write(bytes, 0, bytes.Length);
                   fs.Flush();
                   fs.Close();
                   // The callback runs on the main thread only after the file has been written, so
                   // the path it receives can already be read.
                   Loom.QueueOnMainThread(() =>
                   {
                       onOK(path, bytes);
                   });
               });
            }
            // Download errors are only logged; onOK is not called.
            if (www.error != null)
            {
                Debuger.Log(www.error);
            };
        }
    }
    #endregion
    #region 处理Icon

    /// <summary>
    /// Resolves a team icon: an uploaded image name takes priority; otherwise ids below 10 load
    /// built-in flag resources, and larger ids are encoded custom flags built by GetZhanduiDiyIcon.
    /// </summary>
    public void DownLoadZhanDuiIcon(int icon, string passicon, Action<Texture2D> onOK, string downloadurl = null)
    {
        if (!string.IsNullOrEmpty(passicon))
        {
            DownLoadTexture(passicon, onOK, downloadurl);
        }
        else
        {
            if (icon < 10)
            {
                var tex = ResManager.GetResouse<Texture2D>("zhanduiIcon_" + icon);
                onOK(tex);
            }
            else { GetZhanduiDiyIcon(icon, onOK); }
        }
    }
    /// <summary>
    /// An uploaded image name goes through DownLoadTexture with the small flag set; otherwise the
    /// id is clamped to 0-5, so 9 shows Icon_5.
    /// </summary>
    public void DownLoadIcon(int icon, string passicon, Action<Texture2D> onOK)
    {
        if (!string.IsNullOrEmpty(passicon))
        {
            DownLoadTexture(passicon, onOK, null, true);
        }
        else
        {
            icon = Mathf.Clamp(icon, 0, 5);
            var tex = ResManager.GetResouse<Texture2D>("Icon_" + icon);
            onOK(tex);
        }
    }
    #endregion
    #region 下载接口

    /// <summary>
    /// 先查缓存和本地，没有再从网络下载
    /// </summary>
    /// <param name="nameurl">有扣裤图片则带 关键字和大小 没有扣裤图片就是 url</param>
    /// <param name="onOK"></param>
    /// <param name="downloadurl"></param>
    public void DownLoadTexture(string nameurl, Action<Texture2D> onOK, string downloadurl = null, bool issmall = false)
    {
        // A cache hit calls onOK synchronously, before this method returns.
        if (GetCacheTexture(nameurl) != null)
        {
            onOK(GetCacheTexture(nameurl));
            return;
        }
        int id;
        // A name made only of digits is treated as a built-in icon id clamped to 0-7, so "12"
        // loads Icon_7 without touching disk or network.
        if (int.TryParse(nameurl, out id))
        {
            id = Mathf.Clamp(id, 0, 7);
            var tex = ResManager.GetResouse<Texture2D>("Icon_" + id);
            onOK(tex);
        }
        else
        {
            string filepath = PhotoPath + "/" + nameurl;
            // A local file is used only when the name resolves inside PhotoPath and the file
            // exists; otherwise the request goes to the network.
            if (IsUnderFolder(PhotoPath, filepath) && File.Exists(filepath))
            {
                loadLocalTexture(nameurl, onOK, issmall);
            }
            else
            {
                StartCoroutine(downLoadTexture(downloadurl, nameurl, onOK));
            }
        }
    }

    /// <summary>
    /// 下载音频接口　　　先从本地下载，如果本地没有就从网络下载
    /// 加载了的音频就不再加载
    /// </summary>
    /// <param name="nameurl"></param>
    /// <param name="onOK"></param>
    public void DownLoadAudio(string nameurl, Action<string, byte[]> onOK, int type = 0)
    {
        // string.Copy throws on a null name, so a null request fails here before any coroutine
        // starts.
        string imgname = string.Copy(nameurl);

        StartCoroutine(downLoadAudio(imgname, onOK, type));

    }

    /// <summary>
    /// Reads a whole file into a new array sized by the stream length.
    /// </summary>
    public static byte[] ReadFile(string fileName)
    {
        // OpenOrCreate means a missing file is created empty and an empty array is returned.
        FileStream pFileStream = new FileStream(fileName, FileMode.OpenOrCreate);
        byte[] pReadByte = new byte[pFileStream.Length];
        try
        {
            pFileStream.Read(pReadByte, 0, pReadByte.Length);
            pFileStream.Seek(0, SeekOrigin.Begin);    //将文件指针设置到文件开
            return pReadByte;
        }
        catch
        {
            // If Read throws, the array already allocated is returned as it is; finally closes the
            // stream in both cases.
            return pReadByte;
        }
        finally
        {
            if (pFileStream != null)

                pFileStream.Close();
        }
    }
    //使用 本人id生成的命名一定要先考虑到隐私
    public string GetAudioName(ulong id)
    {
        // For id 42 this gives audio_42.amr; the overload below adds the time, giving
        // audio_42_7.amr for time 7.
        return "audio_" + id.ToString() + ".amr";
    }
    public string GetAudioName(ulong id, long time)
    {
        return "audio_" + id + "_" + time + ".amr";
    }
    #endregion
    #region 缓存GC
    private void CacheTexture(string nameurl, Texture2D tex)
    {
        // Only textures narrower than 200 pixels are cached; wider ones are loaded again from disk
        // or network on each request.
        if (tex.width < 200)//只缓存大小小于200的
        {
            if (!CacheDic.ContainsKey(nameurl))
            {
                // Eviction is first in, first out: once 32 names are held, the oldest is dropped
                // before the new one is added, so the cache tops out at 32, and reading an entry
                // does not make it newer.
                if (CacheQueue.Count > 31)
                {
                    string removeurl = CacheQueue.Dequeue();
                    CacheDic.Remove(removeurl);
                }
                CacheDic.Add(nameurl, tex);
                CacheQueue.Enqueue(nameurl);
            }

        }
    }

    private Texture2D GetCacheTexture(string nameurl)
    {
        if (CacheDic.ContainsKey(nameurl))
        {
            return CacheDic[nameurl];
        }
        return null;
    }

    private static bool IsUnderFolder(string folder, string path)
    {
        try
        {
            // Both paths are made absolute, which resolves .. segments, and the folder gets
            // exactly one trailing separator so a sibling such as Photo2 does not count as inside
            // Photo.
            string root = Path.GetFullPath(folder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            // Example: folder /c/Photo with path /c/Photo/../x.png resolves to /c/x.png, which
            // does not start with /c/Photo/, so the result is false.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            // Any path error, such as invalid characters or a null path, counts as outside the
            // folder.
            return false;
        }
    }
    #endregion

    #region 战队自定义Icon
    /// <summary>
    /// 小ICON处理 1~10是系统自带旗子
    /// </summary>
    /// <param name="id"></param>
    /// <param name="onok"></param>

    private void GetZhanduiDiyIcon(int id, Action<Texture2D> onok)
    {
        // Composed icons are cached under their full encoded id.
        if (ZhanDuiIconDic.ContainsKey(id))
        {
            onok(ZhanDuiIconDic[id]);//缓存
            return;
        }
        //切换图片颜色　
        //图案ID * 1000000 + 背景色ID * 1000 + 前景色ID
        var cacheId = id;
        // Decoding example: 2003005 gives template 2 and remainder 3005, which splits into 3, the
        // index into ZhanDuiFrontColor, and 5, the index into ZhanDuiBackColor.
        var imgID = id / 1000000;
        id = id % 1000000;
        var bgcid = id / 1000;
        var facid = id % 1000;
        var back = ResManager.GetResouse<Texture2D>("ZDDIY" + imgID);

        // RGB24 has no alpha channel, so the blended result is stored fully opaque.
        var tex = new Texture2D(back.width, back.height, TextureFormat.RGB24, false);
        Color[] pixs = back.GetPixels();
        for (int i = 0; i < pixs.Length; i++)
        {
            // Each template pixel is tinted by the front colour and then blended over the back
            // colour by the tinted pixel's alpha: opaque parts keep the tint and transparent parts
            // show the back colour.
            pixs[i] = pixs[i] * GameData.ZhanDuiFrontColor[bgcid];
            pixs[i] = pixs[i].a * pixs[i] + (1 - pixs[i].a) * GameData.ZhanDuiBackColor[facid];
        }

        tex.SetPixels(pixs);
        tex.Apply();
        onok(tex);
        if (!ZhanDuiIconDic.ContainsKey(cacheId))
        {
            ZhanDuiIconDic.Add(cacheId, tex);
            ZhanDuiIconQueue.Enqueue(cacheId);
        }
        // Trimming runs after the add, so at most 30 composed icons stay cached, and the oldest
        // goes first.
        if (ZhanDuiIconQueue.Count > 30)
        {
            var remove = ZhanDuiIconQueue.Dequeue();
            ZhanDuiIconDic.Remove(remove);
        }
    }

    #endregion

    /// <summary>
    /// Cache of composed team icons; ZhanDuiIconQueue holds the same ids in insertion order for
    /// eviction.
    /// </summary>
    private Dictionary<int, Texture2D> ZhanDuiIconDic = new Dictionary<int, Texture2D>();
    private Queue<int> ZhanDuiIconQueue = new Queue<int>();
}
