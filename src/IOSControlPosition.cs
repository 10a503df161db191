/*
 * Places and uniformly scales this object once in Awake using one of two inspector presets, chosen
 * by screen width: wider than 961 pixels uses the iPad values, otherwise the iPhone values. Both
 * presets get the same extra +1 on y and −10 on z.
 */
using UnityEngine;

public class IOSControlPosition : MonoBehaviour {

    public Vector3 iPhonePosition;
    public float iPhoneScale;
    public Vector3 iPadPosition;
    public float iPadScale;

   
  
   
    void Awake()
    {
        if (Screen.width > 961)
        {
            transform.position = new Vector3(iPadPosition.x, iPadPosition.y +1, iPadPosition.z-10);
            transform.localScale = new Vector3(iPadScale, iPadScale, iPadScale);
        }
        else
        {
            transform.position = new Vector3(iPhonePosition.x, iPhonePosition.y +1, iPhonePosition.z-10);
            transform.localScale = new Vector3(iPhoneScale, iPhoneScale, iPhoneScale);
        }
    }


}
