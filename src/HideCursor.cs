/*
 * Hides the system mouse cursor as soon as this object wakes.
 */
using UnityEngine;

public class HideCursor : MonoBehaviour
{
    void Awake()
    {
        Screen.showCursor = false;
    
    }
}
