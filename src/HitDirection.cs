/*
 * Bounces this body off a Player-tagged collider at a fixed speed of 23, keeping its direction but
 * forcing it upward.
 */
using UnityEngine;

public class HitDirection : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            Rigidbody2D rigid = gameObject.GetComponent<Rigidbody2D>();
            Vector3 direction = rigid.velocity.normalized;
            // Example: velocity (3, -4) normalizes to (0.6, -0.8), flips to (0.6, 0.8) and becomes
            // (13.8, 18.4).
            if (direction.y < 0)
            {
                direction.y *= -1;
            }
            rigid.velocity = direction * 23;
            Debuger.Log("velocity : " + rigid.velocity);
        }
    }
}
