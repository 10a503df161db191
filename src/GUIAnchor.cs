/*
 * Places its object at one of nine screen anchors, in world units where the full screen height
 * spans 10 units, and stores the result in the static snapPosition that TextureRescale reads.
 * Awake records the screen size, derives the units-per-pixel ratio, runs AdjustAnchor once and
 * then saves the final position. In the editor a blue wire sphere marks the anchor.
 */
using UnityEngine;


[ExecuteInEditMode]
public class GUIAnchor : MonoBehaviour 
{
	/// <summary>
	/// Shared by every GUIAnchor, so it holds the position from whichever instance ran Awake last.
	/// </summary>
	public static Vector3 snapPosition=Vector3.zero;
	//indicates what corner should be used
	public enum EAnchorPosition{UpperLeftCorner,UpperMiddleCorner,UpperRightCorner,MiddleLeftCorner,MiddleCentralCorner,MiddleRightCorner , BottomLeftCorner, BottomMiddleCorner, BottomRightCorner }
	//chosen 'center' of object
	public EAnchorPosition anchorPosition;
	//offset of the anchor position in percentage
	public Vector2 percentageOffset=Vector2.zero;

	private float width;
	private float height;
	private float pixelRatio;

	void Awake()
	{
		snapPosition=transform.position;
		width=Screen.width;
		height=Screen.height;
		// World units per pixel: with a 600 pixel high screen this is 1/60, so the screen is 10
		// units tall.
		pixelRatio=10.0f/height;
		AdjustAnchor();
		snapPosition=transform.position;
	}

	public void AdjustAnchor()
	{
		switch(anchorPosition)
		{
			case GUIAnchor.EAnchorPosition.UpperLeftCorner:
				// Each case builds a pixel-space point around the screen center and scales it by
				// pixelRatio, so the +1/pixelRatio term becomes exactly 1 unit up; at 800x600 with
				// zero offset, x = -400/60 ≈ -6.67 and y = (300+60)/60 = 6.
				transform.position=new Vector3(width*(-0.5f+percentageOffset.x/100),height*(0.5f-percentageOffset.y/100)+1/pixelRatio,0)*pixelRatio;
			break;
			case GUIAnchor.EAnchorPosition.UpperMiddleCorner:
				transform.position=new Vector3((percentageOffset.x*width/100),(height/2)-(percentageOffset.y*height/100)+1/pixelRatio,0)*pixelRatio    ;
				break;
			case GUIAnchor.EAnchorPosition.UpperRightCorner:
				transform.position=new Vector3(width/2-(percentageOffset.x*width/100),(height/2)-(percentageOffset.y*height/100)+1/pixelRatio,0)*pixelRatio;
				break;
			case GUIAnchor.EAnchorPosition.MiddleLeftCorner:
				transform.position=new Vector3(percentageOffset.x*width/100-width/2,1/pixelRatio+percentageOffset.y*height/100,0)*pixelRatio;
				break;
			case GUIAnchor.EAnchorPosition.MiddleCentralCorner:
				transform.position=new Vector3(percentageOffset.x*width/100,percentageOffset.y*height/100+1/pixelRatio,0)*pixelRatio;
				break;
			case GUIAnchor.EAnchorPosition.MiddleRightCorner:
				transform.position=new Vector3(width/2-(percentageOffset.x*width/100),(1/pixelRatio)+percentageOffset.y*height/100,0)*pixelRatio;
				break;
			case GUIAnchor.EAnchorPosition.BottomLeftCorner:
				transform.position=new Vector3(percentageOffset.x*width/100-width/2,percentageOffset.y*height/100-height/2+1/pixelRatio,0)*pixelRatio;
				break;
			case GUIAnchor.EAnchorPosition.BottomMiddleCorner:
				transform.position=new Vector3(percentageOffset.x*width/100,percentageOffset.y*height/100-height/2+1/pixelRatio,0)*pixelRatio;
				break;
			case GUIAnchor.EAnchorPosition.BottomRightCorner:
				transform.position=new Vector3(width/2-(percentageOffset.x*width/100),percentageOffset.y*height/100-height/2+1/pixelRatio)*pixelRatio;
				break;
			default:
			break;
		}
	}
	
	void DrawAnchor()
	{
		Gizmos.color=Color.blue;
		Gizmos.DrawWireSphere(transform.position,0.5f);
	}


	void OnDrawGizmos()
	{
		DrawAnchor();
	}
}
