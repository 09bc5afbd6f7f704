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
				// When no live camera is tagged MainCamera, this falls back to the first live
				// camera. Unity's Camera.main gives null then.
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
			// The ray always points along +z from the camera's z. Unlike Unity, the camera's
			// rotation and its orthographic flag are ignored.
			return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1));
		}
	}

	// Pixels are only drawn by the engine: nothing reads a texture's size or pixels.
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color;

		public Material(Material source)
		{
			name = source.name;
		}

		internal Material() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = { };
		[System.NonSerialized]
		bool instanced;

		/// <summary>
		/// This property can only be set. Unity's sharedMaterial can also be read.
		/// </summary>
		public Material sharedMaterial
		{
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
		public Color color;
	}

	// Particles are drawn by the engine; headless there is nothing to keep.
	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Pause() { }
	}
}
