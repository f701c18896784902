/*
 * Parses fight configuration text from the base_fight table into enemy wave entries, and reads
 * Base_copy rows for stage gold and wave ids. GetData splits the data column into enemy entries
 * and passes each entry's reward field to GetReward. GetReward builds FightRewardData objects with
 * their FightGoodsData lists. The copy helpers turn the comma-separated Wave column into integers.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightEnemyData
{

    //根据性格ID查询出该波出怪的数据
    public int e_Id;

    //该性格的怪数量
    public int e_Num = 1;

    //出生点
    public string[] e_Position;

    //掉落的数据id
    public List<FightRewardData> e_RewardData;

    //怪物的血量倍率
    public float e_Hp = 1;

    //怪物的大小
    public float e_Size = 1;

    //怪物是否重复出现
    public bool e_Loop;

    //是否是Boss
    public bool e_Boss;

    /// <summary>
    /// Example entry "3|2|1_4|0|1.5|0|1" gives id 3, count 2, positions ["1","4"], no rewards, HP
    /// rate 1.5, not looping, boss. Each non-empty entry needs at least seven fields.
    /// </summary>
    public static List<FightEnemyData> GetData(int id)
    {

        //读取此波怪物数据 根据怪物的性格ID查询出该波出怪的数据

        Base_fight baseFight = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + id, string.Empty);
        // Line breaks are removed so data split across lines still parses as one comma list.
        baseFight.data = baseFight.data.Replace("\r\n", string.Empty);

        List<FightEnemyData> aEnemyData = new List<FightEnemyData>();

        //以逗号分隔开
        string[] entries = baseFight.data.Split(',');


        for (int i = 0; i < entries.Length; i++)
        {
            // An empty entry, e.g. from a trailing comma, still adds an enemy with default values.
            FightEnemyData enemyData = new FightEnemyData();
            //提取每个字符串
            if (entries[i] != string.Empty)
            {
                string[] fields = entries[i].Split('|');

                for (int j = 0; j < fields.Length; j++)
                {
                    enemyData.e_Id = int.Parse(fields[0]);
                    enemyData.e_Num = int.Parse(fields[1]);
                    enemyData.e_Position = fields[2].Split('_');
                    // A reward field of "0" leaves e_RewardData null.
                    if (fields[3] != "0")
                    {
                        enemyData.e_RewardData = GetReward(fields[3].Split('&'));
                    }
                    enemyData.e_Hp = float.Parse(fields[4]);
                    // Any value other than "0" counts as true.
                    enemyData.e_Loop = fields[5].Equals("0") ? false : true;
                    enemyData.e_Boss = fields[6].Equals("0") ? false : true;
                }

            }
            aEnemyData.Add(enemyData);
        }
        return aEnemyData;
    }

    /// <summary>
    /// Rewards are separated by '&amp;'. Example "5:gold_10_0.5/gem_1_0.2$2$0.3" gives reward id 5,
    /// goods gold x10 at 0.5 and gem x1 at 0.2, pick count 2 and fall weight 0.3.
    /// </summary>
    static List<FightRewardData> GetReward(string[] rewardData)
    {
        List<FightRewardData> aRewardData = new List<FightRewardData>();

        for (int i = 0; i < rewardData.Length; i++)
        {
            FightRewardData reward = new FightRewardData();
            string[] parts = rewardData[i].Split('$');
            for (int j = 0; j < parts.Length; j++)
            {
                //提取出掉落的道具相关数据 ,
                if (j == 0)
                {
                    //掉落道具的详细数据 ,多表一的关系,需要再此对象下有集合对象
                    string[] idAndGoods = parts[0].Split(':');
                    reward.reward_Id = int.Parse(idAndGoods[0]);
                    string[] goodsPieces = idAndGoods[1].Split('/');

                    //遍历出多个掉落数据
                    for (int k = 0; k < goodsPieces.Length; k++)
                    {
                        FightGoodsData goodsData = new FightGoodsData();
                        string[] goodsFields = goodsPieces[k].Split('_');
                        goodsData.wp_name = goodsFields[0];
                        goodsData.wp_Num = int.Parse(goodsFields[1]);
                        goodsData.wp_pro = float.Parse(goodsFields[2]);
                        reward.reward_Wpdata.Add(goodsData);
                    }
                }
                else
                {
                    // This branch runs for parts 1 and 2 alike; a reward needs either one part,
                    // which keeps the defaults, or at least three, since two parts fail on
                    // parts[2].
                    reward.reward_Multiselect = int.Parse(parts[1]);
                    reward.reward_fallPro = float.Parse(parts[2]);
                }
            }
            aRewardData.Add(reward);
        }
        return aRewardData;
    }

    //获取小关卡波次数据
    public static List<int> getCopyWave(int wave)
    {
        Base_copy baseCopy = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("Base_copy", "id=" + wave, string.Empty);
        // Wave is a comma list of integers, e.g. "101,102" gives [101, 102]; an empty item fails
        // int.Parse.
        string[] waves = baseCopy.Wave.Split(',');
        List<int> result = new List<int>();
        for (int i = 0; i < waves.Length; i++)
        {
            result.Add(int.Parse(waves[i]));
        }
        return result;
    }
    //获取copy表的数据
    public static FightCopyData getCopyData(int id)
    {
        FightCopyData result = new FightCopyData();
        Base_copy baseCopy = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("Base_copy", "id=" + id, "");
        result.id = baseCopy.id;
        result.goldNum = baseCopy.goldNum;
        result.GoldOut = baseCopy.GoldOut;
        string[] waves = baseCopy.Wave.Split(',');
        List<int> waveIds = new List<int>();
        for (int i = 0; i < waves.Length; i++)
        {
            waveIds.Add(int.Parse(waves[i]));
        }
        result.c_Wave = waveIds;

        return result;
    }
    //获取copy表的全部数据
    public static Base_copy GetBaseCopy(string id)
    {
        int copyId;
        // An id that does not parse leaves copyId at 0, so the query asks for id=0.
        int.TryParse(id, out copyId);
        Base_copy result = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("Base_copy", "id=" + copyId, "");
        return result;
    }
    //获取fight的全部数据
    public static Base_fight GetBaseFight(string id)
    {
        int fightId;
        // Same parse rule: text that is not a number queries id=0.
        int.TryParse(id, out fightId);
        Base_fight result = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightId, "");
        return result;
    }
}
