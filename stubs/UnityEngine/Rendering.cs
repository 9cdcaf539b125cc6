// Stand-in for Unity's cameras, renderers, sprites, textures, materials and text meshes: plain state, with
// bounds and screen projection worked out as Unity does them, so taps can land on objects.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalf { get { return Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Pixels, origin bottom-left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float z = Math.Abs(local.z) < 1E-6f ? 1E-6f : local.z;
				nx = local.x / (z * TanHalf * aspect);
				ny = local.y / (z * TanHalf);
			}
			return new Vector3((nx + 1f) * Screen.width / 2f, (ny + 1f) * Screen.height / 2f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx = position.x / (Screen.width / 2f) - 1f;
			float ny = position.y / (Screen.height / 2f) - 1f;
			Vector3 local = orthographic
				? new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z)
				: new Vector3(nx * TanHalf * aspect * position.z, ny * TanHalf * position.z, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
			float nx = position.x / (Screen.width / 2f) - 1f;
			float ny = position.y / (Screen.height / 2f) - 1f;
			return new Ray(transform.position, transform.rotation * new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material shared;
		bool instanced;

		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Vector3 s = transform.lossyScale;
				Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				// Rotation is left out of these bounds, unlike Unity, whose Renderer.bounds is the
				// world-space box around the rotated object.
				return new Bounds(transform.position + Vector3.Scale(s, local.center), Vector3.Scale(abs, local.size));
			}
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared != null ? new Material(shared) : new Material((Shader)null);
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return new[] { shared }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;

		internal override Bounds LocalBounds { get { return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] points = new Vector3[0];
		public float startWidth = 1f;
		public float endWidth = 1f;

		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		/// <summary>
		/// Both colours are dropped here; Unity's SetColors sets the line's start and end colours.
		/// </summary>
		public void SetColors(Color start, Color end) { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public FontStyle fontStyle;
		public float lineSpacing = 1f;
		public bool richText = true;
	}

	public class Font : Object
	{
		public Material material;
	}

	public class Shader : Object
	{
		/// <summary>
		/// A shader is made for any name here, where Unity's Shader.Find gives null when no shader
		/// of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// mainTextureOffset is not copied here, while Unity's copy constructor takes over all of
		/// the source material's properties.
		/// </summary>
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}

		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
		/// <summary>
		/// GetColor returns color whatever the property name, SetFloat stores nothing and GetFloat
		/// always gives 0; in Unity each named property keeps its own value.
		/// </summary>
		public Color GetColor(string property) { return color; }
		public void SetFloat(string property, float value) { }
		public void SetTextureOffset(string property, Vector2 offset) { if (property == "_MainTex") mainTextureOffset = offset; }
		public float GetFloat(string property) { return 0f; }
		public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex"; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		int w, h;

		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public override int width { get { return w; } set { } }
		public override int height { get { return h; } set { } }

		/// <summary>
		/// Coordinates out of range are always clamped here, whereas Unity clamps or repeats them
		/// according to the texture's wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * w + x] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * (w - 1), y = v * (h - 1);
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), x - x0);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), x - x0);
			return Color.Lerp(a, b, y - y0);
		}
		public bool Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
			return true;
		}
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}

		// Pivot in pixels from the rect's corner, as Unity keeps it.
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
				Vector3 center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
