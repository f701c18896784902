using UnityEngine;

/// <summary>
/// The tutorial layer of the main scene. Its steps come in order; the step reached is kept in
/// PlayerPrefs. A step's target is lifted above the mask into "Canvas_Teach/container".
/// </summary>
public class TeachManager : MonoBehaviour
{
    public static GameObject TeachLayer;
    public const int BtnWatchADS = 1;
    public const int BtnCloseGold = 2;
    private const int LastStep = BtnCloseGold;
    private const string KEY_STEP = "teachStep";
    private static GameObject target;
    private static Transform targetParent;

    void Awake()
    {
        TeachLayer = gameObject;
        gameObject.SetActive(false);
    }

    public static bool isNextMy(int step)
    {
        return PlayerPrefs.GetInt(KEY_STEP, BtnWatchADS) == step;
    }

    public static void doMission(int step, GameObject _target)
    {
        if (!isNextMy(step))
            return;
        TeachLayer.SetActive(true);
        target = _target;
        targetParent = _target.transform.parent;
        _target.transform.SetParent(TeachLayer.transform.Find("Canvas_Teach/container"), true);
    }

    public static void finshMission(int step)
    {
        if (!isNextMy(step))
            return;
        if (target)
        {
            target.transform.SetParent(targetParent, true);
            target = null;
        }
        PlayerPrefs.SetInt(KEY_STEP, step + 1);
        if (step == LastStep && TeachLayer)
        {
            TeachLayer.SetActive(false);
        }
    }
}
