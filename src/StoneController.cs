/*
 * Shows between zero and ten stone sprites by switching their renderers on and off, through a
 * static SetStones reached by way of a lazily found singleton. Awake registers the instance, and
 * Start shows the starting count of ten.
 */
using UnityEngine;

public class StoneController : MonoBehaviour
{
	public Transform stone1;
	public Transform stone2;
	public Transform stone3;
	public Transform stone4;
	public Transform stone5;
	public Transform stone6;
	public Transform stone7;
	public Transform stone8;
	public Transform stone9;
	public Transform stone10;

	private static StoneController instance;

	private int stones = 10;
	
	public static StoneController Instance() 
	{
		// Returns the cached instance, otherwise searches the scene and logs an error if none is
		// found.
		if (instance != null) 
		{
			return instance;
		}
		instance = FindObjectOfType(typeof(StoneController)) as StoneController;
		if (instance == null) 
		{
			Debug.LogError("ERROR");
		}
		return instance;
	}
	
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SetStones(stones);
	}

	void Hide(Transform t)
	{
		t.renderer.enabled = false;
	}

	public static void SetStones(int stones)
	{
		Instance ().ShowStones (stones);
	}

	public void ShowStones(int stones)
	{
		// A count of n shows stones 1 to n and hides the rest; for example, 4 shows stones 1 to 4
		// and hides 5 to 10. Counts above 10 or below 1, including 0 and negative values, reach
		// the default branch and hide all ten.
		switch(stones)
		{
		case 10:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Show (stone5);
			Show (stone6);	Show (stone7);	Show (stone8);	Show (stone9);	Show (stone10);
			break;
		case 9:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Show (stone5);
			Show (stone6);	Show (stone7);	Show (stone8);	Show (stone9);	Hide(stone10);
			break;
		case 8:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Show (stone5);
			Show (stone6);	Show (stone7);	Show (stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 7:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Show (stone5);
			Show (stone6);	Show (stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 6:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Show (stone5);
			Show (stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 5:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Show (stone5);
			Hide(stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 4:
			Show (stone1);	Show (stone2);	Show (stone3);	Show (stone4);	Hide(stone5);
			Hide(stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 3:
			Show (stone1);	Show (stone2);	Show (stone3);	Hide(stone4);	Hide(stone5);
			Hide(stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 2:
			Show (stone1);	Show (stone2);	Hide(stone3);	Hide(stone4);	Hide(stone5);
			Hide(stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		case 1:
			Show (stone1);	Hide(stone2);	Hide(stone3);	Hide(stone4);	Hide(stone5);
			Hide(stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		default:
			Hide(stone1);	Hide(stone2);	Hide(stone3);	Hide(stone4);	Hide(stone5);
			Hide(stone6);	Hide(stone7);	Hide(stone8);	Hide(stone9);	Hide(stone10);
			break;
		}
	}

	void Show(Transform t)
	{
		t.renderer.enabled = true;
	}
}
