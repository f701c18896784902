/*
 * Opens UI panels by instantiating prefabs from Resources/FuncModule under a given parent. Each
 * prefab is loaded on first request and cached in obj by SystemType until cleanObj empties the
 * cache. The three purchase panels share one slot: currOpen holds the live one and isOpenType
 * holds its TYPE_ code. Opening another purchase panel therefore destroys the current one, while
 * the other five panel types get a new untracked copy on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemOpen {
    /// <summary>
    /// Starts at the TYPE_NORMAL value, and only SelectType changes it here. The mapping is BuyGold
    /// to TYPE_GOLD (1), BuyGems to TYPE_SPAR (2) and BuyAction to TYPE_ACTION (3), which differs
    /// from the enum numbers.
    /// </summary>
    public static int isOpenType = -1;

    /// <summary>
    /// 一般类型
    /// </summary>
    public static int TYPE_NORMAL = -1;

    /// <summary>
    /// 钱改变
    /// </summary>
    public static int TYPE_GOLD = 1;

    /// <summary>
    /// 钻石
    /// </summary>
    public static int TYPE_SPAR = 2;

    /// <summary>
    /// 体力
    /// </summary>
    public static int TYPE_ACTION = 3;

    public enum SystemType
    {
        BuyGems = 0,//购买钻石界面
        BuyGold = 1,//购买金币界面
        BuyAction = 2,//购买体力界面
        PropertyTowerInfo = 3,//塔属性界面
        PropertyRoleInfo = 4,//角色属性界面
        PropertyFairyInfo = 5,//精灵属性界面
        Achieve = 6,//成就界面
        Relics = 7,//遗物界面
    }
    /// <summary>
    /// 装载预制体的数组
    /// </summary>
    public static Dictionary<SystemType, GameObject> obj = new Dictionary<SystemType, GameObject>();

    /// <summary>
    /// Holds the purchase panel now shown; the info, achievement and relic panels never go here.
    /// </summary>
    public static GameObject currOpen;

    /// <summary>
    /// 在objParent目录下生成预制体
    /// </summary>
    public static void SelectType(SystemType type, GameObject objParent)
    {
        switch (type)
        {
            case SystemType.BuyGold:
                // The check looks only at isOpenType, not at whether currOpen still exists. So the
                // same purchase type is not reopened until isOpenType changes.
                if (isOpenType == TYPE_GOLD)
                {
                    return;
                }

                // Unity's bool conversion is false for null or an already destroyed object.
                // Destroy takes effect at the end of the frame, so the old and new panels both
                // exist until then.
                if (currOpen)
                {
                    Object.Destroy(currOpen);
                }

                // When Resources.Load finds no prefab, null is stored here and ContainsKey stays
                // true. Later calls then do not retry the load until cleanObj runs.
                if (!obj.ContainsKey(SystemType.BuyGold))
                {
                    obj[SystemType.BuyGold] = Resources.Load<GameObject>("FuncModule/buyGold");
                }

                GameObject buyGold = Object.Instantiate<GameObject>(obj[SystemType.BuyGold]);
                // Passing false keeps the prefab's local position, rotation and scale under the
                // new parent instead of its world placement.
                buyGold.transform.SetParent(objParent.transform, false);

                currOpen = buyGold;
                isOpenType = TYPE_GOLD;

                break;
            case SystemType.BuyGems:
                // Gems use TYPE_SPAR as their slot code.
                if (isOpenType == TYPE_SPAR)
                {
                    return;
                }

                if (currOpen)
                {
                    Object.Destroy(currOpen);
                }

                if (!obj.ContainsKey(SystemType.BuyGems))
                {
                    obj[SystemType.BuyGems] = Resources.Load<GameObject>("FuncModule/buyGems");
                }

                GameObject buyGems = Object.Instantiate<GameObject>(obj[SystemType.BuyGems]);
                buyGems.transform.SetParent(objParent.transform, false);

                currOpen = buyGems;

                isOpenType = TYPE_SPAR;
                break;

            case SystemType.BuyAction:
                if (isOpenType == TYPE_ACTION)
                {
                    return;
                }

                if (currOpen)
                {
                    Object.Destroy(currOpen);
                }

                if (!obj.ContainsKey(SystemType.BuyAction))
                {
                    obj[SystemType.BuyAction] = Resources.Load<GameObject>("FuncModule/buyAction");
                }

                GameObject buyAction = Object.Instantiate<GameObject>(obj[SystemType.BuyAction]);
                buyAction.transform.SetParent(objParent.transform, false);

                currOpen = buyAction;

                isOpenType = TYPE_ACTION;
                break;

            case SystemType.PropertyTowerInfo:
                // There is no isOpenType check or currOpen tracking here, so every call adds
                // another instance under objParent, and none is destroyed by this method.
                if (!obj.ContainsKey(SystemType.PropertyTowerInfo))
                {
                    obj[SystemType.PropertyTowerInfo] = Resources.Load<GameObject>("FuncModule/propertyTowerInfo");
                }

                GameObject propertyTowerInfo = Object.Instantiate<GameObject>(obj[SystemType.PropertyTowerInfo]);
                propertyTowerInfo.transform.SetParent(objParent.transform, false);
                break;

            case SystemType.PropertyRoleInfo:
                if (!obj.ContainsKey(SystemType.PropertyRoleInfo))
                {
                    obj[SystemType.PropertyRoleInfo] = Resources.Load<GameObject>("FuncModule/propertyRoleInfo");
                }

                GameObject propertyRoleInfo = Object.Instantiate<GameObject>(obj[SystemType.PropertyRoleInfo]);
                propertyRoleInfo.transform.SetParent(objParent.transform, false);
                break;

            case SystemType.PropertyFairyInfo:
                if (!obj.ContainsKey(SystemType.PropertyFairyInfo))
                {
                    obj[SystemType.PropertyFairyInfo] = Resources.Load<GameObject>("FuncModule/propertyFairyInfo");
                }

                GameObject propertyFairyInfo = Object.Instantiate<GameObject>(obj[SystemType.PropertyFairyInfo]);
                propertyFairyInfo.transform.SetParent(objParent.transform, false);
                break;
            case SystemType.Achieve:
                if (!obj.ContainsKey(SystemType.Achieve))
                {
                    obj[SystemType.Achieve] = Resources.Load<GameObject>("FuncModule/trophies");
                }

                GameObject achieve = Object.Instantiate<GameObject>(obj[SystemType.Achieve]);
                achieve.transform.SetParent(objParent.transform, false);
                break;
            case SystemType.Relics:
                if (!obj.ContainsKey(SystemType.Relics))
                {
                    obj[SystemType.Relics] = Resources.Load<GameObject>("FuncModule/relics");
                }

                GameObject relics = Object.Instantiate<GameObject>(obj[SystemType.Relics]);
                relics.transform.SetParent(objParent.transform, false);
                break;
        }
    }

    public static void cleanObj()
    {
        // Drops only the cached prefab references; panels already instantiated, currOpen and
        // isOpenType stay as they are.
        obj.Clear();
    }
}
