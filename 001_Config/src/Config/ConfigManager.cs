/*
 * Loads a fixed set of configuration table types, each registered under its static urlKey, by
 * reading one text asset per key from the config bundle. Each text is parsed into XML in a queued
 * action, and its Config root is handed to the type's static Parse in a background task. A shared
 * counter, decremented under a lock, tracks outstanding tables. When it reaches zero, the main
 * thread sets up the icon, sound and chat helpers and then runs the caller's callback once. Parse
 * must finish before the typed lookups return table data.
 */
using System.Xml;
using System.Collections.Generic;
using Config.ConfigObj;
using System;
using System.Reflection;
using UnityEngine;

namespace Config
{
    public class ConfigManager
    {
        private ConfigManager()
        {
        }
        private static ConfigManager _instance;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public static ConfigManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ConfigManager();
                return _instance;
            }
        }
        /// <summary>
        /// Maps each type's urlKey, which is also the resource name in the bundle, to its config
        /// type; rebuilt on every call to Parse.
        /// </summary>
        private Dictionary<string, Type> types;
        private Action OnParseOk;
        /// <summary>
        /// Starts at types.Count and reaches zero only after every background parse has finished.
        /// </summary>
        int TotalCount = 0;           //异步加载集合总数
        void InitConfig()
        {
            types = new Dictionary<string, Type>();
            RegType<IconConfig>();
            RegType<ShareConfig>();
            RegType<unsafeconfig>();
            RegType<GameConfig>();
            RegType<NameConfig>();
            RegType<LanguageConfig>();
            RegType<ChampinConfig>();
            RegType<LevelConfig>();
            RegType<TrendsConfig>();
            RegType<AttentionTalkConfig>();
            RegType<ServerConfig>();
            RegType<CountryConfig>();
            RegType<CityConfig>();
            RegType<ShopConfig>();
            RegType<HonorConfig>();
            RegType<ErrMsgConfig>();
            RegType<WenJuanConfig>();
            RegType<VIPConfig>();
            RegType<CheckinConfig>();
            RegType<SystemHelperConfig>();
            RegType<PreviewConfig>();
            RegType<SoundConfig>();
            RegType<LadderConfig>();

        }
        /// <summary>
        /// A null onParseOk keeps whatever callback was stored earlier.
        /// </summary>
        public void Parse(Action onParseOk)
        {
            if (onParseOk != null)
                OnParseOk = onParseOk;

            InitConfig();

            TotalCount = types.Count;

            foreach (var keyValue in types)
            {
                //主线程加载
                var curkv = keyValue;
                // curkv is a per-iteration copy, because the lambdas run later and older C#
                // compilers share one foreach variable across all iterations.
                Loom.QueueOnOneAction(() => {
                    try
                    {
                        var xmlStr = ResManager.GetResouse<TextAsset>(curkv.Key.ToString(), ResManager.ConfigAssetBundle);

                        if (xmlStr != null)
                        {
                            var xmldoc = new XmlDocument();
                            // With no resolver, XmlDocument does not fetch external DTDs or
                            // entities while loading.
                            xmldoc.XmlResolver = null;
                            xmldoc.LoadXml(xmlStr.text);

                            Loom.RunAsync(() => {
                                try
                                {
                                    var root = xmldoc.SelectSingleNode("Config");
                                    // The null target means each registered type needs a public
                                    // static Parse that takes the root node; any exception here is
                                    // only logged.
                                    curkv.Value.GetMethod("Parse").Invoke(null, new object[] { root });
                                }
                                catch (Exception e)
                                {
                                    Loom.QueueOnMainThread(() =>
                                    {
                                        Debug.LogError(curkv.Key + e.Message);
                                    });
                                }

                                // The countdown runs whether the parse succeeded or threw, so one
                                // bad table still lets completion fire. For example, with 22
                                // registered types, the 22nd decrement reaches 0.
                                CountDownOne();
                            });
                        }
                        else
                        {
                            Debug.LogError("无法找到" + curkv.Key.ToString());
                            CountDownOne();
                        }

                    }
                    catch (Exception e)
                    {
                        CountDownOne();
                        // The exception is rethrown only when a BuglyScripts component is on the
                        // driver's object; otherwise it is swallowed.
                        if (Driver.Instance.gameObject.GetComponent<BuglyScripts>() != null)
                        {
                            throw new Exception(keyValue.Key.ToString() + " Parse Error!" + e);
                        }
                    }
                }, false);

            }
            ReportTool.SendGameStep(6);
        }

        private void SetTypeStr(string url, string xmlStr)
        {
            // Keys are matched by file name without extension and ignoring case; for example,
            // "x/y/Table.xml" gives "Table".
            var urlArr = url.Split('/');
            var fileName = urlArr[urlArr.Length - 1];
            var searchKey = fileName.Split('.')[0];

            foreach (KeyValuePair<string, Type> keyValue in types)
            {
                if (keyValue.Key.ToLower() == searchKey.ToLower())
                {
                    Debuger.Log("处理xml: " + searchKey.ToLower());

                    var xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(xmlStr);

                    var root = xmldoc.SelectSingleNode("Config");
                    keyValue.Value.GetMethod("Parse").Invoke(null, new object[] { root });
                }
            }
        }

        /// <summary>
        /// Runs only from the completion path in Parse, after all table parses have counted down
        /// and before the caller's callback.
        /// </summary>
        private void onFinishLoad()
        {
            #region CheckIcon
            CheckIcon.Instance.Init();
            #endregion

            #region SoundData
            SoundData.Instance.Init();
            #endregion

            #region TalkTool
            TalkTool.Instance.Init();
            #endregion

        }

        private void CountDownOne()
        {
            lock (this)
            {
                TotalCount--;

                if (TotalCount <= 0)
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        onFinishLoad();
                        if (OnParseOk != null)
                        {
                            OnParseOk();
                            // Cleared after the call so the callback runs at
                            // most once per stored value.
                            OnParseOk = null;
                        }
                    });
                }
            }
        }

        void RegType<T>()
        {
            Type type = typeof(T);
            // Reads the public static urlKey field through reflection; if the field is missing,
            // GetField returns null and this line throws. A repeated key makes Dictionary.Add
            // throw.
            var url = type.GetField("urlKey").GetValue(null) as string;
            types.Add(url, type);
        }

        /// <summary>
        /// These lookups forward to each type's static Get and reflect whatever its Parse has
        /// filled in.
        /// </summary>
        public IconConfig GetIconConfig(int id) { return IconConfig.Get(id); }
        public ShareConfig GetShareConfig(int id) { return ShareConfig.Get(id); }
        public SoundConfig GetSoundConfig(int id) { return SoundConfig.Get(id); }
        public GameConfig GetGameConfig(string type) { return GameConfig.Get(type); }
        public NameConfig GetNameConfig(string type) { return NameConfig.Get(type); }
        public ChampinConfig GetChampinConfig(int id) { return ChampinConfig.Get(id); }
        public TrendsConfig GetTrendsConfig(int id) { return TrendsConfig.Get(id); }
        public AttentionTalkConfig GetAttentionTalkConfig(int id) { return AttentionTalkConfig.Get(id); }
        public ServerConfig GetServerConfig(string key) { return ServerConfig.Get(key); }
        public CityConfig GetCityConfig(int id) { return CityConfig.Get(id); }
        public CountryConfig GetCountryConfig(int id) { return CountryConfig.Get(id); }
    }
}
