// Stand-in for UnityEngine's art, audio and camera classes, enums and attributes: holders of their values, blank art (plain engine stand-in).
using System;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class BlankArtAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public enum SendMessageOptions { DontRequireReceiver }
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, FlashPlayer = 15 }
	public enum TextureFormat { RGB24 = 3, DXT1 = 10 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here; Unity's Shader.Find returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Material(Shader shader) { color = Color.white; }
		public Material(string contents) : this((Shader)null) { }
		public Color color { get; set; }
	}
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { pixels = new Color[width * height]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
		public Color[] colors { get; set; }
	}
	[BlankArt]
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	[BlankArt]
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material((Shader)null);
		public string sortingLayerName { get; set; } = "Default";
		/// <summary>
		/// Bounds here are a box at the transform position sized by the absolute lossy scale;
		/// Unity's enclose the rendered mesh or sprite.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
	[BlankArt]
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	[BlankArt]
	public class MeshRenderer : Renderer { }
	[BlankArt]
	public class ParticleRenderer : Renderer { }
	[BlankArt]
	public class LineRenderer : Renderer
	{
		public bool useWorldSpace { get; set; } = true;
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
	}

	[BlankArt]
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public float lifetime { get; set; }
		}
		public float startLifetime { get; set; } = 5;
		public void Play() { }
		/// <summary>
		/// Always returns 0 and fills nothing; Unity copies the live particles and returns their
		/// count.
		/// </summary>
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }
	}
	[BlankArt]
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	[BlankArt]
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		bool paused;
		/// <summary>
		/// isPlaying turns true only for a looping clip, so a non-looping clip reads as stopped at
		/// once; in Unity it plays until it ends.
		/// </summary>
		public void Play() { isPlaying = clip != null && loop; paused = false; }
		public void Pause() { paused |= isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying |= paused; paused = false; }
		public void Stop() { isPlaying = paused = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
	[BlankArt]
	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
	}

	[BlankArt]
	public class Camera : Behaviour
	{
		internal static Camera cached;
		public float orthographicSize { get; set; } = 5;
		public Color backgroundColor { get; set; }
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				if (cached != null && cached.enabled && cached.gameObject.activeInHierarchy) return cached;
				var cams = Engine.Live().OfType<Camera>().Where(c => c.enabled).ToList();
				cached = cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
				if (cached != null) return cached;
				GameObject g = new GameObject("Main Camera") { tag = "MainCamera" };
				g.transform.position = new Vector3(0, 0, -10);
				return cached = g.AddComponent<Camera>();
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2, ((p.y - c.y) / orthographicSize + 1) / 2, p.z - c.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
