/*
 * Records the screen size at Awake and publishes it through the static anchorData, using the same
 * 10 units per screen height ratio as GUIAnchor; TextureRescale reads it in Start.
 */
using UnityEngine;

public class GUICamera : MonoBehaviour 
{
	//selected orthographic size
	public int width;
	public int height;
	//access to anchirData from scripts
	public static Vector3 anchorData=Vector3.zero;

	//not used
	private void DrawArea()
	{
		Vector3 pointTR=Vector3.zero;
		pointTR.x=width;
		pointTR.y=height;
		float aspectRatio=(float)width/height;
		Gizmos.color=Color.white;
		Gizmos.DrawWireCube(transform.position+new Vector3(0,0,5),new Vector3(10*aspectRatio,10,10));
		Gizmos.color=Color.red;
		Gizmos.DrawWireSphere(transform.position,0.2f);

	}

	//not used
	private Vector3 CalcOnScreenPos(Rect r,Vector3 size)
	{
		return( new Vector3(
		             -size.x*0.5f+r.x+r.width*0.5f,
		             -size.y*0.5f+r.y+r.height*0.5f,
		             size.z
		             ));
	}

	//not used
	private Vector3 CalcOnScreenSize(Rect r)
	{
		return new Vector3(r.width,r.height,0);
	}

	void OnDrawGizmos()
	{
	}

	void Awake()
	{
		//calc and save globally
		width=Screen.width;
		height=Screen.height;
		// Layout is (width, height, world units per pixel); the width and height set in the editor
		// are overwritten just above.
		anchorData=new Vector3(width,height,10f/height);
	}

	void Start () 
	{
	
	}
	
}
