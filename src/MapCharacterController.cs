/*
 * Moves a map character between linked map points and launches the level tied to the point it
 * stands on. Start restores the saved point, places the character there, and subscribes to the
 * touch zones of the current, previous and next points. MoveTo unsubscribes from the old zones,
 * jumps to the new point, then fetches and subscribes to the new point's zones, so handlers always
 * belong to the neighbours of currentPoint. Touches on a neighbour's zone move the character;
 * touches on the current point or the play zone load its level; the back zone loads "Menu". Update
 * only keeps the sprite animation in step with state.
 */
using UnityEngine;

public class MapCharacterController : MonoBehaviour 
{
	// Reference to Animation
	tk2dAnimatedSprite anim;
	
	// Animation states of the map character
	public enum EMapCharacterState
	{
		Idle,
		Bored,
		Move,
		Start,
	};

	/// <summary>
	/// Last state applied to the sprite; Animate compares it with state so Play runs only on a
	/// change. Both fields start at Idle, the first enum value, so unless state is set otherwise
	/// nothing plays until it changes.
	/// </summary>
	EMapCharacterState animationState;
	
	public EMapCharacterState state;
	
	// the current point
	public MapPoint currentPoint;
	
	// the Motor
	public IMotor motor;
	
	// Find when moving between points
	bool bMoving;
    /// <summary>
    /// Cached so RemoveTouchZoneCalls unsubscribes the same zone instances that AddTouchZoneCalls
    /// subscribed.
    /// </summary>
    TouchZone previous_point_touch_zone;
    TouchZone current_point_touch_zone;
    TouchZone next_point_touch_zone;
    public TouchZone touch_zone_back;
    public TouchZone touch_zone_play;

    public Color selectionColor;

    public tk2dSprite sprite_back;
    public tk2dSprite sprite_play;

	void Start () 
	{
		anim					= GetComponentInChildren<tk2dAnimatedSprite>();
		
		// A saved id of 0 means nothing was saved, and currentPoint keeps the value assigned in
		// the Inspector.
		int saveData = AppController.GetLastPoint();

		if(saveData != 0)
		{
			currentPoint = MapController.GetMapPointFromID(saveData);
		}

		// currentPoint must be non-null here, whether restored or assigned in the Inspector.
		transform.position = currentPoint.transform.position;
		MapController.SetCurrentMapPoint(currentPoint);
	
		// GetTouchZones must fill the cached fields before AddTouchZoneCalls subscribes to them.
		GetTouchZones();
		AddTouchZoneCalls();

        // The back and play zones are subscribed once here and are not touched by MoveTo, unlike
        // the point zones.
        touch_zone_back.onTouchBegin += new TouchZone.OnTouchEventDelegate(BackTouchZoneBegin);
        touch_zone_back.onTouchEnd   += new TouchZone.OnTouchEventDelegate(BackTouchZoneEnd);

        touch_zone_play.onTouchBegin += new TouchZone.OnTouchEventDelegate(PlayTouchZoneBegin);
        touch_zone_play.onTouchEnd   += new TouchZone.OnTouchEventDelegate(PlayTouchZoneEnd);
	}


	void Update () 
	{
		Animate ();
	}

    void PlayTouchZoneBegin(TouchZone z)
    {
        sprite_play.color    = selectionColor;
    }

    void PlayTouchZoneEnd(TouchZone z)
    {
        sprite_play.color = Color.white;
       
        // Level id 6 loads the scene named "Comics_01"; every other id is passed as a build index.
        if(currentPoint.levelID == 6)
		{
			Application.LoadLevel("Comics_01");
		}
		else
		{
		    Application.LoadLevel(currentPoint.levelID);
		}
    }

    void BackTouchZoneBegin(TouchZone z)
    {
        sprite_back.color    = selectionColor;
    }

    void BackTouchZoneEnd(TouchZone z)
    {
        sprite_back.color = Color.white;
        Application.LoadLevel("Menu");
    }

   

    void PrevPointTouchZoneBegin(TouchZone z)
    {
    }
    
    void PrevPointTouchZoneEnd(TouchZone z)
    {
        // Moving back needs only a previous point, while moving forward also needs the next point
        // to be unlocked.
        if(currentPoint.prevPoint != null)
        {
            MoveTo(currentPoint.prevPoint, currentPoint.prevDirection);
        }
    }

    void CurrPointTouchZoneBegin(TouchZone z)
	{
	}

    void CurrPointTouchZoneEnd(TouchZone z)
    {
		if(currentPoint.levelID == 6)
		{
			Application.LoadLevel("Comics_01");
		}
		else
		{
		    Application.LoadLevel(currentPoint.levelID);
		}
    }

    void NextPointTouchZoneBegin(TouchZone z)
    {
    }
    
    void NextPointTouchZoneEnd(TouchZone z)
    {
        if(currentPoint.nextPoint != null && currentPoint.nextPoint.bUnlocked == true)
        {
            MoveTo(currentPoint.nextPoint, currentPoint.nextDirection);
        }
    }

    void GetTouchZones()
    {

        // Fields for missing neighbours are left as they are; MoveTo calls ClearTouchZones first,
        // so stale zones are not kept.
        if(currentPoint.prevPoint != null)
        {
            previous_point_touch_zone    = currentPoint.prevPoint.touch_zone_point;
      
        }

        if(currentPoint != null)
        {
           current_point_touch_zone  = currentPoint.touch_zone_point;
        }

        if(currentPoint.nextPoint != null)
        {
            next_point_touch_zone     = currentPoint.nextPoint.touch_zone_point;
        }
    }

    void ClearTouchZones()
    {
        previous_point_touch_zone    = null;
        current_point_touch_zone     = null;
        next_point_touch_zone        = null;
    }

    void AddTouchZoneCalls()
    {

        // Uses the same neighbour checks as GetTouchZones, so only the fields it filled get
        // handlers.
        if(currentPoint.prevPoint != null)
        {
            previous_point_touch_zone.onTouchBegin   += new TouchZone.OnTouchEventDelegate(PrevPointTouchZoneBegin);
            previous_point_touch_zone.onTouchEnd     += new TouchZone.OnTouchEventDelegate(PrevPointTouchZoneEnd);
        }

        if(currentPoint != null)
        {    
            current_point_touch_zone.onTouchBegin    += new TouchZone.OnTouchEventDelegate(CurrPointTouchZoneBegin);
            current_point_touch_zone.onTouchEnd      += new TouchZone.OnTouchEventDelegate(CurrPointTouchZoneEnd);
        }

        if(currentPoint.nextPoint != null)
        {
            next_point_touch_zone.onTouchBegin       += new TouchZone.OnTouchEventDelegate(NextPointTouchZoneBegin);
            next_point_touch_zone.onTouchEnd         += new TouchZone.OnTouchEventDelegate(NextPointTouchZoneEnd);
        }
    }

    /// <summary>
    /// Must run while currentPoint is still the old point, because the old point's neighbours
    /// decide which cached zones lose their handlers. Removing a freshly built delegate works
    /// because delegates compare equal by target and method.
    /// </summary>
    void RemoveTouchZoneCalls()
    {
        if(currentPoint.prevPoint != null)
        {
            previous_point_touch_zone.onTouchBegin   -= new TouchZone.OnTouchEventDelegate(PrevPointTouchZoneBegin);
            previous_point_touch_zone.onTouchEnd     -= new TouchZone.OnTouchEventDelegate(PrevPointTouchZoneEnd);
        }

        if(currentPoint != null)
        {    
            current_point_touch_zone.onTouchBegin    -= new TouchZone.OnTouchEventDelegate(CurrPointTouchZoneBegin);
            current_point_touch_zone.onTouchEnd      -= new TouchZone.OnTouchEventDelegate(CurrPointTouchZoneEnd);
        }

        if(currentPoint.nextPoint != null)
        {
            next_point_touch_zone.onTouchBegin       -= new TouchZone.OnTouchEventDelegate(NextPointTouchZoneBegin);
            next_point_touch_zone.onTouchEnd         -= new TouchZone.OnTouchEventDelegate(NextPointTouchZoneEnd);
        }
    }

	//
	// Animation Stuff
	// 
	void Animate()
	{
		if(anim != null && animationState != state)
		{
			// Move plays "Walk", Idle plays "Idle", and Bored and Start stop the animation.
			switch(state)
			{
			case EMapCharacterState.Move:
				anim.Play("Walk");
				break;
			case EMapCharacterState.Idle:
				anim.Play("Idle");
				break;
			default:
				anim.Stop();
				break;
			}
			
			animationState = state;
		}
	}


	//
	// Input Stuff
	//
	void CheckInput()
	{

		// Escape returns to the menu even while moving.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}

		if(!bMoving)
		{
			float x = motor.GetInput_Horizontal();
			float y = motor.GetInput_Vertical();
			
			Vector3 input_vec	= new Vector3(x, y, 0.0f);
			// Inputs of magnitude 0.2 or less count as no direction.
			if(input_vec.magnitude > 0.2f)
			{
				// figure out direction of input
				float dot		= Vector3.Dot(currentPoint.nextDirection, input_vec);
				if(dot > 0.1f)
				{
					if(currentPoint.nextPoint != null && currentPoint.nextPoint.bUnlocked)
					MoveTo(currentPoint.nextPoint, currentPoint.nextDirection);
				}
				else 
				{
					if(currentPoint.prevPoint != null)
						MoveTo(currentPoint.prevPoint, currentPoint.prevDirection);
				}
				
			}
			// stopped moving, 
			else if(motor.GetInput_Attack_TypeA() || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
			{
                if(currentPoint.levelID == 6)
				{
					Application.LoadLevel("Comics_01");
				}
				else
				{
                    Application.LoadLevel(currentPoint.levelID);
				}

			}
		}
	}

	// point to point movement
	void MoveTo(MapPoint newPoint, Vector3 dir)
	{
		// Unsubscribe and clear before currentPoint changes; otherwise the old point's handlers
		// would stay attached to its zones.
		RemoveTouchZoneCalls();
		ClearTouchZones();

		currentPoint = newPoint;
		// The character jumps straight to the new point without animating along the path.
		gameObject.transform.position = currentPoint.transform.position;

		MapController.SetCurrentMapPoint(null);
		MapController.SetCurrentMapPoint(newPoint);
	
		// Setting Idle lets Animate switch the sprite back to "Idle" after any walk.
		state = EMapCharacterState.Idle;
	
		bMoving = false;

		// bMoving is false here, so the new point's zones are always fetched and subscribed.
		if(!bMoving)
		{
			GetTouchZones();
			AddTouchZoneCalls();
		}
	}

}
