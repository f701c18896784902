/*
 * Runs the logo scene end to end against bundles published to a folder that acts as the server,
 * covering download, caching, retry and quit. Start clears LogoScript.isOk, publishes the bundles,
 * or a given source folder, into server and builds the scene. It keeps the AssetBundleUpdate so
 * tests can read its progress and testing UI, and each test then runs frames until a condition
 * holds. Failures are made by moving a bundle or the whole server folder away and later back.
 */
using System.IO;
using AssetBundles;
using UnityEngine;
using Xunit;

public class LogoTests : SceneTest
{
    string server;
    AssetBundleUpdate update;

    void Start(string source = null)
    {
        LogoScript.isOk = false;
        server = Path.Combine(folder, "server");
        update = Program.BuildLogoScene(BundleServer.Publish(source ?? Bundles, server));
    }

    [Fact]
    public void StartDownloadsAndLoadsTheBundlesThenACachedStartDownloadsNothing()
    {
        Start();
        RunUntil(() => LogoScript.isOk);
        Assert.Equal("Sign in", Language.Get("loginPanel.1"));
        Assert.NotNull(Func.getResourcesImage("icon/cost/gold1"));
        Assert.NotNull(Singleton.Instance.DBH.SelectDB<Base_skill>("base_skill", "1", string.Empty));
        Assert.Equal(1f, update.netProgress);

        // After the reset the bundles are already cached, so the second start must not create the
        // testing UI.
        EngineHost.Reset();
        Start();
        RunUntil(() => LogoScript.isOk);
        Assert.Null(update.testingUI);
        Assert.Equal("Gold", Language.Get("GoldCell.1"));
    }

    [Fact]
    public void CancellingTheCarrierNetworkPromptQuits()
    {
        string source = Path.Combine(folder, "source");
        foreach (string file in Directory.GetFiles(Bundles, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(source, Path.GetRelativePath(Bundles, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // 3 << 20 = 3,145,728 bytes of seeded random data go into an extra folder so that, with
        // carrier reachability set, the update shows its traffic prompt.
        byte[] large = new byte[3 << 20];
        new System.Random(1).NextBytes(large);
        Directory.CreateDirectory(Path.Combine(source, "big"));
        File.WriteAllBytes(Path.Combine(source, "big", "big.bin"), large);
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Start(source);

        RunUntil(() => update.testingUI && update.testingUI.downloadTipInfo.text.Contains("traffic"));
        // A second later no download has started, because the prompt is still waiting.
        EngineHost.Run(1);
        Assert.False(update.isInNetDoloading);
        update.testingUI.ClickCancel();
        RunUntil(() => EngineHost.quitRequested);
        Assert.False(LogoScript.isOk);
        // Cancelling must quit without the large bundle reaching the cache.
        Assert.False(File.Exists(Path.Combine(AssetBundleUpdate.CachePath, "big")));
    }

    [Fact]
    public void AFailedBundleIsDownloadedAgainFromTheTip()
    {
        Start();
        // With the language bundle gone, its download fails, and the tip then has no close button,
        // so OK is the only way on.
        File.Move(Path.Combine(server, "language"), Path.Combine(folder, "language"));
        RunUntil(() => Shown<TipPanel>("tipPanel") != null);
        EngineHost.Run(1);
        Assert.False(LogoScript.isOk);
        Assert.False(Shown<TipPanel>("tipPanel").btnClose.activeSelf);

        File.Move(Path.Combine(folder, "language"), Path.Combine(server, "language"));
        Shown<TipPanel>("tipPanel").ClickOK();
        RunUntil(() => LogoScript.isOk);
        Assert.Equal("Sign in", Language.Get("loginPanel.1"));
    }

    [Fact]
    public void AnUnreachableServerIsTriedFiveTimesThenTheTipTriesAgain()
    {
        Start();
        Directory.Move(server, server + ".away");
        RunUntil(() => Shown<TipPanel>("tipPanel") != null);
        // The connect counter stops at 5 and does not grow while the tip waits.
        Assert.Equal(5, Field<int>(GameObject.Find("Logo").GetComponent<LogoScript>(), "connect"));
        Assert.StartsWith("Failed to connect", Shown<TipPanel>("tipPanel").txtTip.text);
        EngineHost.Run(2);
        Assert.Equal(5, Field<int>(GameObject.Find("Logo").GetComponent<LogoScript>(), "connect"));

        Directory.Move(server + ".away", server);
        Shown<TipPanel>("tipPanel").ClickOK();
        RunUntil(() => LogoScript.isOk);
    }
}
