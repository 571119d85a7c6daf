// Engine stand-in: renderers, materials, textures, lights, cameras, sounds and particles. Nothing
// is drawn or heard: each is state that a test can read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public int renderQueue = 2000;
		public Material(string name) { this.name = name; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material("Default") };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	// The engine gives every particle system a renderer of its own.
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public float emissionRate = 10;
		public Color startColor = Color.white;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Simulate(float t) { }
	}

	public class AudioClip : Object
	{
		public readonly float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() { isPlaying = false; }

		// Playing sounds move on by the frame's time and pitch and stop at either end of the clip.
		internal static void Advance(float dt)
		{
			foreach (AudioSource s in Host.LiveComponents<AudioSource>())
			{
				if (!s.isPlaying || s.clip == null) continue;
				s.time += dt * s.pitch;
				if (s.time > s.clip.length || s.time < 0) s.Stop();
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public enum LightRenderMode { Auto, ForcePixel }

	public class Light : Behaviour
	{
		public float intensity = 1, range = 10;
		public Color color = Color.white;
		public LightRenderMode renderMode;
	}

	public class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.LiveComponents<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
	}

	public class GUITexture : Behaviour { }

	public class TextMesh : Component
	{
		public string text = "";
	}
}
