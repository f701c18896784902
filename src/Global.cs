/*
 * Tracks the game state in status and routes the Escape key by it. In the lobby or results it
 * opens the quit panel, in battle it pauses through FightUI, and while paused it calls PauseUI's
 * exit. The component survives scene loads.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    // 0 大厅 1 结算 2 战斗 3 暂停
    public static int status = 0;
    public GameObject quitPanel;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickExit();
        }
    }

    /// <summary>
    /// Once true, ShowExit opens no further quit panel.
    /// </summary>
    public static bool ShowExitFlag=false;
    public void ClickExit()
    {
        if (status == 0)
        {

            ShowExit();
        }
        else if (status == 1)
        {

            ShowExit();
        }
        else if( status ==2 )
        {
            // Only the first FightUI-tagged object that has a FightUI component is paused.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("FightUI");
            for (int i = 0; i < objs.Length; i++) {
                FightUI fightUI=objs[i].GetComponent<FightUI>();
                if (fightUI != null)
                {
                    fightUI.ClickPause();
                    break;
                }
            }
            
        }
        else if( status == 3 )
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag("FightUI");
            for (int i = 0; i < objs.Length; i++)
            {
                PauseUI pauseUI = objs[i].GetComponent<PauseUI>();
                if (pauseUI != null)
                {
                    pauseUI.ClickExit();
                    break;
                }
            }
        }
    }

    public static void ShowExit()
    {
        if (!ShowExitFlag)
        {
            GameObject go = Resources.Load<GameObject>("FuncModule/quitPanel");
            Instantiate(go);
            // Opening the panel also sets status to 0.
            status=0;
            ShowExitFlag = true;
        }
    }
}
