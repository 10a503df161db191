/*
 * Serializable data for a bitmap font: per-glyph corners, texture coordinates and advance, plus
 * kerning pairs.
 */
using UnityEngine;

[System.Serializable]
// A character within a tk2dFontData's charDict.
public class tk2dFontChar {
	public Vector3 p0, p1;
	public Vector3 uv0, uv1;
	public bool	flipped = false;
	public Vector2[]	gradientUv;
	public float	advance;	// retrieved from the char itself. stored separately as it's invariant.	
}

[System.Serializable]
// A kerning adjustment. X is first char, Y is second, amount is the adjustment.
public class tk2dFontKerning {
	/// <summary>
	/// The comment's X and Y are c0 and c1 here.
	/// </summary>
	public int c0, c1;
	public float	amount;
}
