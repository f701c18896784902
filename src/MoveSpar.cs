/*
 * Moves this object in local space to (moveX, moveY) over 1.5 seconds and registers it with
 * GameGlobal.om_coin_manager. On arrival, iTween invokes TweenEnd by its name, removing and
 * destroying the object. Pause and resume toggle the iTween component.
 */
using UnityEngine;
using System.Collections;

public class MoveSpar : MonoBehaviour, IPlayController
{
    public void moveGetSpar(float moveX, float moveY)
    {
        this.gameObject.SetActive(true);
        Hashtable args = new Hashtable();
        args.Add("time", 1.5f);
        args.Add("islocal", true);
        args.Add("x", moveX);
        args.Add("y", moveY);

        args.Add("oncomplete", "TweenEnd");

        iTween.MoveTo(this.gameObject, args);
        GameGlobal.om_coin_manager.Add(this.gameObject);
    }

    public void TweenEnd()
    {
        GameGlobal.om_coin_manager.Remove(this.gameObject);
        Destroy(this.gameObject);
    }

    public void Game_Pause()
    {
        GetComponent<iTween>().enabled = false;
    }

    public void Game_Resume()
    {
        GetComponent<iTween>().enabled = true;
    }
}
