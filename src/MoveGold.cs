using UnityEngine;
using System.Collections;

public class MoveGold : MonoBehaviour, IPlayController 
{
    public void moveGetGold(float moveX, float moveY)
    {
        this.gameObject.SetActive(true);
        Hashtable ht1 = new Hashtable();

        ht1 = new Hashtable();
        // 1.5 second move in local coordinates; TweenEnd is called by name by iTween when it
        // finishes.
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
        // Each coin is single-use and removed when it arrives.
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
