using UnityEngine;
using System;

public class GameCenterManager : MonoBehaviour
{
    /// <summary>
    /// 和iTunes connect对应
    /// </summary>
    static string rankId = "EN";

    public static void localUserAuthenticate(Action callBack = null)
    {
#if UNITY_IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {    
            if(!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => 
                    {
                        if (success)
                        {
                            Debuger.Log("success:" + success);
                            if(callBack != null)
                            callBack();
                        }
                        else
                        {
                            Debuger.Log("faild:" + success);
                        }
                });
            }
            else
            {
                if(callBack != null)
                callBack();
            }
        }
#endif
    }

    public static void ShowLeaderboard()
    {
#if UNITY_IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
        }       
#endif
    }

    /// <summary>
    /// 英雄等级总和
    /// </summary>
    public static void reportScoreLv()
    {
        string board = "lvRank" + DataPort.user.data.uid;
        string reportedScore = PlayerPrefs.GetString(board, string.Empty);
        int scoreLv = 0;

        User_pet userPet = DataPort.pet.GetUserPetWithPid(1001);
        scoreLv = userPet.lv;

        userPet = DataPort.pet.GetUserPetWithPid(1002);
        if (userPet != null)
        {
            scoreLv += userPet.lv;
        }

        userPet = DataPort.pet.GetUserPetWithPid(1003);
        if (userPet != null)
        {
            scoreLv += userPet.lv;
        }
        if (reportedScore.Equals(scoreLv.ToString()) || scoreLv == 0)
        {
            return;
        }
        Debuger.Log(reportedScore + "," + scoreLv);
#if UNITY_IOS
        Social.ReportScore(scoreLv, "lvRank" + rankId, (bool success) =>
        {
            if (success)
            {
                Debuger.Log("reportScoreLv success:" + success);
                PlayerPrefs.SetString(board, scoreLv.ToString());
            }
            else
            {
                Debuger.Log("reportScoreLv faild:" + success);
            }
        });
#endif
    }

    /// <summary>
    /// 当前可用遗物总数
    /// </summary>
    public static void reportScoreRelics()
    {
       
#if UNITY_IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string board = "relicsRank" + DataPort.user.data.uid;
            string reportedScore = PlayerPrefs.GetString(board, string.Empty);
            int scoreRelics = DataPort.relics.getRelicsAllNum();
            if (reportedScore.Equals(scoreRelics.ToString()) || scoreRelics == 0)
            {
                return;
            }
            Social.ReportScore(scoreRelics, "relicsRank" + rankId, (bool success) =>
            {
                if (success)
                {
                    Debuger.Log("reportScoreRelics success:" + success);
                    PlayerPrefs.SetString(board, scoreRelics.ToString());
                }
                else
                {
                    Debuger.Log("reportScoreRelics faild:" + success);
                }
            });
        }
#endif
    }

    /// <summary>
    /// 侦察兵 (成就id：2)
    /// </summary>
    public static void reportScoreKill()
    {
#if UNITY_IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string board = "killRank" + DataPort.user.data.uid;
            string reportedScore = PlayerPrefs.GetString(board, string.Empty);
            User_achieve userAchive = DataPort.achieve.GetUserAchieveIndex(2);
            int scoreKill = userAchive.progress;
            if (reportedScore.Equals(scoreKill.ToString()) || scoreKill == 0)
            {
                return;
            }
            Social.ReportScore(scoreKill, "killRank" + rankId, (bool success) =>
            {
                if (success)
                {
                    Debuger.Log("reportScoreRelicsSkill success:" + success);
                    PlayerPrefs.SetString(board, scoreKill.ToString());
                }
                else
                {
                    Debuger.Log("reportScoreRelicsSkill faild:" + success);
                }
            });
        }
#endif
    }

    /// <summary>
    /// 屠龙者
    /// </summary>
    public static void reportScoreKillDragon()
    {
#if UNITY_IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string board = "killDragonRank" + DataPort.user.data.uid;
            string reportedScore = PlayerPrefs.GetString(board, string.Empty);
            int scoreKillDragon = DataPort.user.data.killDragonNum;
            if (reportedScore.Equals(scoreKillDragon.ToString()) || scoreKillDragon == 0)
            {
                return;
            }
            Social.ReportScore(scoreKillDragon, "killDragonRank" + rankId, (bool success) =>
            {
                if (success)
                {
                    Debuger.Log("reportScoreRelicKillDragon success:" + success);
                    PlayerPrefs.SetString(board, scoreKillDragon.ToString());
                }
                else
                {
                    Debuger.Log("reportScoreRelicKillDragon faild:" + success);
                }
            });
        }
#endif
    }
}
