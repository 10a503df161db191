// Stand-in for 2D Toolkit's sprites, animated sprites and text meshes: the members the game calls,
// written from its callers. A sprite keeps its collection's sprite names; an animated sprite plays
// its clips frame by frame on Time.deltaTime, fires frame events and completion.
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour
{
	public string[] spriteNames = new string[0];
	public int spriteId;
	public Color color = Color.white;

	public int GetSpriteIdByName(string name)
	{
		int id = Array.IndexOf(spriteNames, name);
		if (id < 0)
			Debug.LogWarning("Sprite " + name + " is not in the collection");
		return Math.Max(id, 0);
	}

	public string spriteName { get { return spriteId >= 0 && spriteId < spriteNames.Length ? spriteNames[spriteId] : null; } }
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public string eventInfo = "";
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// Only Loop and Once exist here, whereas 2D Toolkit's clips have further wrap modes, such as
	/// PingPong.
	/// </summary>
	public enum WrapMode { Loop, Once }

	public string name;
	public float fps = 30;
	public WrapMode wrapMode;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
	public int clipId;
	public bool playAutomatically;
	public AnimationEventDelegate animationEventDelegate;
	public AnimationCompleteDelegate animationCompleteDelegate;

	tk2dSpriteAnimationClip current;
	float clipTime;
	int frame;
	bool playing;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }

	void Start()
	{
		if (playAutomatically)
			Play();
	}

	public void Play() { Play(clips[clipId]); }

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Array.Find(clips, c => c.name == name);
		if (clip == null)
			Debug.LogWarning("Unable to find clip named '" + name + "' in library");
		else
			Play(clip);
	}

	void Play(tk2dSpriteAnimationClip clip)
	{
		current = clip;
		clipId = Array.IndexOf(clips, clip);
		clipTime = 0;
		playing = true;
		EnterFrame(0);
	}

	public void Stop() { playing = false; }

	void EnterFrame(int index)
	{
		frame = index;
		if (current.frames.Length == 0)
			return;
		tk2dSpriteAnimationFrame f = current.frames[index % current.frames.Length];
		spriteId = f.spriteId;
		if (!string.IsNullOrEmpty(f.eventInfo) && animationEventDelegate != null)
			animationEventDelegate(this, current, f, index % current.frames.Length);
	}

	void Update()
	{
		if (!playing)
			return;
		tk2dSpriteAnimationClip clip = current;
		int count = Math.Max(clip.frames.Length, 1);
		clipTime += Time.deltaTime * clip.fps;
		int target = (int)clipTime;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && target >= count)
		{
			while (frame < count - 1 && current == clip)
				EnterFrame(frame + 1);
			if (current != clip)
				return;
			playing = false;
			if (animationCompleteDelegate != null)
				animationCompleteDelegate(this, clipId);
			return;
		}
		while (frame < target && current == clip && playing)
			EnterFrame(frame + 1);
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	string shown;

	public string shownText { get { return shown ?? text; } }
	public void Commit() { shown = text; }
}
