/*
 * Flies this object with iTween over 1.5 seconds to local position (moveX, moveY), keeping it in
 * GameGlobal.om_coin_manager while it moves. iTween calls TweenEnd by name at the end, which
 * unregisters and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class MoveGold : MonoBehaviour, IPlayController 
{
    public void moveGetGold(float moveX, float moveY)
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
