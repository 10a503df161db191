/*
 * Switches between a blurred render path and a fallback at runtime. Start copies the saved blur
 * setting into the static bEnable and raises bChanged. Update then applies the pending change once
 * through Change, so other code can set bEnable and bChanged to trigger a switch on the next
 * frame.
 */
using UnityEngine;

public class BlurController : MonoBehaviour {

    public MonoBehaviour multiplanarBlur;
    public static bool bChanged;
    public static bool bEnable = false;
    public LayerMask cullingFallBack;
    public LayerMask cullingDefault;
    public Camera mainCamera;
    public Camera mainPlaneCamera;
    public float fieldOfView =60;

    void Start()
    {
        if (AppController.bBlurEnabled)
        {
            multiplanarBlur.enabled = true;
            bEnable = true;
        }
        else
        {
            multiplanarBlur.enabled = false;
            bEnable = false;
        }
		
		
		bChanged=true;
    }

    void Update()
    {
        if (bChanged)
        {
            Change();
            bChanged = false;
        }
    }

    void Change()
    {
        if (bEnable)
        {
            multiplanarBlur.enabled = true;
            mainCamera.cullingMask = cullingDefault;
            // In enabled mode the field of view is set on mainPlaneCamera; in fallback mode it
            // goes to mainCamera.
            mainPlaneCamera.fieldOfView = fieldOfView;
        }
        else
        {
            multiplanarBlur.enabled = false;
            mainCamera.cullingMask = cullingFallBack;
            mainCamera.fieldOfView = fieldOfView;
        }
    }
}
