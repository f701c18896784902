/*
 * Drives screen-level jobs through the engine: interstitial ads and their events, the back key in
 * lobby and fight, pause and resume across effects, players and coins, buy and info panels, and
 * the lock, price and afford states of buy buttons. Fight and BuyButton build the minimal object
 * graphs these components look up by tag or read through private fields. Each test sets the static
 * game data it depends on, because that state outlives the per-test engine reset.
 */
using System.Collections.Generic;
using com.xl.starads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenJobTests : SceneTest
{
    [Fact]
    public void AdsShowEachNetworkAndReportCloseAndFailure()
    {
        // The sound manager's AudioSource is the music track that the ads pause and restart.
        SoundManage sound = Add<SoundManage>("sound");
        AudioSource music = sound.GetComponent<AudioSource>();
        music.Play();
        StarADS starAds = Add<StarADS>("ads");
        AdsGoogle ads = starAds.gameObject.AddComponent<AdsGoogle>();
        List<int> events = new List<int>();
        // OnEvent is static, so it is cleared at the end of the test to stop later tests writing
        // into this list.
        AdsGoogle.OnEvent = events.Add;

        Assert.True(ads.IsReadyInterstitial(AdsGoogle.ADS2));
        Assert.False(ads.IsReadyInterstitial("Other"));
        // An unknown network is never ready, so showing it reports no event even after a frame.
        ads.ShowInterstitial("Other");
        EngineHost.Frame();
        Assert.Empty(events);

        foreach (string network in new[] { AdsGoogle.ADS1, AdsGoogle.ADS2 })
        {
            // The music is stopped before each ad. The asserts show it stays silent at 0.1 s and
            // plays again by 0.3 s, after the close event has fired.
            sound.StopSoundBG(false);
            ads.ShowInterstitial(network);
            EngineHost.Frame();
            Assert.Equal(AdsGoogle.TYPE_CLOSE_INTERS, events[events.Count - 1]);
            EngineHost.Run(0.1f);
            Assert.False(music.isPlaying);
            EngineHost.Run(0.2f);
            Assert.True(music.isPlaying);
        }
        Assert.Equal(2, events.Count);

        starAds.connectors[AdsGoogle.ADS1].loaded = false;
        // With the first network unloaded, the no-argument overloads report not ready. Showing
        // then reports the error event at once, without waiting for a frame.
        Assert.False(ads.IsReadyInterstitial());
        ads.ShowInterstitial();
        Assert.Equal(AdsGoogle.TYPE_ERRO_INTERS, events[2]);
        // A second ads object is added, and AdsGoogle.single is used for the next show. That call
        // adds the fourth event.
        Add<StarADS>("ads again").gameObject.AddComponent<AdsGoogle>();
        AdsGoogle.single.ShowInterstitial();
        EngineHost.Frame();
        Assert.Equal(4, events.Count);
        AdsGoogle.OnEvent = null;
    }

    static FightUI Fight(out PauseUI pause)
    {
        // FightManager is found by the "GameController" tag and both UIs by "FightUI". The pause
        // panel starts hidden and is wired into the fight UI.
        Add<FightManager>("manager").tag = "GameController";
        FightUI fight = Add<FightUI>("fight ui");
        fight.tag = "FightUI";
        pause = Add<PauseUI>("pause ui");
        pause.tag = "FightUI";
        pause.gameObject.SetActive(false);
        fight.pausePanel = pause;
        return fight;
    }

    [Fact]
    public void TheBackKeyQuitsInTheLobbyAndPausesTheFight()
    {
        Add<Global>("global");
        // Status 1 is the lobby. ShowExitFlag is cleared so the first press may open the exit
        // prompt.
        Global.status = 1;
        Global.ShowExitFlag = false;
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        // Two presses leave exactly one quit panel, not a second copy, and set status to 0.
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "quitPanel(Clone)");
        Assert.Equal(0, Global.status);

        PauseUI pause;
        Fight(out pause);
        Global.status = 2;
        // In the fight (status 2), Escape pauses: status 3, timeScale 0 and the pause panel shown.
        // A second press reverses each of these.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(3, Global.status);
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.gameObject.activeSelf);

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(2, Global.status);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
    }

    [Fact]
    public void PauseAndResumeButtonsStopAndRestartEverything()
    {
        PauseUI pause;
        Fight(out pause);
        Add<MessageSender>("buttons");
        DelSelf effect = Add<DelSelf>("effect");
        Animator effectAnimation = effect.gameObject.AddComponent<Animator>();
        // The effect's lifetime of 5 seconds is checked at the end, after resuming.
        effect.time = 5;
        PCtrl player = Add<PCtrl>("player");
        player.tag = ResString.tag_player;
        player.animator = player.gameObject.AddComponent<Animator>();
        // A velocity of 35 must survive the pause, since resume restores it rather than leaving it
        // at zero.
        player.gameObject.AddComponent<Rigidbody2D>().velocity = new Vector2(35, 0);
        MoveGold coin = Add<MoveGold>("coin");
        // The coin starts a tween flight so pausing has an iTween to disable.
        coin.moveGetGold(10, 0);
        EngineHost.Frame();

        // Pause freezes every part at once: effect animation and isPause, timeScale, player
        // animator, player velocity and the coin's tween.
        EngineHost.ClickGUI("Pause");
        EngineHost.Frame();
        Assert.Equal(0, effectAnimation.speed);
        Assert.True(Field<bool>(effect, "isPause"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, player.animator.speed);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(coin.GetComponent<iTween>().enabled);

        EngineHost.ClickGUI("Resume");
        EngineHost.Frame();
        Assert.Equal(1, effectAnimation.speed);
        Assert.False(Field<bool>(effect, "isPause"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, player.animator.speed);
        Assert.Equal(35, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(coin.GetComponent<iTween>().enabled);
        // Five seconds after resume the effect destroys itself and leaves the effect manager's
        // list empty.
        EngineHost.Run(5);
        Assert.False(effect);
        Assert.Empty(GameGlobal.om_effect_manager.GetObjects());
    }

    [Fact]
    public void BuyPanelsOpenOnceAndInfoPanelsAddUp()
    {
        // The open type and the tracked object list are static, so both are reset first.
        SystemOpen.isOpenType = -1;
        SystemOpen.cleanObj();
        GameObject parent = new GameObject("parent");
        SystemOpen.SelectType(SystemOpen.SystemType.BuyGold, parent);
        // Selecting the same buy panel twice creates only one child.
        SystemOpen.SelectType(SystemOpen.SystemType.BuyGold, parent);
        Assert.Equal(1, parent.transform.childCount);
        GameObject gold = SystemOpen.currOpen;
        Assert.Equal("buyGold(Clone)", gold.name);

        SystemOpen.SelectType(SystemOpen.SystemType.BuyGems, parent);
        EngineHost.Frame();
        // Opening a different buy panel replaces the open one. The old panel is gone after a
        // frame, and buyGems becomes the first child.
        Assert.False(gold);
        Assert.Equal("buyGems(Clone)", parent.transform.GetChild(0).name);
        SystemOpen.SelectType(SystemOpen.SystemType.BuyAction, parent);
        Assert.Equal(SystemOpen.TYPE_ACTION, SystemOpen.isOpenType);

        foreach (SystemOpen.SystemType info in new[] { SystemOpen.SystemType.PropertyTowerInfo, SystemOpen.SystemType.PropertyRoleInfo, SystemOpen.SystemType.PropertyFairyInfo, SystemOpen.SystemType.Achieve, SystemOpen.SystemType.Relics })
        {
            SystemOpen.SelectType(info, parent);
            // Info-style panels are each opened twice and all stay. After the frame, 11 children
            // remain: one buy panel plus 5 types × 2.
            SystemOpen.SelectType(info, parent);
        }
        EngineHost.Frame();
        Assert.Equal(11, parent.transform.childCount);
        Assert.Equal(8, SystemOpen.obj.Count);
        SystemOpen.cleanObj();
        // cleanObj empties the tracked list but leaves the 11 panels in the hierarchy.
        Assert.Empty(SystemOpen.obj);
        Assert.Equal(11, parent.transform.childCount);
    }

    static BtnBuyType BuyButton(out Dictionary<string, GameObject> parts)
    {
        BtnBuyType button = Add<BtnBuyType>("buy");
        parts = new Dictionary<string, GameObject>();
        foreach (string name in new[] { "btn_LvUp", "btn_wordLvUp", "btn_wordUnLock", "comp_Money", "comp_Lock" })
            SetField(button, name, parts[name] = Child(button.gameObject, name));
        parts["img_enabled"] = Child(parts["btn_LvUp"], "img_enabled");
        SetField(button, "txt_Tips", Child(button.gameObject, "txt_Tips").AddComponent<Text>());
        SetField(button, "txt_Money", Child(button.gameObject, "txt_Money").AddComponent<Text>());
        Gold_Spar mark = Child(button.gameObject, "gold_spar").AddComponent<Gold_Spar>();
        // The gold and spar markers are children of Gold_Spar and are also stored in parts, so the
        // test can tell which currency is shown.
        mark.gold = parts["gold"] = Child(mark.gameObject, "gold");
        mark.spar = parts["spar"] = Child(mark.gameObject, "spar");
        SetField(button, "gold_spar", mark);
        return button;
    }

    [Fact]
    public void BuyButtonsShowLockPriceAndWhatCanBeAfforded()
    {
        // The language bundle supplies the lock and bought texts. Gold 2000 covers a 1500 price,
        // while spar 10 does not.
        LoadBundles("language");
        DataPort.pet.list.Clear();
        DataPort.pet.list.Add(new User_pet { pid = 1001, lv = 5 });
        DataPort.skill.list.Clear();
        DataPort.skill.list.Add(new User_skill { skillID = 2 });
        DataPort.user.data.gold = 2000;
        DataPort.user.data.spar = 10;
        Dictionary<string, GameObject> parts;
        BtnBuyType button = BuyButton(out parts);
        System.Func<string> tips = () => Field<Text>(button, "txt_Tips").text;
        System.Func<string> money = () => Field<Text>(button, "txt_Money").text;

        // Locked state: with the data set here, openLV 10 is out of reach. Status 0 shows the lock
        // text, the lock part, img_enabled and the gold marker.
        button.setInfoForSkill(new Vo_SkillBar { id = 1, openLV = 10, moneyLvUp = 1500, moneyType = 1 });
        Assert.Equal(0, button.status);
        Assert.Equal("Unlocks at level 10", tips());
        Assert.True(parts["comp_Lock"].activeSelf && parts["img_enabled"].activeSelf && parts["gold"].activeSelf);

        // Skill 2 is owned, so it can level up (status 2). The gold price 1500 is shown as "1.5K",
        // and img_enabled stays hidden because 2000 gold covers it.
        button.setInfoForSkill(new Vo_SkillBar { id = 2, openLV = 5, moneyLvUp = 1500, moneyType = 1, lv = 1, maxLv = 9 });
        Assert.Equal(2, button.status);
        Assert.Equal("1.5K", money());
        Assert.True(parts["btn_wordLvUp"].activeSelf && parts["comp_Money"].activeSelf);
        Assert.False(parts["img_enabled"].activeSelf);

        // Skill 1 is not owned but reachable, so it can be unlocked (status 1). It is priced in
        // spar, which 10 cannot cover, so img_enabled shows.
        button.setInfoForSkill(new Vo_SkillBar { id = 1, openLV = 5, moneyLvUp = 1500, moneyType = 2 });
        Assert.Equal(1, button.status);
        Assert.True(parts["btn_wordUnLock"].activeSelf && parts["spar"].activeSelf && parts["img_enabled"].activeSelf);
        Assert.False(parts["comp_Money"].activeSelf || parts["btn_wordLvUp"].activeSelf);

        // At lv 9 of maxLv 9 the price reads "0" and img_enabled shows.
        button.setInfoForSkill(new Vo_SkillBar { id = 2, openLV = 1, moneyLvUp = 1500, moneyType = 1, lv = 9, maxLv = 9 });
        Assert.Equal("0", money());
        Assert.True(parts["img_enabled"].activeSelf);

        button = BuyButton(out parts);
        // An item already bought gets status 2 and the "Bought" text. An unbought affordable item
        // gets status 1 and its price unabbreviated as "1500".
        button.setInfoForItemBuy(new Vo_ItemBuyBar { moneyLvUp = 1500, moneyType = 1, isBuy = true });
        Assert.Equal(2, button.status);
        Assert.Equal("Bought", tips());
        button.setInfoForItemBuy(new Vo_ItemBuyBar { moneyLvUp = 1500, moneyType = 1 });
        Assert.Equal(1, button.status);
        Assert.Equal("1500", money());
        Assert.True(parts["btn_wordLvUp"].activeSelf);
        Assert.False(parts["img_enabled"].activeSelf);
    }
}
