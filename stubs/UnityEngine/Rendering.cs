// Stand-in for Unity's rendering types: Camera, Screen, Renderer, Material, Texture, Sprite, ParticleSystem (engine, plain stand-in).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
	}

	// An orthographic camera looking down +z.
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float depth;

		internal override void Attached() { all.Add(this); }

		public static Camera main
		{
			get
			{
				var live = all.Where(c => !c.destroyed && c.isActiveAndEnabled && Engine.InLoadedScene(c.go)).ToList();
				return live.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? live.FirstOrDefault();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.position + new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
			return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1));
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the size from a PNG or JPEG header; pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF)
					{
						break;
					}
					int marker = data[i + 1], len = data[i + 2] << 8 | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = data[i + 5] << 8 | data[i + 6];
						width = data[i + 7] << 8 | data[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			width = height = 2;
			return false;
		}
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		internal Material() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = { };
		[System.NonSerialized]
		bool instanced;

		public Material sharedMaterial
		{
			get { return mats.FirstOrDefault(); }
			set
			{
				mats = new[] { value };
				instanced = false;
			}
		}

		public Material material
		{
			get { return materials.FirstOrDefault(); }
			set
			{
				mats = new[] { value };
				instanced = true;
			}
		}

		// Like Unity, reading material(s) gives this renderer its own copies of the shared ones.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					mats = mats.Length == 0 ? new[] { new Material() } : mats.Select(m => m == null ? null : new Material(m)).ToArray();
					instanced = true;
				}
				return mats;
			}
		}

		Bounds Bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		// Inside the main camera's view rectangle.
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (cam == null || !enabled || !gameObject.activeInHierarchy)
				{
					return false;
				}
				Bounds b = Bounds;
				Vector3 lo = cam.WorldToViewportPoint(b.min), hi = cam.WorldToViewportPoint(b.max);
				return hi.x >= 0 && lo.x <= 1 && hi.y >= 0 && lo.y <= 1;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	// Particles are drawn by the engine; headless there is nothing to keep.
	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Pause() { }
	}
}
