/*
 * Destroys its own GameObject lifetime seconds after Awake, two by default.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float lifetime = 2;

    void Awake()
    {
        Destroy(gameObject, lifetime);
    }
}
