/*
 * Maps screen-pixel rectangles to named virtual buttons and tracks press, release and double tap
 * for each. Update advances a running clock each frame and tests the left mouse button against
 * every area; FetchTouches and ReleaseTouches apply the same rules to touches. An area fires
 * onTouch either every frame it is held or once per press, and a press within half a second of the
 * area's stored timer counts as a double tap. Callers look areas up by name and assign the
 * delegates; editor gizmos preview the areas on an iPad or iPhone sized screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnScreenInputWraper : MonoBehaviour
{
    [System.Serializable]
    public class OnScreenTouchArea
    {
        /// <summary>
        /// Lookup key for GetArea; two areas with the same name make Awake throw on Dictionary.Add.
        /// </summary>
        public string name;
        /// <summary>
        /// Screen pixels with the origin at the bottom-left, the same space as Input.mousePosition
        /// and Touch.position.
        /// </summary>
        public Rect areaCord;
        /// <summary>
        /// When true, onTouch fires every frame the area is held and onTouchEnd every frame it is
        /// not; when false, each fires once per press and once per release.
        /// </summary>
        public bool bContinuous;
        [System.NonSerialized]
        public bool bPressed;
        [System.NonSerialized]
        public bool bDoubleTap;
        /// <summary>
        /// Set to globalTimer by CheckIfStillTouched when a touch lies outside the area, and by
        /// MouseInput when the button is released; it starts at 0, so any press in the clock's
        /// first half second counts as a double tap.
        /// </summary>
        [System.NonSerialized]
        public float timer;

        [System.NonSerialized]
        public OnTouch onTouch;
        [System.NonSerialized]
        public OnTouchEnd onTouchEnd;

        public delegate void OnTouch();
        public delegate void OnTouchEnd();
    }
    public List<OnScreenTouchArea> touchZones;
    /// <summary>
    /// Seconds since this component began updating, summed from Time.deltaTime.
    /// </summary>
    float globalTimer = 0.0f;
    static OnScreenInputWraper instance;
    Dictionary<string, OnScreenTouchArea> touchDict = new Dictionary<string, OnScreenTouchArea>();
    /// <summary>
    /// Largest gap in seconds between the stored timer and a new press that still counts as a
    /// double tap: timer 3.2 and a press at 3.6 give 0.4, a double tap.
    /// </summary>
    float treshold = 0.5f;
    public static OnScreenInputWraper Instance()
    {
        if (instance != null)
            return instance;
        instance = FindObjectOfType(typeof (OnScreenInputWraper)) as OnScreenInputWraper;
        return instance;
    }
    // Use this for initialization
    void Awake()
    {
        // Setting this here lets Instance() return this object without a scene search once it has
        // woken.
        instance = this;
        foreach (var area in touchZones)
        {
            touchDict.Add(area.name, area);
        }
    }

    public OnScreenTouchArea GetArea(string s)
    {
        // Returns null for unknown names, so callers must check before assigning delegates.
        if (touchDict.ContainsKey(s))
            return touchDict[s];
        return null;
    }

    public enum EDisplayArea
    {
        EDA_IPhone,
        EDA_IPad,
    }


    public EDisplayArea displayArea = EDisplayArea.EDA_IPad;

       Vector3 newSize = Vector3.zero;
    // Update is called once per frame
    void Update()
    {
        globalTimer += Time.deltaTime;
        MouseInput();
    }

    bool CheckIfInZone(Vector2 touchPos, OnScreenTouchArea area)
    {
        // Rect.Contains includes the left and bottom edges but not the right and top.
        if(area.areaCord.Contains(touchPos ))
            return true;
        return false;
    }

    bool CheckIfInZone(Vector3 MousePos, OnScreenTouchArea area)
    {
        Vector2 v = new Vector2(MousePos.x, MousePos.y);
        return CheckIfInZone(v, area);
    }

    void FetchTouches()
    {
        foreach (var area in touchZones)
        {
            // Every touch is tested against every area, so two fingers in one continuous area fire
            // onTouch twice in that frame.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (CheckIfInZone(Input.GetTouch(i).position, area))
                {
                    if (area.bContinuous)
                    {
                        area.bPressed = true;
                        if (globalTimer - area.timer <= treshold)
                        {
                            area.bDoubleTap = true;
                        }
                        else
                        {
                            area.bDoubleTap = false;
                        }
                        if (area.onTouch != null)
                            area.onTouch();
                        
                    }
                    else if(!area.bPressed)
                    {
                        area.bPressed = true;
                        if (globalTimer - area.timer <= treshold )
                        {
                            area.bDoubleTap = true;
                        }
                        else
                        {
                            area.bDoubleTap = false;
                        }
                        if (area.onTouch != null)
                            area.onTouch();
                    }
                   
                }
            }
        }
    }

    void ReleaseTouches()
    {
        foreach (var area in touchZones)
        {
            // An area is released only when CheckIfStillTouched returns false, which includes any
            // frame with no touches at all.
            if (!CheckIfStillTouched(area))
            {
                if (area.bContinuous)
                {
                    area.bPressed = false;
                    if (area.onTouchEnd != null)
                        area.onTouchEnd();
                }
                else if (area.bPressed)
                {
                    area.bPressed = false;
                    if (area.onTouchEnd != null)
                        area.onTouchEnd();
                }
                    

            }
        }
    }

    bool CheckIfStillTouched(OnScreenTouchArea area)
    {
        // Returns true only if every current touch lies inside the area; any touch outside it,
        // even one in another area, makes it return false, stamps the area's timer and clears its
        // double-tap flag.
        int touches = Input.touchCount;
        if (touches == 0)
            return false;
        bool bTouched= true;
        for (int i = 0; i < touches; i++)
        {
            if (!CheckIfInZone(Input.GetTouch(i).position, area))
            {
                bTouched = false;
                print(area.timer + " " + globalTimer);
                area.timer = globalTimer;
                area.bDoubleTap = false;
            }
            
        }
        return bTouched;
    }

    void MouseInput()
    {
        foreach (var area in touchZones)
        {
            // The button is read per area; holding it outside an area leaves that area unchanged,
            // and only releasing the button ends a press.
            if (Input.GetMouseButton(0))
            {
                if (CheckIfInZone(Input.mousePosition, area))
                {
                    if (area.bContinuous)
                    {
                        area.bPressed = true;
                        if (globalTimer - area.timer <= treshold)
                        {
                            area.bDoubleTap = true;
                        }
                        else
                        {
                            area.bDoubleTap = false;
                        }
                        if (area.onTouch != null)
                            area.onTouch();
                    }
                    else if (!area.bPressed)
                    {
                        area.bPressed = true;
                        print(area.timer + " " + globalTimer);
                        if (globalTimer - area.timer <= treshold)
                        {
                            area.bDoubleTap = true;
                        }
                        else
                        {
                            area.bDoubleTap = false;
                        }
                        if (area.onTouch != null)
                            area.onTouch();
                    }

                }
            }
            else
            {
                // With the button up, continuous areas get onTouchEnd every frame, while
                // once-per-press areas get it only on the first frame after release.
                if (area.bPressed)
                    area.timer = globalTimer;
                if (area.bContinuous)
                {
                    area.bPressed = false;
                    if (area.onTouchEnd != null)
                        area.onTouchEnd();
                }
                else if (area.bPressed)
                {
                    area.bPressed = false;
                    if (area.onTouchEnd != null)
                        area.onTouchEnd();
                }

            }
        }
    }
    void DrawArea(EDisplayArea area)
    {
        Vector3 size = Vector3.zero;
       
        switch (area)
        {
            case EDisplayArea.EDA_IPad:
                size.x = 1024;
                size.y = 768;
                break;


            case EDisplayArea.EDA_IPhone:
                size.x = 960;
                size.y = 640;

                break;
        }

        size.z = 1000;

        Gizmos.matrix = transform.localToWorldMatrix;

        float szY = camera.orthographicSize;

        float px = (szY * 2) / size.y;

        newSize.x = size.x * px;
        newSize.y = size.y * px;
        newSize.z = camera.far;

        Gizmos.color = Color.white;

        Gizmos.DrawWireCube(Vector3.forward * newSize.z * 0.5f, newSize);
        
        foreach (OnScreenTouchArea area2 in touchZones)
        {
            Gizmos.color = area2.bPressed ? Color.blue : Color.red;
            Gizmos.DrawWireCube(CalcOnScreenPos(area2.areaCord, px), CalcOnScreenSize(area2.areaCord, px));
        }

    }

    Vector3 CalcOnScreenPos(Rect r, float px)
    {
        Vector3 v = Vector3.zero;

        // Shifts from the screen's bottom-left pixel origin to the box centre: with px 0.01 on a
        // 1024-wide screen, a rect at x 0 with width 100 lands at -5.12 + 0.5 = -4.62.
        v.x = -newSize.x * 0.5f + (r.x + r.width * 0.5f) * px;
        v.y = -newSize.y * 0.5f + (r.y + r.height * 0.5f) * px;

        return v;
    }

    Vector3 CalcOnScreenSize(Rect r, float px)
    {
        return new Vector3(r.width, r.height, 0) * px;
    }

    private void OnDrawGizmos()
    {
        DrawArea(displayArea);

    }
}
