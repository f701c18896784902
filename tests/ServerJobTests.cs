/*
 * Runs reward flows against a local GameServer: ads for action points or gold, the wait that ends
 * in a reduced reward when no ad is ready, share callbacks and an unreachable server. The
 * constructor points SocketController at the server, loads the language and cost-icon bundles and
 * adds the timer, sound and ads objects. It also seeds the ad counters and copy data. Each test
 * waits for the PanelGetPrize prefab and reads its texts, while Dispose stops the server.
 */
using com.xl.starads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerJobTests : SceneTest, System.IDisposable
{
    readonly GameServer server = new GameServer();
    readonly StarADS ads;

    public ServerJobTests()
    {
        SocketController.port = server.port;
        LoadBundles("language", "icon/cost");
        Add<TimerGlobal>("timer");
        Add<SoundManage>("sound");
        ads = Add<StarADS>("ads");
        ads.gameObject.AddComponent<AdsGoogle>();
        DataPort.ads.queueNotSort.Clear();
        // A single ads row with action and gold counters gives the cells a current state to show.
        DataPort.ads.queueNotSort.Add(new User_ads { actionNum = 3, goldNum = 5 });
        DataPort.copy.list = new System.Collections.Generic.List<int> { 1 };
    }

    public void Dispose() { server.Dispose(); }

    static T Cell<T, TButton>(out TButton button) where T : Component where TButton : Component
    {
        T cell = Add<T>("cell");
        Text timeCD = Child(cell.gameObject, "timeCD").AddComponent<Text>();
        // The cells read timeCD and baseCostGet from private fields. The cost entry carries the
        // gold amounts that GoldCell shows, so 1000 appears as "1K gold".
        SetField(cell, "timeCD", timeCD);
        SetField(cell, "baseCostGet", new Base_costGet { id = 4, get = "1000,2000" });
        button = Child(cell.gameObject, "button").AddComponent<TButton>();
        return cell;
    }

    static PanelGetPrize Prize() { return Shown<PanelGetPrize>("panelGetPrize"); }

    [Fact]
    public void WatchingAnAdForActionPointsOpensThePrizeFromTheServer()
    {
        // A teach step past BtnCloseGold keeps the tutorial from taking over this flow.
        PlayerPrefs.SetInt("teachStep", TeachManager.BtnCloseGold + 1);
        GetCoinsButton gold;
        Cell<GoldCell, GetCoinsButton>(out gold);
        GetActionButton button;
        ActionCell cell = Cell<ActionCell, GetActionButton>(out button);
        EngineHost.Frame();
        // Two frames pass before the cell shows its "Watch an ad" label and enables the button.
        EngineHost.Frame();
        Assert.Equal("Watch an ad", cell.timeCD.text);
        Assert.True(button.GetComponent<Button>().interactable);

        button.ShowAd();
        RunUntil(() => Prize() != null);
        Assert.Equal("Action points", Prize().txtTitle.text);
        Assert.Equal(GameServer.ActionReward.ToString(), Prize().txtNum.text);
        // A full reward carries no info text. The noTouch mask raised while waiting has been
        // removed once the prize opens.
        Assert.Equal(string.Empty, Prize().txtInfo.text);
        Assert.False(GameObject.Find("noTouch(Clone)"));
        Prize().ClickOK();
        // The prize panel closes within one second of OK.
        EngineHost.Run(1);
        Assert.Null(Prize());
    }

    [Fact]
    public void WithNoAdReadyTheWaitEndsInHalfTheReward()
    {
        GetActionButton button;
        Cell<ActionCell, GetActionButton>(out button);
        // With no network loaded, the ad cannot play. The asserts show that at 14 s only the
        // noTouch mask is up, and by 16 s the prize opens.
        ads.connectors[AdsGoogle.ADS1].loaded = false;
        EngineHost.Frame();
        button.ShowAd();
        EngineHost.Run(14);
        Assert.Null(Prize());
        Assert.True(GameObject.Find("noTouch(Clone)"));
        EngineHost.Run(2);
        // The reward is half the action reward, using integer division, with the language text for
        // "GetCoinsButton.1" as info.
        Assert.Equal((GameServer.ActionReward / 2).ToString(), Prize().txtNum.text);
        Assert.Equal(Language.Get("GetCoinsButton.1"), Prize().txtInfo.text);
    }

    [Fact]
    public void TheGoldAdRunsTheTutorialStepsAndOpensThePrizeAboveTheMask()
    {
        TeachManager teach = Add<TeachManager>("teach");
        GameObject container = Child(Child(teach.gameObject, "Canvas_Teach"), "container");
        GetCoinsButton button;
        GoldCell cell = Cell<GoldCell, GetCoinsButton>(out button);
        EngineHost.Run(1);
        Assert.Equal("Watch an ad\n1K gold", cell.timeCD.text);
        // During the tutorial, the gold button is lifted into the teach container and the teach
        // layer shows.
        Assert.Same(container.transform, button.transform.parent);
        Assert.True(TeachManager.TeachLayer.activeSelf);

        button.ShowAd();
        RunUntil(() => Prize() != null);
        Assert.Same(cell.transform, button.transform.parent);
        // After the ad, the button returns to its cell and the prize opens in the teach container
        // above the mask. BtnCloseGold stays the pending step until OK is clicked.
        Assert.Same(container.transform, Prize().transform.parent);
        Assert.Equal(GameServer.GoldReward.ToString(), Prize().txtNum.text);
        Assert.True(TeachManager.isNextMy(TeachManager.BtnCloseGold));

        Prize().ClickOK();
        EngineHost.Frame();
        Assert.False(TeachManager.TeachLayer.activeSelf);
        Assert.False(TeachManager.isNextMy(TeachManager.BtnCloseGold));
        ads.connectors[AdsGoogle.ADS1].loaded = false;
        // Once the tutorial is done and no ad is loaded, pressing again opens no prize within a
        // second.
        button.ShowAd();
        EngineHost.Run(1);
        Assert.Null(Prize());
    }

    [Fact]
    public void AFinishedShareAsksForItsPrize()
    {
        ShareSDK share = Add<ShareSDK>("share");
        // The prize is expected under this canvas, found by its name.
        GameObject canvas = new GameObject("ShareCompCanvas");
        DataPort.user.data.shareNum = new[] { "0" };
        // Code -1 is a failed share and only shows a tip. shareNum "0" allows a reward.
        share.SendMessage("FacebookCallback", "{\"code\":\"-1\"}");
        Assert.Equal("The share failed", Shown<TipPanel>("tipPanel").txtTip.text);
        Shown<TipPanel>("tipPanel").ClickClose();
        EngineHost.Frame();

        share.SendMessage("FacebookCallback", "{\"code\":\"1\"}");
        Assert.Equal("Shared", Shown<TipPanel>("tipPanel").txtTip.text);
        Assert.True(GameObject.Find("noTouch(Clone)"));
        // A successful share shows a tip and the noTouch mask. The prize must open within 3
        // frames, and the mask is gone by then.
        RunUntil(() => Prize() != null, 3);
        Assert.Same(canvas.transform, Prize().transform.parent);
        Assert.Equal(GameServer.ShareReward.ToString(), Prize().txtNum.text);
        Assert.False(GameObject.Find("noTouch(Clone)"));

        Prize().ClickOK();
        Shown<TipPanel>("tipPanel").ClickOK();
        EngineHost.Frame();
        // shareNum "1" blocks a second reward, so the tip reports it as claimed and no prize
        // opens.
        DataPort.user.data.shareNum = new[] { "1" };
        share.SendMessage("FacebookCallback", "{\"code\":\"1\"}");
        EngineHost.Run(1);
        Assert.Equal("The share reward has already been claimed", Shown<TipPanel>("tipPanel").txtTip.text);
        Assert.Null(Prize());
    }

    [Fact]
    public void AnUnreachableServerAnswersNullAndNothingOpens()
    {
        // Disposing the server before the ad makes the reply null. No prize opens, and the noTouch
        // mask is not left up.
        server.Dispose();
        GetActionButton button;
        Cell<ActionCell, GetActionButton>(out button);
        EngineHost.Frame();
        button.ShowAd();
        EngineHost.Run(2);
        Assert.Null(Prize());
        Assert.False(GameObject.Find("noTouch(Clone)"));
    }
}
