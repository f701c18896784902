/*
 * Static holders for the signed-in player and their data. DataPort groups wrappers whose lists
 * start empty, so each lookup returns null or 0 until something fills them. GameVO.isdk is the
 * account channel used for sign-in.
 */
using System.Collections.Generic;

/// <summary>
/// The signed-in player.
/// </summary>
public class UserVO
{
    /// <summary>
    /// uid and name are set by the account channel's onLogin after a successful sign-in.
    /// </summary>
    public static int uid;
    public static string name = string.Empty;
    public static string zoneid = "1";
}

public class GameVO
{
    /// <summary>
    /// Created when GameVO is first used.
    /// </summary>
    public static sdk.ISDK isdk = new sdk.AccountSDK();
}

/// <summary>
/// The player's data, filled from the server in the full game.
/// </summary>
public class DataPort
{
    public static DataPet pet = new DataPet();
    public static DataSkill skill = new DataSkill();
    public static DataUser user = new DataUser();
    public static DataAds ads = new DataAds();
    public static DataCopy copy = new DataCopy();
    public static DataRelics relics = new DataRelics();
    public static DataAchieve achieve = new DataAchieve();
}

public class DataPet
{
    public List<User_pet> list = new List<User_pet>();

    public User_pet GetUserPetWithPid(int pid)
    {
        // Gives null when no pet has this pid, and the first match if several do.
        return list.Find(p => p.pid == pid);
    }

    /// <summary>
    /// The level of pet 1001, the player role.
    /// </summary>
    public int GetRoleLv()
    {
        // Throws NullReferenceException while the list has no pet 1001, as with a fresh DataPort.
        return GetUserPetWithPid(1001).lv;
    }
}

public class DataSkill
{
    public List<User_skill> list = new List<User_skill>();

    public User_skill GetUserSkillBuySkillID(int id)
    {
        return list.Find(s => s.skillID == id);
    }
}

public class DataUser
{
    public User_data data = new User_data();
}

public class DataAds
{
    public List<User_ads> queueNotSort = new List<User_ads>();
}

public class DataCopy
{
    public List<int> list = new List<int>();

    public List<int> GetCopyAll()
    {
        // Returns the live list, so changes by the caller change DataPort.copy.
        return list;
    }
}

public class DataRelics
{
    public List<int> list = new List<int>();

    public int getRelicsAllNum()
    {
        // Counts entries, so duplicate ids count twice.
        return list.Count;
    }
}

public class DataAchieve
{
    public List<User_achieve> list = new List<User_achieve>();

    public User_achieve GetUserAchieveIndex(int id)
    {
        // null when the list has no entry with this id.
        return list.Find(a => a.id == id);
    }
}

public class User_pet
{
    public int pid;
    public int lv;
}

public class User_skill
{
    public int skillID;
}

public class User_achieve
{
    public int id;
    public int progress;
}

public class User_data
{
    public int uid;
    public long gold;
    public long spar;
    /// <summary>
    /// Starts as a single "0" entry rather than an empty array.
    /// </summary>
    public string[] shareNum = { "0" };
    public int killDragonNum;
}

/// <summary>
/// The ad watches: per kind, when the next watch is allowed, how many are left, when they refill.
/// </summary>
public class User_ads
{
    public long actionCurrTime;
    public int actionNum;
    public long actionTimer;
    public long goldCurrTime;
    public int goldNum;
    public long goldTimer;
}

public class Vo_SkillBar
{
    public int id;
    public int lv;
    public int maxLv;
    public int openLV;
    public long moneyLvUp;
    public int moneyType;
}

public class Vo_ItemBuyBar
{
    public int openLV;
    public long moneyLvUp;
    public int moneyType;
    public bool isBuy;
}
