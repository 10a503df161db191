/*
 * Turns touches or mouse clicks on this object into begin, stay and end callbacks that receive the
 * zone itself, and keeps bDown and the last press position for polling. Touches arrive through the
 * public OnTouch methods, called from elsewhere, and mouse presses through OnMouseDown; once down,
 * Update fires the stay callback every frame and releases when the left mouse button is no longer
 * held.
 */
using UnityEngine;

public class TouchZone : MonoBehaviour
{

    [System.NonSerialized]
    public bool bDown;

    public OnTouchEventDelegate onTouchBegin;
    public OnTouchEventDelegate onTouchStay;
    public OnTouchEventDelegate onTouchEnd;

    int fingerID=-1;
    Vector2 clickPos;

    public Vector3 GetClickPos()
    {
        // Returns the screen position in pixels, widened to Vector3 with z set to 0.
        return clickPos;
    }

    public delegate void OnTouchEventDelegate(TouchZone z);

    public void OnTouchBegin(Touch t)
    {
        if(t.fingerId != -1)
            fingerID = t.fingerId;
        bDown = true;
        clickPos = t.position;
        if (onTouchBegin != null)
            onTouchBegin(this);
        
    }

    public void OnTouchStay(Touch t)
    {
        if (t.fingerId != -1)
            fingerID = t.fingerId;
        bDown = true;
        clickPos = t.position;
        if (onTouchStay != null)
            onTouchStay(this);
    }

    public void OnTouchEnd(Touch t)
    {
        if (t.fingerId != -1)
            fingerID = -1;
        bDown = false;

        if (onTouchEnd != null)
            onTouchEnd(this);
    }

    void Update()
    {
        if (bDown)
        {
            Stay();
            if (!Input.GetMouseButton(0))
            {
                OnMouseUpAsButton();
            }
        }
    }


    void Release()
    {
        bDown = false;
        if (onTouchEnd != null)
            onTouchEnd(this);
    }

    void Stay()
    {
        if (onTouchStay != null)
            onTouchStay(this);
    }

    public void OnMouseDown()
    {
        clickPos = Input.mousePosition;
        bDown = true;
        if (onTouchBegin != null)
            onTouchBegin(this);
    }

    public void OnMouseUpAsButton()
    {
        Release();
    }
}
