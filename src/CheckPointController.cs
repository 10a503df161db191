/*
 * Acts as a checkpoint trigger: when the player enters an enabled checkpoint, it reports itself to
 * LevelController as the active one, disables itself and plays its activation animation. On
 * respawn, LevelController calls ResetObjects on the active checkpoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPointController : MonoBehaviour
{
	public bool bStartPos;
	
	private tk2dAnimatedSprite anim;
	
	
	//toto budu..... RESET object je ked hrac spawni odznova a resetne objekt danej sceny....
	
	
	public List<Transform> resetObjects;
	
	void Start () 
	{
		anim=GetComponentInChildren<tk2dAnimatedSprite>();
		if(bStartPos)
		{
			Destroy(anim.gameObject);
		}
	}
		
	void Update () 
	{
		
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.tag=="Player" && bEnabled)
		{
			LevelController.BroadCastNewCheckPoint(this);
			bEnabled=false;
			
			CheckPointAnimation();
		}
	}
	
	void CheckPointAnimation()
	{
		if(anim!=null)
			anim.Play("Activate");
	}
	
	/// <summary>
	/// Cleared on activation so re-entering does nothing; LevelController sets it back to true when
	/// a different checkpoint activates.
	/// </summary>
	public bool bEnabled=true;
	public void SetInactive()
	{
		if(anim!=null)
			anim.Play("InActive");
	}
	
	public void ResetObjects()
	{
		
		foreach(Transform o in resetObjects)
		{
			// DontRequireReceiver lets a listed transform without a ResetObject method pass
			// without an error.
			o.SendMessage("ResetObject",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
}
