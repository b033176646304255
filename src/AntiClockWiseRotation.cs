/*
 * Turns its object by −1 degree about Z every frame.
 */
using UnityEngine;

public class AntiClockWiseRotation : MonoBehaviour
{
        void Update ()
        {
                transform.Rotate( new Vector3 (0, 0, -1));
        }
}
