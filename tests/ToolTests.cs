/*
 * Checks the Func helpers and extension methods: number and time formatting, MD5, unix time,
 * property merging, child listing, layers, clearing children and range intersection. It also
 * covers Game Center reporting, which submits a score only when it changed since the last report,
 * and coins flying to a point before removing themselves. Expected values are worked out in the
 * asserts below.
 */
using System;
using ExtensionMethods;
using LitJson;
using UnityEngine;
using Xunit;

public class ToolTests : SceneTest
{
    [Fact]
    public void NumbersAndTimesAreFormatted()
    {
        // Doubles are truncated to two decimals per unit: 12345 gives "12.34K". The unit after M
        // is E at 1e8, so 123456789 gives "1.23E" and 5e9 gives "50E".
        Assert.Equal(new[] { "999", "12.34K", "1.23M", "1.23E", "50E" }, new[] { Func.NumAddUint(999.0), Func.NumAddUint(12345.0), Func.NumAddUint(1234567.0), Func.NumAddUint(123456789.0), Func.NumAddUint(5000000000.0) });
        Assert.Equal("12.34K", Func.NumAddUint(12345L));
        // Below a thousand, the float overload keeps two decimals, as 12.345f gives "12.35".
        Assert.Equal(new[] { "12.35", "12.34K", "1.23M", "50E" }, new[] { Func.NumAddUint(12.345f), Func.NumAddUint(12345f), Func.NumAddUint(1234567f), Func.NumAddUint(5e9f) });
        // 3725 s is 1 h 2 min 5 s. Shorter patterns drop the leading fields: "xx:xx" shows "02:05"
        // and "xx" shows seconds. With the flag, 90 hours becomes a day count of 3, floored from
        // 3.75, while 71 hours stays in hours.
        Assert.Equal(new[] { "01:02:05", "02:05", "05", "3天", "71:00:00" }, new[] { Func.dateFormat("xx:xx:xx", 3725), Func.dateFormat("xx:xx", 3725), Func.dateFormat("xx", 65), Func.dateFormat("xx:xx:xx", 90 * 3600, true), Func.dateFormat("xx:xx:xx", 71 * 3600, true) });
        // "abc" hashes to its well-known lowercase hex MD5.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Func.StrToMD5("abc"));
        DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        Assert.Equal(epoch.AddSeconds(90), Func.GetTime("90"));
        // Text that is not a number falls back to the local epoch.
        Assert.Equal(epoch, Func.GetTime("soon"));
        Func func = Add<Func>("func");
        // Whole days are floored: two days and 5 s give 2, and 86399 s gives 0.
        Assert.Equal(new[] { 2, 0 }, new[] { func.DayInterval(2 * 86400 + 5, 0), func.DayInterval(86399, 0) });
    }

    [Fact]
    public void PropertiesMergeAndChildrenAreListed()
    {
        JsonData bonus = JsonMapper.ToObject("{\"heroCrit\":0.1,\"unknown\":5}");
        // Merging the bonus twice adds heroCrit to 0.2. Keys from initAddProperty default to 0,
        // and keys not in that set are dropped.
        JsonData total = Func.propertyMerge(Func.propertyMerge(Func.initAddProperty(), bonus), bonus);
        Assert.Equal(0.2, (double)total["heroCrit"]);
        Assert.Equal(0.0, (double)total["towerAtkAdd"]);
        Assert.False(total.ContainsKey("unknown"));

        GameObject root = new GameObject("root");
        GameObject a = Child(root, "a");
        Child(a, "a1");
        Child(root, "b");
        // The listing is depth first and includes the root.
        Assert.Equal(new[] { "root", "a", "a1", "b" }, Func.getAllChild(root).ConvertAll(g => g.name));

        root.SetLayerRecursively(5);
        Assert.Equal(5, root.transform.Find("a/a1").gameObject.layer);
        root.transform.Clear();
        // Clear destroys the children at the end of the frame, so the count stays 2 until a frame
        // runs.
        Assert.Equal(2, root.transform.childCount);
        EngineHost.Frame();
        Assert.Equal(0, root.transform.childCount);
        Assert.False(a);

        // Ranges are (start, length): (2,10) covers 2..12 and (5,8) covers 5..13, so the overlap
        // starts at 5 and lasts 3. Disjoint ranges give a length of zero or less.
        Assert.Equal(new Vector2(5, 3), new Vector2(2, 10).IntersectionRange(new Vector2(5, 8)));
        Assert.True(new Vector2(2, 4).IntersectionRange(new Vector2(6, 8)).y <= 0);
        DateTime time = DateTimeEx.DateTimeFromUnixTime(1700000000);
        Assert.Equal(DateTimeKind.Local, time.Kind);
        Assert.Equal(1700000000, DateTimeEx.UnixTimeFromDateTime(time));
    }

    [Fact]
    public void ScoresAreReportedOnceEachToGameCenter()
    {
        // The leaderboard does not open before the local user is authenticated.
        GameCenterManager.ShowLeaderboard();
        Assert.Equal(0, Social.leaderboardShown);
        bool signedIn = false;
        GameCenterManager.localUserAuthenticate(() => signedIn = true);
        Assert.True(signedIn && Social.localUser.authenticated);
        GameCenterManager.ShowLeaderboard();
        Assert.Equal(1, Social.leaderboardShown);

        DataPort.user.data.uid = 42;
        DataPort.pet.list.Clear();
        DataPort.pet.list.Add(new User_pet { pid = 1001, lv = 5 });
        DataPort.pet.list.Add(new User_pet { pid = 1003, lv = 3 });
        DataPort.relics.list.Clear();
        DataPort.relics.list.Add(1);
        DataPort.achieve.list.Clear();
        DataPort.achieve.list.Add(new User_achieve { id = 2, progress = 0 });
        DataPort.user.data.killDragonNum = 4;
        Action[] reports = { GameCenterManager.reportScoreLv, GameCenterManager.reportScoreRelics, GameCenterManager.reportScoreKill, GameCenterManager.reportScoreKillDragon };
        foreach (Action report in reports) report();
        // The level score sums the pet levels (5 + 3 = 8), and the relics score counts the list.
        // An achievement at progress 0 reports no kill score.
        Assert.Equal(8, Social.scores["lvRankEN"]);
        Assert.Equal(1, Social.scores["relicsRankEN"]);
        Assert.Equal(4, Social.scores["killDragonRankEN"]);
        Assert.False(Social.scores.ContainsKey("killRankEN"));
        // The last level score sent is saved per uid under "lvRank" + uid.
        Assert.Equal("8", PlayerPrefs.GetString("lvRank42"));

        Social.scores.Clear();
        foreach (Action report in reports) report();
        // With no change, a second round submits nothing. Raising the progress to 6 then submits
        // only the kill score.
        Assert.Empty(Social.scores);
        DataPort.achieve.list[0].progress = 6;
        GameCenterManager.reportScoreKill();
        Assert.Equal(6, Social.scores["killRankEN"]);
    }

    [Fact]
    public void CoinsFlyToTheirPointThenGo()
    {
        MoveGold gold = Add<MoveGold>("gold");
        MoveSpar spar = Add<MoveSpar>("spar");
        gold.gameObject.SetActive(false);
        // Starting a flight activates the coin and registers it with the coin manager. The spar
        // flight registers too, giving 2 entries.
        gold.moveGetGold(3, 4);
        spar.moveGetSpar(-3, 4);
        Assert.True(gold.gameObject.activeSelf);
        Assert.Equal(2, GameGlobal.om_coin_manager.GetObjects().Count);
        EngineHost.Run(0.75f);
        // At 0.75 s the coin is halfway to (3, 4). Both coins are destroyed and unregistered
        // before 1.55 s.
        Assert.Equal("(1.5, 2.0, 0.0)", gold.transform.localPosition.ToString());
        EngineHost.Run(0.8f);
        Assert.False(gold);
        Assert.False(spar);
        Assert.Empty(GameGlobal.om_coin_manager.GetObjects());
    }
}
