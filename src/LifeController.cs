/*
 * Shows up to five life icons. Start records each icon's resting position and a hidden spot 4
 * units above it, then starts an endless wobble coroutine per icon. SetLives goes through the
 * cached instance to ShowLives, which drops the first N icons back to rest and lifts the others
 * out of view with iTween.
 */
using UnityEngine;
using System.Collections;


public class LifeController : MonoBehaviour {
	
	public Transform life1;
	public Transform life2;
	public Transform life3;
	public Transform life4;
	public Transform life5;
	
	Vector3[] orgPos;
	Vector3[] destPos;
	
	static LifeController instance;
	/// <summary>
	/// Awake sets instance, so the scene search is a fallback; when none exists it logs an error
	/// and returns null, which SetLives checks for.
	/// </summary>
	public static LifeController Instance()
	{
		if(instance != null) 
			return instance;
		instance = FindObjectOfType(typeof(LifeController)) as LifeController;
		
		if (instance == null) {
			Debug.LogError("ERROR");
		}
		return instance;
		
	}
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	
		// Both arrays are filled here, so ShowLives relies on Start having run.
		orgPos = new Vector3[5];
		destPos = new Vector3[5];
		
		orgPos[0] = life1.position;
		orgPos[1] = life2.position;
		orgPos[2] = life3.position;
		orgPos[3] = life4.position;
		orgPos[4] = life5.position;
		
		int i = 0;
		
		foreach(Vector3 p in orgPos)
		{
			// e.g. a rest position of (1,2,0) gives a hidden position of (1,6,0).
			destPos[i] = p + (Vector3.up*4.0f);
			i += 1;
		}
		
		StartCoroutine(JuggleObject(life1));
		StartCoroutine(JuggleObject(life2));
		StartCoroutine(JuggleObject(life3));
		StartCoroutine(JuggleObject(life4));
		StartCoroutine(JuggleObject(life5));
		
	}
	
	public static void SetLives(int lives)
	{
		LifeController lc = Instance();
		if(lc != null)
		{
			lc.ShowLives(lives);
		}
	}
	
	public void ShowLives(int lives)
	{
		// A count of 1 to 5 keeps that many icons from life1 onward and hides the rest. Any other
		// value, including 0, hides all five with delays staggered from 0.1s to 0.9s.
		switch(lives)
		{
			case 5:
			{
				SetPos(life1,orgPos[0],false);
				SetPos(life2,orgPos[1],false);
				SetPos(life3,orgPos[2],false);
				SetPos(life4,orgPos[3],false);
				SetPos(life5,orgPos[4],false);
				break;
			}
			
			case 4:
			{
				SetPos(life1,orgPos[0],false);
				SetPos(life2,orgPos[1],false);
				SetPos(life3,orgPos[2],false);
				SetPos(life4,orgPos[3],false);
				SetPos(life5,destPos[4],true);
				break;
			}
			
			case 3:
			{
				SetPos(life1,orgPos[0],false);
				SetPos(life2,orgPos[1],false);
				SetPos(life3,orgPos[2],false);
				SetPos(life4,destPos[3],true);
				SetPos(life5,destPos[4],true);
				break;
			}
			
			case 2:
			{
				SetPos(life1,orgPos[0],false);
				SetPos(life2,orgPos[1],false);
				SetPos(life3,destPos[2],true);
				SetPos(life4,destPos[3],true);
				SetPos(life5,destPos[4],true);
				break;
			}
			
			case 1:
			{
				SetPos(life1,orgPos[0],false);
				SetPos(life2,destPos[1],true);
				SetPos(life3,destPos[2],true);
				SetPos(life4,destPos[3],true);
				SetPos(life5,destPos[4],true);
				break;
			}
			
			default:
			{
				SetPos(life1,destPos[0],true,0.1f);
				SetPos(life2,destPos[1],true,0.3f);
				SetPos(life3,destPos[2],true,0.5f);
				SetPos(life4,destPos[3],true,0.7f);
				SetPos(life5,destPos[4],true,0.9f);
				break;
			}
		
		}
	}
	
	/// <summary>
	/// Hiding uses easeInBounce over 0.5s after 0.1s. Showing bounces in over 1s after a random
	/// delay of 0 to 0.6s, so the icons land at different times.
	/// </summary>
	void SetPos(Transform t,Vector3 pos, bool bHide)
	{
		iTween.EaseType easeType = iTween.EaseType.easeOutBounce;
		float time = 1.0f;
		float delay = 0.1f;
		
		if(bHide)
		{
			easeType = iTween.EaseType.easeInBounce;
			time = 0.5f;
		}else{
			delay = Random.Range(0.0f,0.6f);
		}
		
		iTween.MoveTo(t.gameObject,iTween.Hash
							("easetype",easeType,
				             "time",time,
							"position",pos,
							 "delay",delay
							));
	}
	
	/// <summary>
	/// Same as the other overload, but hiding uses easeInExpo and the given delay d; d is ignored
	/// when showing.
	/// </summary>
	void SetPos(Transform t,Vector3 pos, bool bHide, float d)
	{
		iTween.EaseType easeType = iTween.EaseType.easeOutBounce;
		float time = 1.0f;
		float delay = d;
		
		if(bHide)
		{
			easeType = iTween.EaseType.easeInExpo;
			time = 0.5f;
		}else{
			delay = Random.Range(0.0f,0.6f);
		}
		
		iTween.MoveTo(t.gameObject,iTween.Hash
							("easetype",easeType,
				             "time",time,
							"position",pos,
							 "delay",delay
							));
	}
		
	/// <summary>
	/// Punches the icon's position and rotation along x with a random strength of -0.15 to 0.15 for
	/// 2 to 3.5s, waits that long, then starts itself again. Each icon therefore wobbles for as
	/// long as this object runs coroutines.
	/// </summary>
	IEnumerator JuggleObject(Transform t)
	{
		float timer = Random.Range(2f, 3.5f);
		float power = Random.Range(-0.15f, 0.15f);
		iTween.PunchPosition(t.gameObject,iTween.Hash("amount",Vector3.right*power,"time",timer));
		iTween.PunchRotation(t.gameObject,iTween.Hash("amount",Vector3.right*power,"time",timer));
		yield return new WaitForSeconds(timer);
		
		StartCoroutine(JuggleObject(t));
	}
}
