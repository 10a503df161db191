/*
 * Bundles a world position and a uniform scale for one liquid splash.
 */
using UnityEngine;

[System.Serializable]
public class CSplashEvent
{
    public Vector3 pos;
    public float scale;

    public CSplashEvent(Vector3 p,float s)
    {
        pos = p;
        scale = s;
    }
}
