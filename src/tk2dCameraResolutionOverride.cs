/*
 * Holds a screen size with its own scale, and checks whether given pixel dimensions match it
 * exactly.
 */
using UnityEngine;

// Represents an alternate default resolution. This could be a portrait resolution
// at the desired resolution width/height. The main purpose is that the camera does
// not have to be resized, and a substantially larger play area can be achieved.
// This shouldn't be combined with orthoSize/zoomScaling = Aggressive.
[System.Serializable]
public class tk2dCameraResolutionOverride
{
	public int width; // Desired screen width.
	public int height; // Desired screen height.
	public float scale; // Scale to apply. Use e.g. 0.6f for a portrait resolution where the width needs to be smaller than normal to increase play area.
	
	public bool Match(int pixelWidth, int pixelHeight)
	{
		// Orientation counts: a 768x1024 screen does not match a 1024x768 override.
		return pixelWidth == width && pixelHeight == height;
	}
}
