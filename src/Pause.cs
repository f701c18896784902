/*
 * Pausing and resuming a fight. FightUI stops time through the object tagged GameController and
 * opens the pause panel; PauseUI resumes and closes it. ObjectManager keeps registries of live
 * objects in GameGlobal; DelSelf adds itself in Awake and removes itself in OnDestroy. DelSelf has
 * Game_Pause and Game_Resume but does not implement IPlayController.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Anything the pause buttons stop and restart.
/// </summary>
public interface IPlayController
{
    void Game_Pause();
    void Game_Resume();
}

/// <summary>
/// The live objects of one kind, by instance id.
/// </summary>
public class ObjectManager
{
    private Dictionary<int, GameObject> objects = new Dictionary<int, GameObject>();

    public void Add(GameObject obj)
    {
        // The instance id is unique among live objects, so adding the same object twice only
        // overwrites.
        objects[obj.GetInstanceID()] = obj;
    }

    public void Remove(GameObject obj)
    {
        objects.Remove(obj.GetInstanceID());
    }

    public Dictionary<int, GameObject> GetObjects()
    {
        // A copy is returned, so callers can loop over it while destroyed effects remove
        // themselves from the original.
        return new Dictionary<int, GameObject>(objects);
    }
}

public static class GameGlobal
{
    public static ObjectManager om_effect_manager = new ObjectManager();
    public static ObjectManager om_coin_manager = new ObjectManager();
    public static ObjectManager om_cc_manager = new ObjectManager();
}

public static class GameUtils
{
    public static void PauseEffect(GameObject effect)
    {
        SetEffectSpeed(effect, 0);
    }

    public static void ResumeEffect(GameObject effect)
    {
        SetEffectSpeed(effect, 1);
    }

    private static void SetEffectSpeed(GameObject effect, float speed)
    {
        // Only active Animators are reached; speed 0 freezes them in place, and 1 restores normal
        // speed.
        foreach (Animator animator in effect.GetComponentsInChildren<Animator>())
        {
            animator.speed = speed;
        }
    }

    public static IPlayController GetManager()
    {
        // Throws NullReferenceException when no object carries the tag; GetComponent also works
        // with an interface type.
        return GameObject.FindWithTag("GameController").GetComponent<IPlayController>();
    }

    public static IPlayController GetPlayer()
    {
        return GameObject.FindWithTag(ResString.tag_player).GetComponent<IPlayController>();
    }
}

/// <summary>
/// An effect that destroys itself after time seconds; the count stops while paused.
/// </summary>
public class DelSelf : MonoBehaviour
{
    public float time = 1;
    private bool isPause;

    void Awake()
    {
        GameGlobal.om_effect_manager.Add(gameObject);
    }

    void Update()
    {
        // Once time reaches 0 Destroy has been called, so the guard avoids repeating it; an effect
        // whose time starts at 0 or less is never destroyed here.
        if (isPause || time <= 0)
            return;
        // deltaTime is scaled, so when FightManager sets timeScale to 0 the count also stops, even
        // without isPause.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        GameGlobal.om_effect_manager.Remove(gameObject);
    }

    public void Game_Pause()
    {
        isPause = true;
    }

    public void Game_Resume()
    {
        isPause = false;
    }
}

/// <summary>
/// The fight's manager: pausing stops game time.
/// </summary>
public class FightManager : MonoBehaviour, IPlayController
{
    public void Game_Pause()
    {
        // With timeScale 0, scaled deltaTime is 0 and physics steps stop, but Update still runs.
        Time.timeScale = 0;
    }

    public void Game_Resume()
    {
        Time.timeScale = 1;
    }
}

public class FightUI : MonoBehaviour
{
    public PauseUI pausePanel;

    public void ClickPause()
    {
        // Status is 3 while the pause panel is open, and 2 again after exit.
        Global.status = 3;
        GameUtils.GetManager().Game_Pause();
        pausePanel.gameObject.SetActive(true);
    }
}

public class PauseUI : MonoBehaviour
{
    public void ClickExit()
    {
        Global.status = 2;
        GameUtils.GetManager().Game_Resume();
        gameObject.SetActive(false);
    }
}
