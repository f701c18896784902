/*
 * Read-write name, quality, info and picture URL shared by skin types.
 */
using UnityEngine;
using UnityEngine.UI;

//皮肤属性统一标准
public interface styleCell
{
    string name { set; get; }
    int quality { set; get; }
    string info { set; get; }
    string urlPic { set; get; }

}
