using UnityEngine;

public class PositionInWorld : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        // Logs the screen and world position of a left click. Needs a camera tagged MainCamera, or
        // Camera.main is null.
        if (Input.GetMouseButtonDown(0))
        {
            Debuger.Log("Mouse Position : " + Input.mousePosition + ", " + Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }
}
