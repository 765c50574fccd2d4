using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Config;
using Config.ConfigObj;
using UnityEngine;
using Xunit;

// The config tables load from the shipped data the way GameData.LoadResFile starts them.
public class ConfigTests
{
    /// <summary>
    /// Holds the texts of Error and Exception logs from this test's Load. xUnit builds a new
    /// instance of the class for each test, so every test starts with an empty list.
    /// </summary>
    private readonly List<string> errors = new List<string>();

    /// <summary>
    /// Walks up from the test binaries' directory and returns the first ancestor that has a
    /// 001_Config/config folder.
    /// </summary>
    private static string ShippedConfig()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "001_Config", "config")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "001_Config", "config");
    }

    // Caches the shipped tables where the launcher leaves them (common/config), lets the caller
    // change one, then runs ResManager.LoadRes and ConfigManager.Parse and steps frames until the
    // callback ran.
    private void Load(Action<string> change = null)
    {
        // Each call gets a new GUID-named root, so tables cached by one test are never seen by
        // another.
        Engine.Reset(Path.Combine(Path.GetTempPath(), "config-tests-" + Guid.NewGuid().ToString("N")));
        string cached = Path.Combine(ResmgrNative.Instance.cacheurl, "common/config");
        Directory.CreateDirectory(cached);
        // Only the *.xml tables are copied, and the change callback edits these copies, so the
        // shipped data stays as it is.
        foreach (string file in Directory.GetFiles(ShippedConfig(), "*.xml"))
        {
            File.Copy(file, Path.Combine(cached, Path.GetFileName(file)));
        }
        if (change != null)
        {
            change(cached);
        }
        // The program parses once; a test run parses again, so the helpers that keep what they
        // loaded start afresh.
        typeof(CheckIcon).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ShopConfig.EquipTypeDictionary.Clear();
        ShopConfig.EquipLevelDic.Clear();
        ShopConfig.ColorTypeDictionary.Clear();
        ShopConfig.MushroomList.Clear();
        ShopConfig.MushroomDic.Clear();
        PreviewConfig.PreviewDic.Clear();
        PreviewConfig.ForceShowDic.Clear();
        // The lock guards the list in case log callbacks arrive off the thread that runs Load.
        Application.RegisterLogCallback((text, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                lock (errors) { errors.Add(text); }
            }
        });

        bool parsed = false, resOk = false;
        // The first callback sets resOk, and the second starts the parse, whose own callback sets
        // parsed. The loop below waits on parsed alone.
        ResManager.LoadRes(() => resOk = true, () => ConfigManager.Instance.Parse(() => parsed = true));
        Stopwatch watch = Stopwatch.StartNew();
        // If parsed is still false after 20 seconds of frames, the assertion below fails and lists
        // every error collected.
        while (!parsed && watch.Elapsed < TimeSpan.FromSeconds(20))
        {
            Engine.Frame();
        }
        // Unhooks the callback, so logs written after loading do not land in errors.
        Application.RegisterLogCallback(null);
        Assert.True(resOk);
        Assert.True(parsed, "ConfigManager.Parse never called back; errors: " + string.Join(" | ", errors));
    }

    [Fact]
    public void ParseFillsEveryTableFromTheShippedData()
    {
        Load();

        Assert.Empty(errors);
        Assert.Equal("0", ConfigManager.Instance.GetGameConfig("Bugly").Key);
        ServerConfig server = Assert.Single(ServerConfig.Get().Values);
        foreach (string url in new[] { server.account, server.sns, server.game, server.pay, server.upload, server.download })
        {
            Assert.StartsWith("http://127.0.0.1:", url);
        }
        Assert.Equal("Err7", ErrMsgConfig.Get(7).Pop);
        Assert.Equal(6, ShopConfig.getEquip(6011).EquipType);
        Assert.Equal(10, ShopConfig.getEquip(6011).Formula[7011]);
        Assert.Same(ShopConfig.getEquip(6011), ShopConfig.EquipLevelDic[601][1]);
        Assert.Equal(2, ShopConfig.MonthCardInfo.Type);
        List<CheckinMonth> months = CheckinConfig.CheckinYearDic[2026];
        Assert.Equal(31, months.Find(m => m.Month == 12).Days.Count);
        Assert.Equal(30, LadderConfig.Get(1, 10).Stars);
        foreach (string rule in new[] { "CreateZhanDuiLevel", "MengXinYaoQingLevel", "FlashUnlockLevel", "DanMuMaxLevel" })
        {
            Assert.True(LevelConfig.Get().ContainsKey(int.Parse(GameConfig.Get(rule).Key)), rule); // every level a rule names
        }
        Assert.Equal(3, PlayerLevelConfig.Get(3).Level);
        Assert.Equal(5u, VIPConfig.GetVIPMaxLevel());
        Assert.Equal(2u, VIPConfig.GetNextLevel(1, 50, 100));
        Assert.Equal(8002, VIPConfig.GetChestPurchase(7).treasurechest);
        Assert.Equal(2, WenJuanConfig.Get().Count);
        Assert.Equal(1, CheckIcon.Instance.CheckIconWithName("Big Bubble"));
        Assert.NotNull(SystemHelperConfig.Get(1));
        Assert.NotNull(SoundConfig.Get(1));
    }

    // Load itself asserts that loading completes: a table missing from the bundle or not XML at all counts down too.
    [Fact]
    public void ATableThatFailsToParseIsLoggedAndTheRestLoad()
    {
        // Three failures at once: an Id that is not a number, a missing table, and a file that is
        // not XML. Load must still reach the parse callback.
        Load(cached =>
        {
            File.WriteAllText(Path.Combine(cached, "ErrMsgConfig.xml"), "<Config><x Id=\"seven\" Pop=\"Err7\"/></Config>");
            File.Delete(Path.Combine(cached, "WenJuanConfig.xml"));
            File.WriteAllText(Path.Combine(cached, "HonorConfig.xml"), "not xml");
        });

        // A table whose rows fail to parse is logged with its name first, while a missing table is
        // logged with its name last.
        Assert.Contains(errors, e => e.StartsWith("ErrMsgConfig"));
        Assert.Contains(errors, e => e.EndsWith("WenJuanConfig"));
        // Row 7 did not load, because its Id "seven" failed to parse.
        Assert.Null(ErrMsgConfig.Get(7));
        Assert.Equal("0", GameConfig.Get("Bugly").Key);
        Assert.NotNull(LanguageConfig.Get("Err7"));
    }

    [Fact]
    public void TextFallsBackToEnglishWhenTheSystemLanguageHasNoColumn()
    {
        Load();
        SystemLanguage before = LanguageManager.currLanguage;
        try
        {
            // Chinese has its own column in the table. ChineseSimplified has none, so the next
            // line falls back to the English text.
            LanguageManager.currLanguage = SystemLanguage.Chinese;
            Assert.Equal("本地服务器", LanguageManager.GetLanguage("LocalServer"));
            LanguageManager.currLanguage = SystemLanguage.ChineseSimplified;
            Assert.Equal("Local server", LanguageManager.GetLanguage("LocalServer"));
            Assert.Equal("Level 3", LanguageManager.GetLanguage(7928, 3));
            // An unknown key comes back as the key itself.
            Assert.Equal("no-such-key", LanguageManager.GetLanguage("no-such-key"));
        }
        finally
        {
            // The language is a static, so it is put back for the tests that run later in the same
            // process.
            LanguageManager.currLanguage = before;
        }
    }

    [Fact]
    public void UnsafeWordsAreFoundAndMaskedInAName()
    {
        Load();

        Assert.True(unsafeconfig.CheckTextSafe("Bubble"));
        Assert.False(unsafeconfig.CheckTextSafe("BigFUCKer"));
        // Each letter of the matched word becomes one asterisk: "FUCK" turns into "****", and the
        // rest of the name stays.
        Assert.Equal("Big****er", unsafeconfig.ReplaceUnSafeText("BigFUCKer"));
    }
}
