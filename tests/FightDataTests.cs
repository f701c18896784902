/*
 * Feeds one base_fight row through FightEnemyData.GetData and checks the parsed fields of both of
 * its waves.
 */
using System.Collections;
using Xunit;

public class FightDataTests : SceneTest
{
    [Fact]
    public void GetDataReadsTheWaveOfABaseFightRow()
    {
        Singleton.Instance.InitDB();
        // Fields read as id|num|positions|rewards|hp|loop|boss: the first wave gives hp 1.5, loop
        // 0 and boss 1, while the second's reward field 0 yields no rewards and its loop field is
        // 1.
        Singleton.Instance.DBH.Execute("INSERT INTO base_fight (id, data) VALUES (7, '3|2|1_4|5:gem_2_0.5/coin_10_0.5$1$30|1.5|0|1,\r\n8|1|2|0|1|1|0')");

        var wave = FightEnemyData.GetData(7);

        Assert.Equal(2, wave.Count);
        Assert.Equal(new[] { 3, 2 }, new[] { wave[0].e_Id, wave[0].e_Num });
        Assert.Equal(new[] { "1", "4" }, wave[0].e_Position);
        Assert.Equal(1.5f, wave[0].e_Hp);
        Assert.True(wave[0].e_Boss);
        Assert.False(wave[0].e_Loop);
        Assert.Equal(5, wave[0].e_RewardData[0].reward_Id);
        Assert.Equal(30f, wave[0].e_RewardData[0].reward_fallPro);
        Assert.Equal("coin", wave[0].e_RewardData[0].reward_Wpdata[1].wp_name);
        Assert.Null(wave[1].e_RewardData);
        Assert.True(wave[1].e_Loop);
    }
}
