/*
 * Makes the main camera sort transparent objects along its view axis at startup.
 */
using UnityEngine;

public class OrtoFix : MonoBehaviour 
{

	void Start () 
	{
		Camera.main.transparencySortMode=TransparencySortMode.Orthographic;
	}
	

}
