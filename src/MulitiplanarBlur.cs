/*
 * Composes the frame from five separately rendered depth planes: on each OnRenderImage it renders
 * the listed cameras into temporary screen-sized textures, binds them to the effect material and
 * blits the source through it. Start picks the mode: without image-effect or shader support the
 * component turns itself off and this camera switches to the fallback culling mask, otherwise it
 * uses the default mask and orthographic transparency sorting on the plane cameras. The temporary
 * textures are released at the end of each OnRenderImage call and again in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MulitiplanarBlur: ImageEffectBase {

	RenderTexture rt_Background1;
	RenderTexture rt_Background0;
	RenderTexture rt_Main;
	RenderTexture rt_Foreground0;
	RenderTexture rt_Foreground1;

	/// <summary>
	/// Needs at least five cameras, in the order of the _Background1, _Background0, _MainPlane,
	/// _Foreground0 and _Foreground1 textures, since RenderPlanes indexes 0 to 4.
	/// </summary>
	public List<Camera> cameras;

	public LayerMask cullingFallBack;
	public LayerMask cullingDefault;



	protected override	 void Start()
	{
		if(!SystemInfo.supportsImageEffects || !shader.isSupported)
		{
			enabled=false;
			camera.cullingMask=cullingFallBack;
			return;
		}	
		else
		{
			camera.cullingMask=cullingDefault;
			foreach(Camera c in cameras)
			{
				c.transparencySortMode=TransparencySortMode.Orthographic;
			}
		}
	}

	void CleanRenderTextures()
	{
		if(rt_Background1 != null)RenderTexture.ReleaseTemporary(rt_Background1);
		rt_Background1 = null;
		if(rt_Background0 != null)RenderTexture.ReleaseTemporary(rt_Background0);
		rt_Background0 = null;
		if(rt_Foreground0 != null)RenderTexture.ReleaseTemporary(rt_Foreground0);
		rt_Foreground0 = null;
		if(rt_Foreground1 != null)RenderTexture.ReleaseTemporary(rt_Foreground1);
		rt_Foreground1 = null;
		if(rt_Main != null)RenderTexture.ReleaseTemporary(rt_Main);
		rt_Main = null;
	}

	void CleanResources()
	{
		CleanRenderTextures();
	}
	
	protected override void OnDisable() 
	{
		base.OnDisable();
		CleanResources();
    }
	

	void OnPreCull()
	{

	}

	void RenderPlanes()
	{
		// Releasing first means textures left over from an earlier call are returned before new
		// ones are taken.
		CleanRenderTextures();
		rt_Background1 = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
		cameras[0].targetTexture=rt_Background1;
		cameras[0].Render();
		rt_Background0 = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
		cameras[1].targetTexture=rt_Background0;
		cameras[1].Render();
		rt_Main = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
		cameras[2].targetTexture=rt_Main;
		cameras[2].Render();
		rt_Foreground0 = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
		cameras[3].targetTexture=rt_Foreground0;
		cameras[3].Render();
		rt_Foreground1 = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
		cameras[4].targetTexture=rt_Foreground1;
		cameras[4].Render();
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		RenderPlanes();
		material.SetTexture("_Background1",rt_Background1);
		material.SetTexture("_Background0",rt_Background0);
		material.SetTexture("_MainPlane",rt_Main);
		material.SetTexture("_Foreground0",rt_Foreground0);
		material.SetTexture("_Foreground1",rt_Foreground1);
		Graphics.Blit(source,destination,material);
		CleanRenderTextures();
	}

}
