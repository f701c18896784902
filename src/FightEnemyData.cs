using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One spawn entry of a wave. Count 1, HP multiplier 1 and size 1 are the defaults an empty entry
/// keeps.
/// </summary>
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
    /// data is comma-separated entries of "id|num|positions|reward|hp|loop|boss". For example
    /// "3|2|1_4|0|1.5|0|1" gives id 3, two monsters, positions "1" and "4", no drop, HP x1.5, no
    /// loop, boss.
    /// </summary>
    public static List<FightEnemyData> GetData(int id)
    {

        //读取此波怪物数据 根据怪物的性格ID查询出该波出怪的数据

        Base_fight baseFight = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + id, string.Empty);
        // CRLF is removed before splitting so line breaks in the cell don't end up inside parsed
        // fields.
        baseFight.data = baseFight.data.Replace("\r\n", string.Empty);

        List<FightEnemyData> aEnemyData = new List<FightEnemyData>();

        string b = baseFight.data;
        //以逗号分隔开
        string[] str = b.Split(',');


        for (int i = 0; i < str.Length; i++)
        {
            FightEnemyData enenmyData = new FightEnemyData();
            //提取每个字符串
            if (str[i] != string.Empty)
            {
                string[] c = str[i].Split('|');

                // Each non-empty entry needs at least seven '|' fields. Fewer throws
                // IndexOutOfRangeException.
                for (int j = 0; j < c.Length; j++)
                {
                    enenmyData.e_Id = int.Parse(c[0]);
                    enenmyData.e_Num = int.Parse(c[1]);
                    enenmyData.e_Position = c[2].Split('_');
                    if (c[3] != "0")
                    {
                        enenmyData.e_RewardData = GetReward(c[3].Split('&'));
                    }
                    enenmyData.e_Hp = float.Parse(c[4]);
                    // Any value other than "0" counts as true.
                    enenmyData.e_Loop = c[5].Equals("0") ? false : true;
                    enenmyData.e_Boss = c[6].Equals("0") ? false : true;
                }

            }
            aEnemyData.Add(enenmyData);
        }
        return aEnemyData;
    }

    /// <summary>
    /// Each '&amp;' item is "rewardId:goods/goods$multiselect$fallPro", and each goods piece is
    /// "name_num_pro". For example "5:gem_2_0.5/coin_10_0.5$1$30" gives two goods, 1 pick, weight
    /// 30. An item has either one '$' part, keeping the defaults, or three; two throws.
    /// </summary>
    static List<FightRewardData> GetReward(string[] rewardData)
    {
        List<FightRewardData> aRewardData = new List<FightRewardData>();

        for (int i = 0; i < rewardData.Length; i++)
        {
            FightRewardData rewardData1 = new FightRewardData();
            string[] r = rewardData[i].Split('$');
            for (int j = 0; j < r.Length; j++)
            {
                //提取出掉落的道具相关数据 ,
                if (j == 0)
                {
                    //掉落道具的详细数据 ,多表一的关系,需要再此对象下有集合对象
                    string[] s = r[0].Split(':');
                    rewardData1.reward_Id = int.Parse(s[0]);
                    string[] a = s[1].Split('/');

                    //遍历出多个掉落数据
                    for (int k = 0; k < a.Length; k++)
                    {
                        FightGoodsData goodsData = new FightGoodsData();
                        string[] g = a[k].Split('_');
                        goodsData.wp_name = g[0];
                        goodsData.wp_Num = int.Parse(g[1]);
                        goodsData.wp_pro = float.Parse(g[2]);
                        rewardData1.reward_Wpdata.Add(goodsData);
                    }
                }
                else
                {
                    rewardData1.reward_Multiselect = int.Parse(r[1]);
                    rewardData1.reward_fallPro = float.Parse(r[2]);
                }
            }
            aRewardData.Add(rewardData1);
        }
        return aRewardData;
    }

    //获取小关卡波次数据
    public static List<int> getCopyWave(int wave)
    {
        // Wave must be comma-separated integers. An empty or non-numeric piece throws
        // FormatException.
        Base_copy baseCopy = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("Base_copy", "id=" + wave, string.Empty);
        string[] b = baseCopy.Wave.Split(',');
        List<int> result = new List<int>();
        for (int i = 0; i < b.Length; i++)
        {
            result.Add(int.Parse(b[i]));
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
        string[] a = baseCopy.Wave.Split(',');
        List<int> b = new List<int>();
        for (int i = 0; i < a.Length; i++)
        {
            b.Add(int.Parse(a[i]));
        }
        result.c_Wave = b;

        return result;
    }
    //获取copy表的全部数据
    public static Base_copy GetBaseCopy(string id)
    {
        int copyId;
        // A non-numeric id leaves copyId at 0, so the query looks up id=0.
        int.TryParse(id, out copyId);
        Base_copy result = Singleton.Instance.DBH.SelectFirstDB<Base_copy>("Base_copy", "id=" + copyId, "");
        return result;
    }
    //获取fight的全部数据
    public static Base_fight GetBaseFight(string id)
    {
        int fightId;
        // A non-numeric id leaves fightId at 0, so the query looks up id=0.
        int.TryParse(id, out fightId);
        Base_fight result = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightId, "");
        return result;
    }
}
