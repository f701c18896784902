/*
 * Static helpers for number display, scene hierarchy, bonus properties, asset bundle loading,
 * hashing and time values. NumAddUint shortens large values with K, M or E suffixes.
 * initAddProperty builds a JsonData with each propertyStr key at zero, and propertyMerge adds
 * bonus values into such an object. The getResources methods split an asset path with getUrlArr
 * and pass both parts to LoadManager. dateFormat works through the shared static fields below, and
 * the timestamp methods other than GetTime are instance methods that need a Func instance.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary>
/// 功能函数脚本
/// </summary>
public class Func : MonoBehaviour {

    /// <summary>
    /// Scratch state for dateFormat only. Every call overwrites all four before reading them, so no
    /// value carries over between calls.
    /// </summary>
    private static string str;
    private static int hour;
    private static int min;
    private static int sec;

    /// <summary>
    /// 属性
    /// </summary>
    public static string[] propertyStr = new string[] 
    { 
        "heroAtkAdd",          //英雄攻击伤害
        "heroCrit",            //英雄暴击几率
        "heroCritDamage",      //英雄暴击伤害
        "towerAtkAdd",         //塔攻击伤害
        "towerAtkSpeedAdd",    //塔攻击速度
        "fairyAtkAdd",         //精灵攻击伤害
        "fairyAtkSpeedAdd",    //精灵攻击速度
        "sparDownChance",      //钻石掉落几率
    };

    /// <summary>
    /// 属性名称
    /// </summary>
    public static string[] propertyNameStr = new string[] 
    { 
        "英雄攻击伤害",          
        "英雄暴击几率",            
        "英雄暴击伤害",      
        "塔攻击伤害",         
        "塔攻击速度",    
        "精灵攻击伤害",        
        "精灵攻击速度",    
        "钻石掉落几率",      
    };

     /// <summary>
     /// 显示带缩写的数值
     /// </summary>
     /// <param name="num">数量</param>
     /// <returns>带缩写</returns>
    public static string NumAddUint(System.Double num)
    {
        // Every input below 1000, negative ones too, takes the first branch; NaN matches no branch
        // and returns "0".
        string numStr = "0";

        if (num < 1000)
        {
            numStr = num + "";
        }
        else if (num >= 1000 && num < 1000 * 1000)
        {
            // Truncates to two decimals instead of rounding: 12,345 / 10 floors to 1234, and / 100
            // gives 12.34, so the text is 12.34K; 999,999 gives 999.99K. The decimal separator
            // follows the current culture.
            numStr = Math.Floor(num / 10) / 100 + "K";
        }
        else if (num >= 1000 * 1000 && num < 1000 * 1000 * 100)
        {
            // Uses the same truncation in millions: 2,345,678 / 10000 floors to 234, giving 2.34M.
            // The branch ends below 100,000,000, so its largest text is 9999.99M.
            numStr = Math.Floor(num / 10000) / 100 + "M";
        }
        else if (num >= 1000 * 1000 * 100)
        {
            // E counts hundreds of millions: 123,456,789 / 1,000,000 floors to 123, giving 1.23E.
            numStr = Math.Floor(num / (1000 * 1000)) / 100 + "E";
        }

        return numStr;
    }

    public static string NumAddUint(System.Int64 num)
    {
        return NumAddUint(Convert.ToDouble(num));
    }

    public static string NumAddUint(System.Single num)
    {
        string numStr = "0";

        if (num < 1000)
        {
            // Unlike the double overload, this one rounds small values to two decimals, so
            // 3.14159f shows as 3.14.
            numStr = Math.Round(num, 2) + "";
        }
        else if (num >= 1000 && num < 1000 * 1000)
        {
            numStr = Math.Floor(num / 10) / 100 + "K";
        }
        else if (num >= 1000 * 1000 && num < 1000 * 1000 * 100)
        {
            numStr = Math.Floor(num / 10000) / 100 + "M";
        }
        else if (num >= 1000 * 1000 * 100)
        {
            numStr = Math.Floor(num / (1000 * 1000)) / 100 + "E";
        }

        return numStr; 
    }

    /// <summary>
    /// 递归获取所有子节点
    /// </summary>
    public static List<GameObject> getAllChild(GameObject value)
    {
        // Returns value followed by all its descendants, inactive ones too, in depth-first
        // pre-order. A root A with children B (which holds C) and D gives A, B, C, D, and a
        // childless value gives a one-item list.
        List<GameObject> parent = new List<GameObject>();

        parent.Add(value);

        for (int i = 0; i < value.transform.childCount; i++)
        {
            Transform child = value.transform.GetChild(i);

            if (child.childCount > 0)
            {
                List<GameObject> tempList = getAllChild(child.gameObject);
                if (tempList != null)
                {
                    parent.AddRange(tempList);
                }
            }
            else
            {
                parent.Add(child.gameObject);
            }
        }

        return parent;
    }

    /// <summary>
    /// 属性相加减
    /// </summary>
    public static JsonData propertyMerge(JsonData jsOne, JsonData jsTwo)
    {
        // For each propertyStr key present in jsTwo, adds its value onto the same key of jsOne,
        // changing jsOne in place and returning it. Keys outside propertyStr are ignored, and
        // negative values subtract. jsOne needs every key that jsTwo has, as an initAddProperty
        // result does.
        IDictionary dict = jsTwo;
        int len = propertyStr.Length;

        for (int i = 0; i < len; i++)
        {
            if (dict.Contains(propertyStr[i]))
            {
                // Both sides are parsed from their text, so ints, doubles or numeric strings all
                // work. The float sum is then rounded to two decimals, so 1.2 plus 0.35 is stored
                // as 1.55.
                jsOne[propertyStr[i]] = (float.Parse(jsOne[propertyStr[i]].ToString()) + float.Parse(dict[propertyStr[i]].ToString()));
                jsOne[propertyStr[i]] = (Math.Round(double.Parse(jsOne[propertyStr[i]].ToString()), 2));
            }
        }

        return jsOne;
    }

    /// <summary>
    /// 初始化额外属性
    /// </summary>
    public static JsonData initAddProperty()
    {
        JsonData data = new JsonData();
        int len = propertyStr.Length;
        for (int i = 0; i < len; i++)
        {
            data[propertyStr[i]] = 0.0;
       }

        return data;
    }

    /// <summary>
    /// 从assetBundle加载图片
    /// </summary>
    public static Sprite getResourcesImage(string url)
    {
        string[] urlArr = getUrlArr(url);

        return LoadManager.GetBundleAsset<Sprite>(urlArr[0], urlArr[1]);
    }

    public static GameObject getResourcesGameObject(string url)
    {
        string[] urlArr = getUrlArr(url);

        return LoadManager.GetBundleAsset<GameObject>(urlArr[0], urlArr[1]);
    }

    public static RuntimeAnimatorController getResourcesRAC(string url)
    {
        string[] urlArr = getUrlArr(url);

        return LoadManager.GetBundleAsset<RuntimeAnimatorController>(urlArr[0], urlArr[1]);
    }

    /// <summary>
    /// 获取路径数组
    /// </summary>
    private static string[] getUrlArr(string url)
    {
        // Splits at '/'. All segments but the last, rejoined with '/' and lowercased, name the
        // bundle, and the last segment, case kept, names the asset, so 'UI/Icons/Sword' gives
        // 'ui/icons' and 'Sword'. A path with no '/' gives an empty bundle name. A leading '/' is
        // dropped because a segment replaces the name while the name is still empty.
        string[] urlArr = url.Split('/');
        int len = urlArr.Length;
        string assetBundleName = string.Empty;

        for (int i = 0; i < len - 1; i++)
        {
            if (assetBundleName == string.Empty)
            {
                assetBundleName = urlArr[i];
            }
            else
            {
                assetBundleName = assetBundleName + "/" + urlArr[i];
            }
        }

        return new string[] { assetBundleName.ToLower(), urlArr[len - 1] };
    }

    /// <summary>
    /// 转换为md5
    /// </summary>
    public static string StrToMD5(string str)
    {
        // Hashes the UTF-8 bytes, and each of the 16 hash bytes becomes two lowercase hex digits,
        // giving a 32-character string.
        byte[] data = Encoding.GetEncoding("utf-8").GetBytes(str);
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5Data = md5.ComputeHash(data);
        string md5Str = string.Empty;
        for (int i = 0; i < md5Data.Length; i++)
        {
            md5Str += md5Data[i].ToString("x2");
        }
        return md5Str.ToLower();
    }

    public static string dateFormat(string format, int time, bool onlyShowDay = false)
    {
        str = string.Empty;
        // time is in seconds, and hours are not wrapped at 24: 3725 gives hour 1, min 2, sec 5,
        // and 90000 gives hour 25.
        hour = time / 3600;
        min = (time % 3600) / 60;
        sec = time % 60;
        // The format picks the fields: 'xx:xx:xx' gives hh:mm:ss, 'xx:xx' gives mm:ss with whole
        // hours dropped, and any other string gives only ss. So 3725 shows as 01:02:05 or 02:05.
        if(format == "xx:xx:xx")
        {
            if(onlyShowDay)
            {
                if(hour < 72)
                {
                    if(hour < 10)
                    {
                        str += "0" + hour;
                    }
                    else
                    {
                        str += hour;
                    }
                }
                else
                {
                    // From 72 hours on, only whole days are returned, with no time part: 270000
                    // seconds is 75 hours, shown as 3天.
                    str += hour / 24 + "天";
                    return str;
                }
                str += ":";
            }
            else
            {
                if (hour < 10)
                {
                    str += "0" + hour;
                }
                else
                {
                    str += hour;
                }
                str += ":";
            }
        }
        if(format == "xx:xx:xx" || format == "xx:xx")
        {
            if (min < 10)
            {
                str += "0" + min;
            }
            else
            {
                str += min;
            }
            str += ":";
        }

        if(sec < 10)
        {
            str += "0" + sec;
        }
        else
        {
            str += sec;
        }

        return str;
    }

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    public long getLocalTimeStamp()
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        // Seconds since 1970-01-01 UTC, truncated by integer division of the tick difference.
        return (DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// 将c# DateTime时间格式转换为Unix时间戳格式
    /// </summary>
    /// <param name="time">时间</param>
    /// <returns>long</returns>
    public long ConvertDateTime2Long(System.DateTime time)
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        // ToUniversalTime treats a Local or Unspecified DateTime as local time, so time of either
        // kind is shifted to UTC before the epoch is subtracted.
        return (time.ToUniversalTime().Ticks - startTime.Ticks) / TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// param timeStamp 服务器发来的时间戳
    /// 将时间戳（秒）转换为标准时间
    /// </summary>
    public static DateTime GetTime(String timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime;
        TimeSpan toNow = new TimeSpan();
        // The seven appended zeros multiply the seconds by 10^7, the tick count per second, so
        // '90' becomes 900000000 ticks, or 90 seconds. dtStart is the epoch in local time, so the
        // result is local. Text that isn't digits, or that is too long for a long once padded,
        // fails the parse and returns dtStart itself.
        if (long.TryParse(timeStamp + "0000000", out lTime))
        {
            toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }
        return dtStart.Add(toNow);
    }

    /// <summary>
    /// 将c# DateTime时间格式转换为Unix时间戳格式
    /// </summary>
    /// <param name="time">时间</param>
    /// <returns>int</returns>
    public int ConvertDateTimeInt(System.DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // The subtraction ignores the Kind of time, so time is taken as local time. The int cast
        // truncates toward zero.
        return (int)(time - startTime).TotalSeconds;
    }

   /// <summary>
    /// 获取毫秒时间戳  Unix  
    /// </summary>
    public long GetUnixTimestamp()
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        return (DateTime.UtcNow.Ticks - startTime.Ticks) / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// 计算天数差
    /// </summary>
    public int DayInterval(long t1,long t2)
    {
        // t1 and t2 are in seconds. The float quotient is truncated toward zero, so a difference
        // of 172800 gives 2, 86399 gives 0 and -90000 gives -1.
        return (int)((t1 - t2) / 86400f);
    }
}
