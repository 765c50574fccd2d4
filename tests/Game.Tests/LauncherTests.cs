/*
 * Each test runs the program through Harness against the resource server and steps frames until
 * the game assembly loads from bytes, or until the loading screen gives up. It then checks the
 * cache against the served files and counts the requests the server logged for each file. Files
 * are changed or deleted after StartServer, so they stay listed but serve other bytes or 404.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Reads the module version id from the file's metadata without loading the assembly, so it can
    /// be compared with the loaded game's id.
    /// </summary>
    private static Guid Mvid(string file)
    {
        using (PEReader pe = new PEReader(File.OpenRead(file)))
        {
            MetadataReader md = pe.GetMetadataReader();
            return md.GetGuid(md.GetModuleDefinition().Mvid);
        }
    }

    /// <summary>
    /// Matches the request path /res/ followed by the name and an underscore.
    /// </summary>
    private static int Fetches(Harness h, string name)
    {
        return h.Server.Requests.Count(r => r.StartsWith("GET /res/" + name + "_"));
    }

    [Fact]
    public void Launch_DownloadsCommonIntoCacheAndLoadsServedGame()
    {
        using (Harness h = new Harness())
        {
            h.StartServer();
            h.Start();
            Assert.True(h.StepUntil(() => h.Game != null));

            string dll = Path.Combine(h.Served, "common/data/Assembly-CSharp.dll");
            // Proves that the loaded game is the served dll and not some other copy.
            Assert.Equal(Mvid(dll), h.Game.ManifestModule.ModuleVersionId);
            foreach (string file in Directory.GetFiles(Path.Combine(h.Served, "common"), "*", SearchOption.AllDirectories))
            {
                // Backslashes become slashes so that on Windows the name matches the request path.
                string name = Path.GetRelativePath(h.Served, file).Replace('\\', '/');
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(h.Cache, name)));
                // A file that arrives intact is fetched exactly once.
                Assert.Equal(1, Fetches(h, name));
            }
        }
    }

    [Fact]
    public void SecondStart_FindsNothingToDownload()
    {
        using (Harness h = new Harness())
        {
            h.StartServer();
            h.Start();
            Assert.True(h.StepUntil(() => h.Game != null));

            // Cleared so that only the second start's requests are counted.
            h.Server.ClearRequests();
            h.Start();
            Assert.True(h.StepUntil(() => h.Game != null));
            Assert.NotEmpty(h.Server.Requests);
            // With the cache already filled by the first start, the only requests left are for the
            // version list.
            Assert.All(h.Server.Requests, r => Assert.StartsWith("GET /res/ver.txt?", r));
        }
    }

    [Fact]
    public void FileChangedOnServer_BaseCheckDownLoadFetchesItAgain()
    {
        using (Harness h = new Harness())
        {
            string name = "common/config/LauncherTest.xml";
            string file = Path.Combine(h.Served, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<Config/>");
            h.StartServer();
            // Written after StartServer, so the bytes served differ from what the server lists.
            File.WriteAllText(file, "<Config>changed after the version list</Config>");
            h.Start();
            Assert.True(h.StepUntil(() => h.Game != null));

            // Once by LoadingUIManager, then once in each of BaseCheckDownLoad's two passes, as the hash stays wrong.
            Assert.Equal(3, Fetches(h, name));
            // The retries fetch only the mismatched file, not the ones that arrived intact.
            Assert.Equal(1, Fetches(h, "common/data/Assembly-CSharp.dll"));
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(h.Cache, name)));
        }
    }

    [Fact]
    public void TwoFilesMissingOnServer_EachRoundRetriesOnce_AndTheGameLoadsOnce()
    {
        using (Harness h = new Harness())
        {
            string[] names = { "common/config/LauncherTestA.xml", "common/config/LauncherTestB.xml" };
            foreach (string name in names)
            {
                File.WriteAllText(Path.Combine(h.Served, name), "<Config/>");
            }
            h.StartServer();
            foreach (string name in names)
            {
                File.Delete(Path.Combine(h.Served, name)); // listed, but 404 from now on
            }
            h.Start();
            Assert.True(h.StepUntil(() => h.Game != null));
            // Sixty more frames show that no further fetches start and no second load happens.
            h.StepUntil(() => false, 60);

            // Both fail in each round, yet each round retries once: LoadingUIManager's seven rounds (index 0 to 6),
            // then BaseCheckDownLoad's two passes; and the game is loaded once.
            Assert.All(names, name => Assert.Equal(9, Fetches(h, name)));
            // A second load would add a second GameData component to the driver object.
            Assert.Single(h.DriverObject.GetComponents<UnityEngine.Component>(), c => c.GetType().Name == "GameData");
        }
    }

    [Fact]
    public void UnreachableServer_ShowsConnectFailedAfterItsRetries()
    {
        using (Harness h = new Harness())
        {
            h.StartServer();
            string url = h.Resources.Url;
            h.Server.Stop();
            // The URL points to the stopped server, so every request fails.
            h.Start(url);
            Assert.True(h.StepUntil(() => LoadingUIManager.instance != null && LoadingUIManager.instance.loadingState.text == "Connect to the server failed!"));

            // An index of 7 means that all seven rounds, 0 to 6, were tried.
            Assert.Equal(7, (int)typeof(LoadingUIManager).GetField("index", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LoadingUIManager.instance));
            // Extra frames show that the failure is final: no game is loaded and nothing is
            // cached.
            h.StepUntil(() => false, 60);
            Assert.Null(h.Game);
            Assert.False(File.Exists(Path.Combine(h.Cache, "common/data/Assembly-CSharp.dll")));
        }
    }
}
