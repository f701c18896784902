/*
 * Holds one copy row's id, gold values and wave ids, filled by getCopyData.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightCopyData 
{
    public List<int> c_Wave;
    public int id;
    public float goldNum;
    public float GoldOut;
}
