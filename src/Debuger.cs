using UnityEngine;

/// <summary>
/// The game's log: prints through Debug.Log.
/// </summary>
public class Debuger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
