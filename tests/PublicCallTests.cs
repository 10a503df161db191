// The public calls that no scene makes, driven through the engine in this test's own context.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PublicCallTests
{
	/// <summary>
	/// Runs once before any test in this class uses Engine, so whatever the engine writes to Out
	/// collects in a StringWriter.
	/// </summary>
	static PublicCallTests()
	{
		Engine.Out = new StringWriter();
	}

	[Fact]
	public void OnScreenAreasFireFromTheMouse()
	{
		OnScreenInputWraper wrapper = null;
		// The scene is set up inside the Build callback, so the wrapper is captured in a local for
		// the asserts that follow.
		Engine.Build(() =>
		{
			wrapper = new GameObject("wrapper").AddComponent<OnScreenInputWraper>();
			wrapper.touchZones = new List<OnScreenInputWraper.OnScreenTouchArea>
			{
				new OnScreenInputWraper.OnScreenTouchArea { name = "jump", areaCord = new Rect(0, 0, 100, 100) },
				new OnScreenInputWraper.OnScreenTouchArea { name = "run", areaCord = new Rect(100, 0, 100, 100), bContinuous = true },
			};
		});
		// GetArea returns null for a name that no touch zone has.
		Assert.Null(wrapper.GetArea("fly"));
		List<string> events = new List<string>();
		wrapper.GetArea("jump").onTouch = () => events.Add("jump");
		wrapper.GetArea("jump").onTouchEnd = () => events.Add("jump end");
		wrapper.GetArea("run").onTouch = () => events.Add("run");
		// The point (50, 50) lies inside the jump rect (x 0 to 100) and outside the run rect (x
		// 100 to 200), so only jump reacts.
		Input.mousePosition = new Vector3(50, 50, 0);
		Input.SetMouseButton(true);
		Engine.Run(0.1f);
		// Jump is not continuous, so holding the button for 0.1 seconds still gives a single
		// onTouch.
		Assert.Equal(new[] { "jump" }, events);
		Input.SetMouseButton(false);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "jump", "jump end" }, events);

		// A second click within half a second of the first one's release is a double tap.
		Engine.Run(1);
		// Run(1) has already let more than half a second pass since the last release, so click 0
		// is not a double tap, while click 1 follows one frame after click 0 is released.
		for (int click = 0; click < 2; click++)
		{
			Input.SetMouseButton(true);
			Engine.Frame();
			Assert.Equal(click == 1, wrapper.GetArea("jump").bDoubleTap);
			Input.SetMouseButton(false);
			Engine.Frame();
		}

		events.Clear();
		wrapper.GetArea("run").onTouchEnd = () => events.Add("run end");
		// The point (150, 50) falls in the run rect only.
		Input.mousePosition = new Vector3(150, 50, 0);
		Input.SetMouseButton(true);
		for (int i = 0; i < 3; i++)
			Engine.Frame();
		Input.SetMouseButton(false);
		Engine.Frame();
		// Because run is continuous, onTouch fires on each of the three held frames and onTouchEnd
		// fires once on release.
		Assert.Equal(new[] { "run", "run", "run", "run end" }, events);
	}

	[Fact]
	public void HoverAndHitDetectorsReportToTheirSubscribers()
	{
		OnMouseHoverDetector hover = null;
		HitDetector detector = null;
		Rigidbody rock = null;
		Engine.Build(() =>
		{
			GameObject cam = new GameObject("camera");
			cam.transform.position = new Vector3(100, 0, -10);
			cam.AddComponent<Camera>();
			GameObject item = new GameObject("item");
			item.transform.position = new Vector3(100, 0, 0);
			item.AddComponent<BoxCollider>();
			hover = item.AddComponent<OnMouseHoverDetector>();
			hover.itemType = MainMenu.EMenuSelected.Credits;
			GameObject zone = new GameObject("zone");
			zone.transform.position = new Vector3(200, 0, 0);
			zone.AddComponent<BoxCollider>().isTrigger = true;
			detector = zone.AddComponent<HitDetector>();
			rock = new GameObject("rock").AddComponent<Rigidbody>();
			rock.gameObject.AddComponent<BoxCollider>();
			// The rock starts 2 units above the trigger zone at the same x, so during the later
			// Run(1) it reaches the zone and the detector reports the collider's name.
			rock.transform.position = new Vector3(200, 2, 0);
		});
		List<string> events = new List<string>();
		hover.onMouseHover = type => events.Add(type.ToString());
		hover.onMouseExit = () => events.Add("exit");
		detector.onDetection = c => events.Add(c.name);
		// At the first position the mouse is over the item and its itemType is reported; moving to
		// (0, 0) leaves it and gives exit.
		Input.mousePosition = new Vector3(512, 384, 0);
		Engine.Frame();
		Input.mousePosition = new Vector3(0, 0, 0);
		Engine.Frame();
		Assert.Equal(new[] { "Credits", "exit" }, events);
		Engine.Run(1);
		Assert.Equal(new[] { "Credits", "exit", "rock" }, events);
	}

	[Fact]
	public void TouchZoneTakesTouches()
	{
		// The zone is driven by direct calls here instead of through Engine.
		TouchZone zone = new GameObject("zone").AddComponent<TouchZone>();
		List<string> events = new List<string>();
		zone.onTouchBegin = z => events.Add("begin");
		zone.onTouchStay = z => events.Add("stay");
		zone.onTouchEnd = z => events.Add("end");
		zone.OnTouchBegin(new Touch { fingerId = 1, position = new Vector2(10, 20) });
		Assert.True(zone.bDown);
		// The touch position (10, 20) comes back with z set to 0.
		Assert.Equal(new Vector3(10, 20, 0), zone.GetClickPos());
		zone.OnTouchStay(new Touch { fingerId = 1, position = new Vector2(30, 20) });
		Assert.Equal(new Vector3(30, 20, 0), zone.GetClickPos());
		// The end touch keeps fingerId 1, matching the touch that began.
		zone.OnTouchEnd(new Touch { fingerId = 1 });
		Assert.False(zone.bDown);
		Assert.Equal(new[] { "begin", "stay", "end" }, events);
	}

	[Fact]
	public void ResolutionOverrideMatchesExactlyWithOrientation()
	{
		tk2dCameraResolutionOverride o = new tk2dCameraResolutionOverride { width = 1024, height = 768, scale = 1 };
		Assert.True(o.Match(1024, 768));
		// The swapped 768 by 1024 size is rejected, so a match depends on orientation.
		Assert.False(o.Match(768, 1024));
	}
}
