/*
 * Scales its plane so each texel covers one screen pixel, using the pixel ratio GUICamera
 * publishes, and can jump once to GUIAnchor's saved position.
 */
using UnityEngine;

public class TextureRescale : MonoBehaviour 
{
	private Vector3 cameraData;
	private Vector3 planeSize;
	private float pixelRatio;
	private int mainMaterialHeight;
	private int mainMaterialWidth;
	private float textureScaleY;
	private float textureScaleX;
	public bool snapToAnchor;
	private Vector3 anchorSnapPosition;

	void Start () 
	{
		cameraData=GUICamera.anchorData;
		pixelRatio=cameraData.z;
		mainMaterialHeight=renderer.material.mainTexture.height;
		mainMaterialWidth=renderer.material.mainTexture.width;
		//calculate plane  size
		planeSize=gameObject.renderer.bounds.size;
		//calculate scale
		textureScaleY=mainMaterialHeight/(planeSize.y/pixelRatio);
		// Plane size in pixels is bounds / pixelRatio; at 1/60 a 10 unit tall plane is 600 pixels,
		// so a 300 pixel texture gives scale 0.5 and localScale.y 5.
		textureScaleX=mainMaterialWidth/(planeSize.x/pixelRatio);
		planeSize=new Vector3(planeSize.x*textureScaleX,planeSize.y*textureScaleY,1);
		transform.localScale=planeSize;
	}

	void Update () 
	{
		anchorSnapPosition=GUIAnchor.snapPosition;
		if(snapToAnchor)
		{
			transform.position=anchorSnapPosition;
			snapToAnchor=false;
		}
	}

}
