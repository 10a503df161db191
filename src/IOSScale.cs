/*
 * In Start, sets a uniform scale of iPadScale when the screen is wider than 961 pixels, otherwise
 * iPhoneScale.
 */
using UnityEngine;

public class IOSScale : MonoBehaviour {

    public float iPhoneScale;
    public float iPadScale;
    // Use this for initialization
    void Start()
    {
        if (Screen.width > 961)
        {
            transform.localScale = new Vector3(iPadScale, iPadScale, iPadScale);
        }
        else
        {
            transform.localScale = new Vector3(iPhoneScale, iPhoneScale, iPhoneScale);
        }
    }

}
