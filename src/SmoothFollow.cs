using UnityEngine;

public class SmoothFollow : MonoBehaviour 
{
	//static connectectd camera
	static SmoothFollow instance;//static access variable
		//target to follow
	public Transform target;
	private Transform thisTransform;
	private Vector3 velocity=Vector3.zero;
	//smoothness
	public float smooth=0.2f;
	//camera boundaries
	private Vector3 newPos=Vector3.zero;
	public bool bMarginsActive=false;
	public Vector4 margins=Vector4.zero;
	//contans caculated boundariescalculated regarding orthographic size adjusting
	private Vector4 recalcMargins;
	public Vector4 maringsy;

	//access from other scripts
	public static SmoothFollow Instance()
	{
		if(instance!=null)
			return instance;
		//find mine connected camera
		instance=FindObjectOfType(typeof(SmoothFollow))as SmoothFollow;
		
		return instance;
	}


	void Awake()
	{
		instance=this;
		//cache camera tranform
		thisTransform=transform;
		//enable orthographic temporarily to calculate margins
		Camera.main.isOrthoGraphic=true;
		//set orthographic size
		Camera.main.orthographicSize=4.8f;
		//calc and save margins with respect to orthographic size and aspect camera
		float aspect=Camera.mainCamera.aspect;
		recalcMargins=new Vector4(margins.x+Camera.mainCamera.orthographicSize*aspect,
		                          margins.y-Camera.mainCamera.orthographicSize*aspect,
		                          margins.z+Camera.mainCamera.orthographicSize,
		                          margins.w-Camera.mainCamera.orthographicSize);
		maringsy=recalcMargins;
		Camera.main.isOrthoGraphic=false;
		//set fov
		Camera.main.fov=60f;
	}

	void LateUpdate()
	{
				
		//calc new position
		if(target!=null)
		{
			newPos=target.position;
			//adjust boundaries
			if(bMarginsActive)
			{
				if(newPos.x<recalcMargins.x)
				{
					newPos.x=recalcMargins.x;
				}
				
				if(newPos.x>recalcMargins.y)
				{
					newPos.x=recalcMargins.y;
				}
				if(newPos.y<recalcMargins.z)
				{
					newPos.y=recalcMargins.z;
				}
				
				if(newPos.y>recalcMargins.w)
				{
					newPos.y=recalcMargins.w;
				}
			}	
			//apply new position
			thisTransform.position=newPos;
		}
	}

	public void InstantChangePos()
	{
		thisTransform.position=target.position;
	}

	//switch to a new target and jump to it
	public static  void SetNewTarget(Transform tar)
	{
		Instance().target=tar;
		Instance().InstantChangePos();
	}

	public static void StopFollow()
	{
		Instance().target=null;
	}

}
