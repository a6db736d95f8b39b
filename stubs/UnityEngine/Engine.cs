// Stand-in for Unity's rendering, animation and audio components and assets: blank placeholders that keep their settings (UnityEngine)

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// This takes the first active object tagged MainCamera and its Camera, enabled or
				// not. Unity's Camera.main gives the first enabled Camera with that tag.
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		// an orthographic view of orthographicSize half-height, looking along the camera's forward
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float halfH = orthographicSize, halfW = halfH * w / h;
			return new Vector3(Screen.width * rect.x + (local.x / halfW * 0.5f + 0.5f) * w,
				Screen.height * rect.y + (local.y / halfH * 0.5f + 0.5f) * h, local.z);
		}
	}

	public class Renderer : Component
	{
		Material mMaterial;
		public bool enabled { get; set; } = true;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
		/// <summary>
		/// These bounds are a box sized by the lossy scale, centred on the position, with no mesh
		/// or rotation. Unity's bounds enclose the mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, where Unity's Shader.Find gives null for a shader it
		/// doesn't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal Material() { }
		public Material(Shader shader) { }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum TextureFormat { ARGB4444 = 2 }

	public class Texture2D : Texture
	{
		Texture2D() : this(2, 2, TextureFormat.ARGB4444, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		// reads the size from PNG or JPEG bytes; other bytes leave a blank image as it was
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!Images.Size(data, out w, out h)) return false;
			width = w; height = h;
			return true;
		}
	}

	public enum WrapMode { Default = 0, Loop = 2 }

	public class Animation : Behaviour
	{
		public WrapMode wrapMode { get; set; }
		public bool Play(string animation) { return false; }   // a placeholder holds no clips: nothing by that name plays
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		internal bool playing;   // what the console's dump shows
		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour { }

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public void Play() { }
	}

	// PNG and JPEG sizes, read from the bytes
	internal static class Images
	{
		internal static bool Size(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					byte marker = d[i + 1];
					int len = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = d[i + 5] << 8 | d[i + 6];
						w = d[i + 7] << 8 | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}
