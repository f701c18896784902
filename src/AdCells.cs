using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The server's clock: SEVER_TIME goes up by one each second of game time.
/// </summary>
public class TimerGlobal : MonoBehaviour
{
    public static TimerGlobal single;
    public static long SEVER_TIME = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    public Action<UnityEngine.Object> onTimerSecond;
    private float passed;

    void Awake()
    {
        single = this;
    }

    void Update()
    {
        passed += Time.deltaTime;
        while (passed >= 1)
        {
            passed -= 1;
            SEVER_TIME++;
            if (onTimerSecond != null)
                onTimerSecond(this);
        }
    }
}

/// <summary>
/// The cell of the action-point ad; hands itself to its GetActionButton.
/// </summary>
public class ActionCell : MonoBehaviour
{
    public Text timeCD;
    public Base_costGet baseCostGet;

    void Start()
    {
        GetComponentsInChildren<GetActionButton>()[0].StartInit(this);
    }
}

/// <summary>
/// The cell of the gold ad; hands itself to its GetCoinsButton.
/// </summary>
public class GoldCell : MonoBehaviour
{
    public Text timeCD;
    public Base_costGet baseCostGet;

    void Start()
    {
        GetComponentsInChildren<GetCoinsButton>()[0].StartInit(this);
    }
}
