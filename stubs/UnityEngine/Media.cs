// Stand-in for Unity's audio, rendering and animation components. Nothing is played or drawn:
// each sound started writes a line, and renderers, materials and cameras keep the state that the
// game sets so the host's `show` can print it. Written from Unity's docs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum TransparencySortMode { Orthographic = 2 }

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		[SerializeField] float sourceVolume = 1;

		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Sound(clip, volume);
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Sound(clip, volume * volumeScale); }

		static void Sound(AudioClip clip, float volume)
		{
			if (clip != null)
				Engine.Out.WriteLine("sound " + clip.name + " " + Mathf.Clamp01(volume).ToString("0.00", CultureInfo.InvariantCulture));
		}
	}

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture { width = width, height = height }; }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
		}
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects = true;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material shared;
		bool ownMaterial;

		public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }
		// As in Unity, the first use of `material` gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					shared = shared == null ? new Material((Shader)null) : new Material(shared);
					ownMaterial = true;
				}
				return shared;
			}
			set { shared = value; ownMaterial = true; }
		}

		// A flat quad of one unit, scaled by the object.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, fieldOfView = 60, depth, far = 1000;
		public bool isOrthoGraphic = true;
		public int cullingMask = -1;
		public TransparencySortMode transparencySortMode;
		public RenderTexture targetTexture;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public void Render() { }

		public static Camera main { get { return Sorted().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera mainCamera { get { return main; } }

		internal static IEnumerable<Camera> Sorted()
		{
			return ((Camera[])Engine.Find(typeof(Camera), false)).Where(c => c.enabled).OrderByDescending(c => c.depth);
		}

		// Every camera maps the screen as an orthographic view of orthographicSize around itself.
		internal Vector3 WorldToScreen(Vector3 world)
		{
			Vector3 p = transform.position;
			float pixels = Screen.height / (2 * orthographicSize);
			return new Vector3((world.x - p.x) * pixels + Screen.width * 0.5f, (world.y - p.y) * pixels + Screen.height * 0.5f, world.z - p.z);
		}
		internal Vector3 ScreenToWorld(Vector3 screen)
		{
			Vector3 p = transform.position;
			float units = 2 * orthographicSize / Screen.height;
			return new Vector3(p.x + (screen.x - Screen.width * 0.5f) * units, p.y + (screen.y - Screen.height * 0.5f) * units, p.z);
		}
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	// A clip's state. Its path is the object's local positions at even keys over its length.
	[Serializable]
	public class AnimationState
	{
		public string name;
		public float time, length = 1, speed = 1;
		public WrapMode wrapMode = WrapMode.Loop;
		public Vector3[] path = new Vector3[0];

		internal Vector3 At(float t)
		{
			if (path.Length == 1 || length <= 0)
				return path[0];
			float key = Mathf.Clamp01(t / length) * (path.Length - 1);
			int i = Math.Min((int)key, path.Length - 2);
			return Vector3.Lerp(path[i], path[i + 1], key - i);
		}
	}

	// The legacy Animation: Play plays the first state, which moves its object along its path.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationState[] states = new AnimationState[0];
		public bool playAutomatically = true;
		AnimationState playing;
		bool started;

		public bool isPlaying { get { return playing != null; } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool Play()
		{
			playing = states.Length > 0 ? states[0] : null;
			return isPlaying;
		}
		public void Stop() { playing = null; }

		// Each frame, once the object's scripts have started: a looping state wraps around, a once
		// state ends at its last key and stops, rewound.
		internal void Step(float deltaTime)
		{
			if (!started)
			{
				started = true;
				if (playAutomatically)
					Play();
			}
			AnimationState s = playing;
			if (s == null)
				return;
			s.time += deltaTime * s.speed;
			bool end = s.time >= s.length;
			if (end && s.wrapMode == WrapMode.Loop)
				s.time = s.length > 0 ? s.time % s.length : 0;
			if (s.path.Length > 0)
				transform.localPosition = s.At(s.time);
			if (end && s.wrapMode == WrapMode.Once)
			{
				s.time = 0;
				playing = null;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
		public void Emit(int count) { }
	}

	// Gizmos are drawn only by the editor.
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
