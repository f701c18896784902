using UnityEngine;
using System.Collections;

public class MoveSpar : MonoBehaviour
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
    }

    public void TweenEnd()
    {
        Destroy(this.gameObject);
    }
}
