/*
 * One reward group from GetReward; reward_Wpdata starts empty so parsed goods can be appended.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightRewardData
{

    //道具出现唯一ID
    public int reward_Id;

    //多选掉落数量
    public int reward_Multiselect = 1;

    //道具的权值
    public float reward_fallPro;

    //道具数据 一对多
    public List<FightGoodsData> reward_Wpdata = new List<FightGoodsData>();
}
