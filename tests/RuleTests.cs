/*
 * Exercises database updates, bundle downloads, queued server replies, the game clock, tutorial
 * steps and text lookup, each against a freshly reset engine from SceneTest. The bundle test
 * publishes a source folder to a server folder and runs the updater three times, reading what it
 * fetched in between. The reply, clock and tutorial tests advance the engine frame by frame to
 * show when effects become visible.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AssetBundles;
using LitJson;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    [Fact]
    public void UpdateDBBindsItsValues()
    {
        Singleton.Instance.InitDB();
        Singleton.Instance.DBH.Execute("INSERT INTO base_charge (id, fpid, name) VALUES (1, 'a', 'old'), (2, 'b', 'old')");
        // The name holds quotes and SQL text. The next asserts read it back verbatim and find both
        // rows still there, so UpdateDB must bind the values rather than splice them into the
        // statement.
        Singleton.Instance.DBH.UpdateDB("base_charge", new Hashtable { { "name", "it's'); DROP TABLE base_charge; --" }, { "price", 2.5f } }, "id=1");
        // The condition "1" matches every row. Sorting by id descending puts the untouched id 2
        // first and the updated id 1 at index 1.
        List<Base_charge> rows = Singleton.Instance.DBH.SelectDB<Base_charge>("base_charge", "1", "ORDER BY id DESC");
        Assert.Equal(new[] { "old", "it's'); DROP TABLE base_charge; --" }, rows.ConvertAll(r => r.name));
        Assert.Equal(2.5f, rows[1].price);
        // No row has fpid 'c', so SelectFirstDB returns null instead of throwing.
        Assert.Null(Singleton.Instance.DBH.SelectFirstDB<Base_charge>("base_charge", "fpid='c'", string.Empty));
    }

    [Fact]
    public void OnlyBundlesWhoseHashChangedAreDownloaded()
    {
        // Each subfolder of source becomes one bundle named after it, so "a" holds x.txt and "b"
        // holds y.txt.
        string source = Path.Combine(folder, "source"), server = Path.Combine(folder, "server");
        Directory.CreateDirectory(Path.Combine(source, "a"));
        Directory.CreateDirectory(Path.Combine(source, "b"));
        File.WriteAllText(Path.Combine(source, "a", "x.txt"), "one");
        File.WriteAllText(Path.Combine(source, "b", "y.txt"), "two");
        string url = BundleServer.Publish(source, server);
        List<string> fetched = new List<string>();
        // Each run builds a new updater, so results depend only on the cache and the published
        // hashes. It records the net download size, or "none" when nothing was fetched.
        System.Action load = () =>
        {
            AssetBundleUpdate update = new GameObject("update").AddComponent<AssetBundleUpdate>();
            update.downloadURL = url;
            bool done = false;
            update.OnDownloadCompleted += (u, names, key) => done = true;
            // Two frames let the updater start before LoadAssets is called.
            EngineHost.Frame();
            EngineHost.Frame();
            // The list repeats "a" and names a bundle that is not published. The run must still
            // complete.
            update.LoadAssets(new[] { "a", "b", "a", "missing" }, "k");
            RunUntil(() => done);
            fetched.Add(update.totalNetDownloadSize > 0 ? update.totalNetDownloadSize.ToString() : "none");
        };
        load();
        Assert.Equal(File.ReadAllBytes(Path.Combine(server, "a")), File.ReadAllBytes(Path.Combine(AssetBundleUpdate.CachePath, "a")));
        // Publishing unchanged sources keeps the hashes, so the second run finds nothing to fetch.
        BundleServer.Publish(source, server);
        EngineHost.Reset();
        load();
        Assert.Equal("none", fetched[1]);

        File.WriteAllText(Path.Combine(source, "b", "y.txt"), "three");
        BundleServer.Publish(source, server);
        // Only b's content changes. Deleting the cached a does not bring it back, because the
        // third run fetches exactly b's size and a stays absent.
        File.Delete(Path.Combine(AssetBundleUpdate.CachePath, "a"));
        EngineHost.Reset();
        load();
        Assert.Equal(new FileInfo(Path.Combine(server, "b")).Length.ToString(), fetched[2]);
        Assert.False(File.Exists(Path.Combine(AssetBundleUpdate.CachePath, "a")));
        LoadManager.Instance.Init();
        LoadManager.LoadAssetBundle(new[] { "b" }, "k", null, null, null);
        Assert.Equal("three", LoadManager.GetBundleAsset<TextAsset>("b", "y").text);
        // x.txt lives in bundle a, so asking bundle b for "x" yields null.
        Assert.Null(LoadManager.GetBundleAsset<TextAsset>("b", "x"));
    }

    [Fact]
    public void RepliesReachTheirOwnCallbacksOnALaterFrame()
    {
        using (GameServer server = new GameServer())
        {
            SocketController.port = server.port;
            List<string> answers = new List<string>();
            foreach (int type in new[] { 0, 1 })
            {
                JsonData data = new JsonData();
                data["type"] = type;
                data["isComplete"] = 1;
                // Two calls to the same api with different types must each reach their own
                // callback. The next line adds an unknown api.
                SocketController.api("ADS.subNum", data, jd => answers.Add(type + ":" + jd["num"]));
            }
            SocketController.api("No.such", new JsonData(), jd => answers.Add((string)jd["err"]));
            // Replies are only delivered when a frame runs, never inside api itself.
            Assert.Empty(answers);
            EngineHost.Frame();
            // Replies come back in request order. The unknown api answers with an err field
            // instead of num.
            Assert.Equal(new[] { "0:" + GameServer.GoldReward, "1:" + GameServer.ActionReward, "unknown api No.such" }, answers);
        }
    }

    [Fact]
    public void TheServerClockTicksEachGameSecond()
    {
        Add<TimerGlobal>("timer");
        long start = TimerGlobal.SEVER_TIME;
        int ticks = 0;
        TimerGlobal.single.onTimerSecond += o => ticks++;
        // After 2.5 unscaled seconds at normal speed, two whole seconds have ticked.
        EngineHost.Run(2.5f);
        Time.timeScale = 0;
        // With timeScale 0, three more seconds add no ticks, so the clock follows game time and
        // SEVER_TIME advances by 2 in total.
        EngineHost.Run(3);
        Assert.Equal(2, ticks);
        Assert.Equal(start + 2, TimerGlobal.SEVER_TIME);
    }

    [Fact]
    public void TutorialStepsComeInOrder()
    {
        TeachManager teach = Add<TeachManager>("teach");
        GameObject container = Child(Child(teach.gameObject, "Canvas_Teach"), "container");
        GameObject parent = new GameObject("parent"), target = Child(parent, "target");
        // Finishing BtnCloseGold hides the teach layer and makes BtnWatchADS the next step.
        TeachManager.doMission(TeachManager.BtnCloseGold, target);
        TeachManager.finshMission(TeachManager.BtnCloseGold);
        Assert.False(TeachManager.TeachLayer.activeSelf);
        Assert.True(TeachManager.isNextMy(TeachManager.BtnWatchADS));

        TeachManager.doMission(TeachManager.BtnWatchADS, target);
        // During a step, the target is reparented under the teach container. Finishing the step
        // puts it back under its own parent.
        Assert.Same(container.transform, target.transform.parent);
        TeachManager.finshMission(TeachManager.BtnWatchADS);
        Assert.Same(parent.transform, target.transform.parent);
        Assert.True(TeachManager.TeachLayer.activeSelf);
        // After BtnWatchADS the layer shows again for BtnCloseGold. Finishing that step hides the
        // layer and leaves neither step pending.
        TeachManager.finshMission(TeachManager.BtnCloseGold);
        Assert.False(TeachManager.TeachLayer.activeSelf);
        Assert.False(TeachManager.isNextMy(TeachManager.BtnWatchADS) || TeachManager.isNextMy(TeachManager.BtnCloseGold));
    }

    [Fact]
    public void LanguageFormatsItsTextsAndFallsBackToTheKey()
    {
        LoadManager.Instance.Init();
        // Before the language bundle is loaded, a lookup returns the key itself.
        Assert.Equal("gold", Language.Get("gold"));
        LoadBundles("language");
        // The argument 12 is formatted into the text looked up for "BtnBuyType.1".
        Assert.Equal("Unlocks at level 12", Language.Get("BtnBuyType.1", 12));
        Assert.Equal("no.such.key", Language.Get("no.such.key"));
    }
}
