using UnityEngine;

public class OnMouseHoverDetector : MonoBehaviour 
{
	public delegate void OnMouseHoverDelegate(MainMenu.EMenuSelected type);
	public OnMouseHoverDelegate onMouseHover;
	public delegate void OnMouseExitDelegate();
	public OnMouseExitDelegate onMouseExit;

	public MainMenu.EMenuSelected itemType;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () 
	{
	
	}

	void OnMouseOver()
	{
		if(onMouseHover != null)
		{
			onMouseHover(itemType);
		}
	}

	void OnMouseExit()
	{
		if(onMouseExit != null)
		{
			onMouseExit();
		}
	}
}
