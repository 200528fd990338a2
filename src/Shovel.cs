/*
 * Moves the shovel to follow the mouse cursor in world space.
 */
using UnityEngine;

public class Shovel : MonoBehaviour
{
    public Camera cam;
    public int numHoles = 1;

    void Start()
    {
    }

    void Update()
    {
        Vector3 temp = cam.ScreenToWorldPoint(Input.mousePosition);
        // The depth is fixed at 50.
        temp.z = 50;
        transform.position = temp;
    }
}
