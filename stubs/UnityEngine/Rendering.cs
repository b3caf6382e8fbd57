/*
 * Stand-in for the game engine's camera, rendering, sound, animation, GUI and sign-in parts.
 * The camera's rays are computed for real; nothing is drawn or played: renderers, materials,
 * textures, meshes, audio and animation keep their state only. GUILayout buttons are pressed by
 * the host, and the sign-in service has no signed-in user.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The field of view is fixed at 60 degrees here, while Unity's Camera.fieldOfView is a
	/// settable property that only defaults to 60.
	/// </summary>
	public class Camera : Behaviour
	{
		const float fieldOfView = 60f;

		// The camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g ? g.GetComponent<Camera>() : null;
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 dir = new Vector3((2 * point.x / Screen.width - 1) * TanHalf * Aspect, (2 * point.y / Screen.height - 1) * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * 0.5f * Screen.width, (l.y / (l.z * TanHalf) + 1) * 0.5f * Screen.height, l.z);
		}
	}

	public class Shader
	{
		/// <summary>
		/// This returns a new Shader for any name, where Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader();
		}
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		int width;

		public Texture2D(int width, int height)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		/// <summary>
		/// This uploads nothing, where Unity's Apply copies the pixels set with SetPixel to the
		/// GPU.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class Material : Object
	{
		internal static Material Default = new Material((Shader)null) { name = "Default-Diffuse" };

		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public int renderQueue;

		/// <summary>
		/// The shader is ignored, and the material starts with the field defaults rather than the
		/// shader's properties.
		/// </summary>
		public Material(Shader shader)
		{
		}

		internal Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		// The renderer's own copy, made on first use.
		public Material material
		{
			get
			{
				if (!ownMaterial) sharedMaterial = new Material(sharedMaterial ?? Material.Default);
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		// A unit cube of six four-vertex faces, or a 10x10 plane of 11x11 vertices facing up.
		internal static Mesh Primitive(PrimitiveType type)
		{
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> tri = new List<int>();
			if (type == PrimitiveType.Cube)
			{
				Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
				for (int face = 0; face < 6; face++)
				{
					Vector3 normal = axes[face % 3] * (face < 3 ? 1 : -1), a = axes[(face + 1) % 3], b = axes[(face + 2) % 3];
					int first = v.Count;
					for (int corner = 0; corner < 4; corner++)
					{
						float s = corner & 1, t = corner >> 1;
						v.Add((normal + a * (s * 2 - 1) + b * (t * 2 - 1)) * 0.5f);
						n.Add(normal);
						uv.Add(new Vector2(s, t));
					}
					tri.AddRange(new[] { first, first + 2, first + 1, first + 1, first + 2, first + 3 });
				}
			}
			else
			{
				for (int z = 0; z <= 10; z++)
					for (int x = 0; x <= 10; x++)
					{
						v.Add(new Vector3(5 - x, 0, 5 - z));
						n.Add(Vector3.up);
						uv.Add(new Vector2(x / 10f, z / 10f));
						if (x < 10 && z < 10)
						{
							int i = z * 11 + x;
							tri.AddRange(new[] { i, i + 11, i + 1, i + 1, i + 11, i + 12 });
						}
					}
			}
			return new Mesh { name = type.ToString(), vertices = v.ToArray(), normals = n.ToArray(), uv = uv.ToArray(), triangles = tri.ToArray() };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Projector : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate;
		public Color startColor = Color.white;
		public float startLifetime = 1f;
		public float startSize = 1f;
	}

	public class SplatPrototype
	{
		public Texture2D texture;
	}

	public class TerrainData : Object
	{
		public Vector3 size;
		public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
		public float[,,] alphamap = new float[1, 1, 1];	// [z, x, texture], set by the host

		public int alphamapWidth { get { return alphamap.GetLength(1); } }
		public int alphamapHeight { get { return alphamap.GetLength(0); } }

		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			float[,,] part = new float[height, width, alphamap.GetLength(2)];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int k = 0; k < part.GetLength(2); k++)
						part[j, i, k] = alphamap[y + j, x + i, k];
			return part;
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;

		public static Terrain activeTerrain
		{
			get
			{
				foreach (Object t in FindObjectsOfType(typeof(Terrain))) return (Terrain)t;
				return null;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public bool mute;
		public AudioClip clip;

		bool playing;

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
		}
	}

	public enum QueueMode
	{
		CompleteOthers,
		PlayNow
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1f;
		public float length;
	}

	// States are made on first use; playing only marks the animation as playing.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		bool playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play()
		{
			return playing = true;
		}

		/// <summary>
		/// The indexer makes a state for any name, so this always returns true, where Unity returns
		/// false when no clip has that name.
		/// </summary>
		public bool Play(string name)
		{
			return playing = this[name] != null;
		}

		public void Stop()
		{
			playing = false;
		}

		public AnimationState PlayQueued(string name, QueueMode mode)
		{
			playing = true;
			return this[name];
		}

		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode mode)
		{
			return PlayQueued(name, mode);
		}
	}

	public class GUIStyle
	{
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = { new GUIStyle() };
	}

	public static class GUI
	{
		public static GUISkin skin;
	}

	// Layout calls do nothing. The host presses a button by its label, and reads the labels drawn
	// in the last frame.
	public static class GUILayout
	{
		public static string pressed;
		public static List<string> labels = new List<string>();
		internal static List<string> drawing = new List<string>();

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void BeginArea(Rect screenRect, string text, GUIStyle style)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical()
		{
		}

		public static void EndVertical()
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void Label(string text)
		{
			drawing.Add(text);
		}

		public static bool Button(string text)
		{
			drawing.Add(text);
			if (pressed != text) return false;
			pressed = null;
			return true;
		}
	}

	public class LocalUser
	{
		public bool authenticated { get { return false; } }
	}

	// The sign-in service: nobody is signed in, so nothing is reported; calls are printed.
	public static class Social
	{
		public static LocalUser localUser = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("Social: score {0} for {1} not reported (not signed in)", score, board);
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Social: achievement {0} not reported (not signed in)", achievementID);
			callback(false);
		}

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("Social: leaderboard (not signed in)");
		}
	}
}
