// Stand-in for the iTween tween plug-in: MoveTo with the keys the game passes
// (time, islocal, x, y, oncomplete), driven by Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, passed;
    bool isLocal;
    string oncomplete;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        tween.to = new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : tween.from.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : tween.from.y, tween.from.z);
        tween.oncomplete = args["oncomplete"] as string;
    }

    void Update()
    {
        passed = Math.Min(passed + Time.deltaTime, time);
        // Moves linearly, whereas real iTween eases, with easeOutExpo by default.
        Vector3 at = from + (to - from) * (time > 0 ? passed / time : 1);
        if (isLocal) transform.localPosition = at;
        else transform.position = at;
        if (passed < time) return;
        Destroy(this);
        enabled = false;
        if (oncomplete != null) SendMessage(oncomplete);
    }
}
