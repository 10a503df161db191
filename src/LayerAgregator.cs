/*
 * Keeps a named list of layer parent transforms and, in the editor, draws a tall blue bar at this
 * object and a red sphere on each assigned parent.
 */
using UnityEngine;
using System.Collections.Generic;
public class LayerAgregator : MonoBehaviour 
{
	[System.Serializable]
	public class CLayer
	{
		public Transform layerParent;
		public string name=string.Empty;	
	}
	public List<CLayer> layers;

	void Start () 
	{
	
	}
	

	void Update () 
	{
	
	}

	void OnDrawGizmos()
	{
		Gizmos.color=Color.blue;
		Gizmos.DrawCube(transform.position,new Vector3(1,30,0.1f));
		Gizmos.color=Color.red;
		foreach(CLayer layer in layers)
		{
			if(layer.layerParent!=null)
				Gizmos.DrawSphere(layer.layerParent.position,0.5f);
		}
	}
}
