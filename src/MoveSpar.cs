using UnityEngine;
using System.Collections;

public class MoveSpar : MonoBehaviour, IPlayController
{
    public void moveGetSpar(float moveX, float moveY)
    {
        this.gameObject.SetActive(true);
        Hashtable ht1 = new Hashtable();

        ht1 = new Hashtable();
        // Same 1.5 second local move as MoveGold; the object destroys itself on arrival.
        ht1.Add("time", 3.0f / 2.0f);
        ht1.Add("islocal", true);
        ht1.Add("x", moveX);
        ht1.Add("y", moveY);

        ht1.Add("oncomplete", "TweenEnd");

        iTween.MoveTo(this.gameObject, ht1);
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
