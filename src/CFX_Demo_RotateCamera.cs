/*
 * Orbits the object around rotationCenter about the world up axis, at speed degrees per second,
 * while the shared static flag is true.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour 
{
    public Transform rotationCenter;    // the position the camera should rotate around.
    public float speed = 30;            // the speed to rotate.
    /// <summary>
    /// Static, so setting it false stops every instance at once.
    /// </summary>
    public static bool rotating = true;    // whether or not the camera should rotate.
    
    
    void Update()
    {
        if(rotating)
        {
            // manually rotate the camera around its center at the set speed.
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);            
        }
    }
}
