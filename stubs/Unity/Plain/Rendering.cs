// Part of the stand-in for the Unity engine: cameras, renderers, materials, textures, lights, effects and terrain; values are held, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
}

namespace UnityEngine
{
	#region Enums
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
	public enum LightmapBakeType { Realtime = 4, Baked = 2, Mixed = 1 }
	#endregion

	#region Camera
	/// <summary>
	/// A camera looking along its transform's forward axis. The projections are plain perspective
	/// (fieldOfView is the vertical angle) or orthographic maths over the screen (or target
	/// texture) size and the viewport rect.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public bool orthographic;
		public float orthographicSize = 5;
		public float depth;
		public RenderTexture targetTexture;
		/// <summary>The viewport rect in normalized coordinates.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach(Camera camera in allCameras)
				{
					if(camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>The enabled cameras on active objects, ordered by depth.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach(Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if(camera != null && camera.isActiveAndEnabled)
					{
						list.Add(camera);
					}
				}
				// stable order by depth
				Camera[] result = list.ToArray();
				int[] order = new int[result.Length];
				for(int i = 0; i < order.Length; i++) order[i] = i;
				Array.Sort(order, (a, b) => result[a].depth != result[b].depth ? result[a].depth.CompareTo(result[b].depth) : a.CompareTo(b));
				Camera[] sorted = new Camera[result.Length];
				for(int i = 0; i < order.Length; i++) sorted[i] = result[order[i]];
				return sorted;
			}
		}

		public static int allCamerasCount
		{
			get { return allCameras.Length; }
		}

		private float TargetWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		private float TargetHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight); }
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0 ? p.width / p.height : 1;
			}
		}

		/// <summary>Half the view height at distance 1 (perspective) or half the view height (orthographic).</summary>
		private float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
		}

		/// <summary>x and y from 0 to 1 over the view, z the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = orthographic ? HalfHeight(1) : HalfHeight(local.z);
			float w = h * aspect;
			if(h == 0 || w == 0)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(0.5f + local.x / w * 0.5f, 0.5f + local.y / h * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			float w = h * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * w, (position.y - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(
				p.width != 0 ? (position.x - p.x) / p.width : 0,
				p.height != 0 ? (position.y - p.y) / p.height : 0,
				position.z);
		}

		/// <summary>A ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}

	/// <summary>Frustum planes of a camera and the bounds test against them.</summary>
	public static class GeometryUtility
	{
		/// <summary>The six planes (left, right, bottom, top, near, far) with normals pointing inside.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			float n = camera.nearClipPlane;
			float f = camera.farClipPlane;
			Vector3 nbl = camera.ViewportToWorldPoint(new Vector3(0, 0, n));
			Vector3 nbr = camera.ViewportToWorldPoint(new Vector3(1, 0, n));
			Vector3 ntl = camera.ViewportToWorldPoint(new Vector3(0, 1, n));
			Vector3 ntr = camera.ViewportToWorldPoint(new Vector3(1, 1, n));
			Vector3 fbl = camera.ViewportToWorldPoint(new Vector3(0, 0, f));
			Vector3 fbr = camera.ViewportToWorldPoint(new Vector3(1, 0, f));
			Vector3 ftl = camera.ViewportToWorldPoint(new Vector3(0, 1, f));
			Vector3 ftr = camera.ViewportToWorldPoint(new Vector3(1, 1, f));
			Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (n + f) * 0.5f));

			return new Plane[]
			{
				Inward(nbl, fbl, ftl, inside),
				Inward(nbr, ftr, fbr, inside),
				Inward(nbl, nbr, fbr, inside),
				Inward(ntl, ftl, ftr, inside),
				Inward(nbl, ntl, ntr, inside),
				Inward(fbl, fbr, ftr, inside)
			};
		}

		private static Plane Inward(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
		{
			Plane plane = new Plane(a, b, c);
			if(plane.GetDistanceToPoint(inside) < 0)
			{
				plane = new Plane(-plane.normal, a);
			}
			return plane;
		}

		/// <summary>True when the box is inside or crosses every plane.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 min = bounds.min;
			Vector3 max = bounds.max;
			foreach(Plane plane in planes)
			{
				Vector3 n = plane.normal;
				// the corner farthest along the normal
				Vector3 p = new Vector3(n.x >= 0 ? max.x : min.x, n.y >= 0 ? max.y : min.y, n.z >= 0 ? max.z : min.z);
				if(plane.GetDistanceToPoint(p) < 0)
				{
					return false;
				}
			}
			return true;
		}
	}
	#endregion

	#region Textures and materials
	public class Texture : Object
	{
		private int m_Width;
		private int m_Height;

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}
	}

	/// <summary>A texture with its pixels held in memory.</summary>
	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			this.pixels = new Color[Math.Max(0, width * height)];
		}

		public Color[] GetPixels()
		{
			return (Color[])this.pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if(colors == null || colors.Length != this.pixels.Length)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			Array.Copy(colors, this.pixels, colors.Length);
		}

		/// <summary>
		/// Empty in this stub: GetPixels reads the held array, so colours given to SetPixels can be
		/// read back without this call, whereas Unity's Apply uploads the changes to the GPU.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Every name gives a new Shader here, even a name that matches no shader, and two
			// calls with the same name give two different objects; Unity returns null when no
			// shader of that name is found.
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	/// <summary>A material: its shader and its properties, kept in dictionaries by name.</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			if(source != null)
			{
				this.name = source.name;
				this.shader = source.shader;
				foreach(KeyValuePair<string, Color> pair in source.colors) this.colors[pair.Key] = pair.Value;
				foreach(KeyValuePair<string, float> pair in source.floats) this.floats[pair.Key] = pair.Value;
				foreach(KeyValuePair<string, Texture> pair in source.textures) this.textures[pair.Key] = pair.Value;
				foreach(KeyValuePair<string, Vector2> pair in source.offsets) this.offsets[pair.Key] = pair.Value;
				foreach(KeyValuePair<string, Vector2> pair in source.scales) this.scales[pair.Key] = pair.Value;
			}
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		/// <summary>Without shader data, a material has the properties that were set on it.</summary>
		public bool HasProperty(string name)
		{
			return this.colors.ContainsKey(name) || this.floats.ContainsKey(name) || this.textures.ContainsKey(name) ||
				this.offsets.ContainsKey(name) || this.scales.ContainsKey(name);
		}

		public void SetColor(string name, Color value) { this.colors[name] = value; }
		public Color GetColor(string name) { Color c; return this.colors.TryGetValue(name, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetFloat(string name, float value) { this.floats[name] = value; }
		public float GetFloat(string name) { float f; return this.floats.TryGetValue(name, out f) ? f : 0; }
		public void SetTexture(string name, Texture value) { this.textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return this.textures.TryGetValue(name, out t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 value) { this.offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return this.offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string name, Vector2 value) { this.scales[name] = value; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return this.scales.TryGetValue(name, out v) ? v : Vector2.one; }
	}
	#endregion

	#region Renderers
	/// <summary>Sorting layer names and their ids; a name gets an id when first used.</summary>
	public static class SortingLayer
	{
		private static readonly List<string> names = new List<string>() { "Default" };

		public static int NameToID(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return 0;
			}
			int index = names.IndexOf(name);
			if(index < 0)
			{
				names.Add(name);
				index = names.Count - 1;
			}
			return index;
		}

		public static string IDToName(int id)
		{
			return id >= 0 && id < names.Count ? names[id] : "";
		}
	}

	/// <summary>
	/// Base of the renderers: materials, sorting and visibility. Without a mesh, the bounds are the
	/// point at the transform; visible means inside an enabled camera's view.
	/// </summary>
	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material[] m_SharedMaterials = new Material[0];
		private bool m_Instanced;

		public int sortingOrder;
		public int sortingLayerID;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(sortingLayerID); }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public bool isVisible
		{
			get
			{
				// Here visibility is worked out on each read, by testing the bounds against the
				// frustum of each enabled camera. In Unity the value also turns true when the
				// renderer is needed only for shadows, or is seen by a scene view camera in the
				// editor.
				if(!m_Enabled || !gameObject.activeInHierarchy)
				{
					return false;
				}
				Bounds b = bounds;
				foreach(Camera camera in Camera.allCameras)
				{
					if(GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), b))
					{
						return true;
					}
				}
				return false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_SharedMaterials.Clone(); }
			set { m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
		}

		/// <summary>The renderer's own copies of its materials, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				if(!m_Instanced)
				{
					for(int i = 0; i < m_SharedMaterials.Length; i++)
					{
						if(m_SharedMaterials[i] != null)
						{
							Material copy = new Material(m_SharedMaterials[i]);
							copy.name = m_SharedMaterials[i].name + " (Instance)";
							m_SharedMaterials[i] = copy;
						}
					}
					m_Instanced = true;
				}
				return (Material[])m_SharedMaterials.Clone();
			}
			set { sharedMaterials = value; m_Instanced = true; }
		}

		public Material material
		{
			get
			{
				Material[] list = materials;
				return list.Length > 0 ? list[0] : null;
			}
			set { materials = new Material[] { value }; }
		}
	}

	/// <summary>A line through points; its bounds hold the points.</summary>
	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[0];

		public bool useWorldSpace = true;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			if(index < 0 || index >= m_Positions.Length)
			{
				throw new IndexOutOfRangeException("index");
			}
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return m_Positions[index];
		}

		public override Bounds bounds
		{
			get
			{
				if(m_Positions.Length == 0)
				{
					return base.bounds;
				}
				Bounds b = new Bounds(WorldPoint(m_Positions[0]), Vector3.zero);
				for(int i = 1; i < m_Positions.Length; i++)
				{
					b.Encapsulate(WorldPoint(m_Positions[i]));
				}
				return b;
			}
		}

		private Vector3 WorldPoint(Vector3 point)
		{
			return useWorldSpace ? point : transform.TransformPoint(point);
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}
	#endregion

	#region Lights and effects
	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = new Color(1, 1, 1, 1);
		public float intensity = 1;
		public float bounceIntensity = 1;
		public float range = 10;
		public float spotAngle = 30;
		public Texture cookie;
		public float cookieSize = 10;
		public int cullingMask = -1;
		public LightRenderMode renderMode = LightRenderMode.Auto;
		public LightmapBakeType lightmapBakeType = LightmapBakeType.Realtime;
		public LightShadows shadows = LightShadows.None;
		public float shadowStrength = 1;
		public float shadowBias = 0.05f;
		public float shadowNormalBias = 0.4f;
		public float shadowNearPlane = 0.2f;
		public LightShadowResolution shadowResolution = LightShadowResolution.FromQualitySettings;
		public int shadowCustomResolution = -1;
	}

	public sealed class Projector : Behaviour
	{
	}

	/// <summary>A particle system: Play/Stop record the state; no particles exist.</summary>
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			isPlaying = true;
			if(withChildren)
			{
				foreach(ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				{
					if(child != this) child.isPlaying = true;
				}
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			isPlaying = false;
			if(withChildren)
			{
				foreach(ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
				{
					if(child != this) child.isPlaying = false;
				}
			}
		}
	}

	public class LODGroup : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	/// <summary>Screenshots: nothing is drawn, so nothing is written.</summary>
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
		}
	}
	#endregion

	#region Terrain
	public sealed class TerrainLayer : Object
	{
		public Texture2D diffuseTexture;
		public Texture2D normalMapTexture;
		public Texture2D maskMapTexture;
	}

	/// <summary>Terrain data: height map and alpha maps held in arrays.</summary>
	public sealed class TerrainData : Object
	{
		private float[,] heights = new float[33, 33];
		private float[,,] alphamaps = new float[16, 16, 0];
		private TerrainLayer[] layers = new TerrainLayer[0];

		public Vector3 size = new Vector3(1000, 600, 1000);

		public int heightmapResolution
		{
			get { return heights.GetLength(0); }
			set
			{
				// Any value from 1 upward is used as given, and all heights are reset to zero;
				// Unity instead rounds the resolution to a power of two plus one.
				int res = Math.Max(1, value);
				heights = new float[res, res];
			}
		}

		public int alphamapResolution
		{
			get { return alphamaps.GetLength(0); }
			set
			{
				int res = Math.Max(1, value);
				alphamaps = new float[res, res, layers.Length];
			}
		}

		public int alphamapWidth { get { return alphamaps.GetLength(1); } }
		public int alphamapHeight { get { return alphamaps.GetLength(0); } }
		public int alphamapLayers { get { return alphamaps.GetLength(2); } }

		public TerrainLayer[] terrainLayers
		{
			get { return (TerrainLayer[])layers.Clone(); }
			set
			{
				layers = value != null ? (TerrainLayer[])value.Clone() : new TerrainLayer[0];
				float[,,] maps = new float[alphamapHeight, alphamapWidth, layers.Length];
				for(int y = 0; y < maps.GetLength(0); y++)
				{
					for(int x = 0; x < maps.GetLength(1); x++)
					{
						for(int l = 0; l < maps.GetLength(2) && l < alphamaps.GetLength(2); l++)
						{
							maps[y, x, l] = alphamaps[y, x, l];
						}
					}
				}
				alphamaps = maps;
			}
		}

		/// <summary>The heights of an area, indexed [y, x].</summary>
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			if(xBase < 0 || yBase < 0 || width < 0 || height < 0 ||
				xBase + width > heightmapResolution || yBase + height > heightmapResolution)
			{
				throw new ArgumentException("Trying to access out-of-bounds terrain height information.");
			}
			float[,] result = new float[height, width];
			for(int y = 0; y < height; y++)
			{
				for(int x = 0; x < width; x++)
				{
					result[y, x] = heights[yBase + y, xBase + x];
				}
			}
			return result;
		}

		/// <summary>Sets the heights of an area (values 0 to 1), indexed [y, x].</summary>
		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			if(heights == null)
			{
				throw new NullReferenceException();
			}
			for(int y = 0; y < heights.GetLength(0); y++)
			{
				for(int x = 0; x < heights.GetLength(1); x++)
				{
					int ty = yBase + y, tx = xBase + x;
					if(ty >= 0 && tx >= 0 && ty < heightmapResolution && tx < heightmapResolution)
					{
						this.heights[ty, tx] = Mathf.Clamp01(heights[y, x]);
					}
				}
			}
		}

		/// <summary>The alpha maps of an area, indexed [y, x, layer].</summary>
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			if(x < 0 || y < 0 || width < 0 || height < 0 || x + width > alphamapWidth || y + height > alphamapHeight)
			{
				throw new ArgumentException("Invalid argument for GetAlphaMaps");
			}
			float[,,] result = new float[height, width, alphamapLayers];
			for(int j = 0; j < height; j++)
			{
				for(int i = 0; i < width; i++)
				{
					for(int l = 0; l < alphamapLayers; l++)
					{
						result[j, i, l] = alphamaps[y + j, x + i, l];
					}
				}
			}
			return result;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			if(map == null || map.GetLength(2) != alphamapLayers)
			{
				throw new ArgumentException("Float array size wrong (layers should be " + alphamapLayers + ")");
			}
			for(int j = 0; j < map.GetLength(0); j++)
			{
				for(int i = 0; i < map.GetLength(1); i++)
				{
					int ty = y + j, tx = x + i;
					if(ty >= 0 && tx >= 0 && ty < alphamapHeight && tx < alphamapWidth)
					{
						for(int l = 0; l < alphamapLayers; l++)
						{
							alphamaps[ty, tx, l] = map[j, i, l];
						}
					}
				}
			}
		}
	}

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData;
	}
	#endregion
}

namespace UnityEngine.VFX
{
	/// <summary>A visual effect: Play/Stop record the state; nothing is drawn.</summary>
	public class VisualEffect : Behaviour
	{
		public bool playing { get; private set; }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
