/*
 * One dropped item (name, count and weight), read by GetReward from name_num_pro.
 */
using UnityEngine;

public class FightGoodsData
{
    //掉落道具ID
    public string wp_name;

    //掉落数量
    public int wp_Num = 1;
    //权值百分比
    public float wp_pro = 1;
}
