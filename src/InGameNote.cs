/*
 * Holds a text note and marks its object with the "Note" gizmo icon.
 */
using UnityEngine;

[AddComponentMenu("Ralratix/InGame Note")]
public class InGameNote : MonoBehaviour 
{
	public string note=string.Empty;
	

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"Note");
	}
}
