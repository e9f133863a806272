// Stand-in for the Unity engine (UnityEngine rendering: Renderer, SpriteRenderer, TrailRenderer, Material, Shader, Mesh, MeshTopology, Texture, Texture2D, Sprite, Graphics, RenderSettings): inert holders of the values they are given so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum MeshTopology
	{
		Triangles = 0,
		Lines = 3,
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name; one object per name.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!sShaders.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				sShaders[name] = s;
			}
			return s;
		}
	}

	/// <summary>A material holds its shader, its queue and its named properties.</summary>
	public class Material : Object
	{
		Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		Dictionary<string, float> mFloats = new Dictionary<string, float>();
		Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			this.name = shader != null ? shader.name : "";
		}

		/// <summary>A copy of the source's shader, queue and properties.</summary>
		public Material(Material source)
		{
			CopyProperties(source);
			this.shader = source.shader;
			this.renderQueue = source.renderQueue;
			this.name = source.name;
		}

		public Shader shader { get; set; }

		/// <summary>Draw order; 2000 is the engine's queue for solid geometry.</summary>
		public int renderQueue { get; set; } = 2000;

		/// <summary>The "_Color" property.</summary>
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		/// <summary>The "_MainTex" property.</summary>
		public Texture mainTexture
		{
			get
			{
				Texture t;
				return mTextures.TryGetValue("_MainTex", out t) ? t : null;
			}
			set { mTextures["_MainTex"] = value; }
		}

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }

		/// <summary>An unset color reads white, as materials start.</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return mColors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return mFloats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		void CopyProperties(Material mat)
		{
			mColors = new Dictionary<string, Color>(mat.mColors);
			mFloats = new Dictionary<string, float>(mat.mFloats);
			mTextures = new Dictionary<string, Texture>(mat.mTextures);
			mOffsets = new Dictionary<string, Vector2>(mat.mOffsets);
		}

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.CopyProperties(this);
			return copy;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A texture holding its pixels (clear until set).</summary>
	public class Texture2D : Texture
	{
		Color[] mPixels;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = Math.Max(0, w);
			height = Math.Max(0, h);
			mPixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			mPixels[y * width + x] = color;
		}

		internal override Object CloneAsset()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.mPixels = (Color[])mPixels.Clone();
			return copy;
		}

		/// <summary>Nothing is uploaded anywhere; the pixels stay as set.</summary>
		public void Apply() { }
	}

	/// <summary>A rectangle of a texture drawn as a 2D image.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>Where the sprite sits in its texture (sprites are not packed here, so its rect).</summary>
		public Rect textureRect { get { return rect; } }

		/// <summary>In pixels from the rect's corner.</summary>
		public Vector2 pivot { get; private set; }
	}

	/// <summary>Points and the indices of its one sub-mesh.</summary>
	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		int[] mIndices = new int[0];
		MeshTopology mTopology = MeshTopology.Triangles;

		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set { mVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		/// <summary>One color per vertex (none unless set).</summary>
		public Color[] colors { get; set; }

		/// <summary>The indices when they are triangles, else none.</summary>
		public int[] triangles
		{
			get { return mTopology == MeshTopology.Triangles ? (int[])mIndices.Clone() : new int[0]; }
			set
			{
				mIndices = value != null ? (int[])value.Clone() : new int[0];
				mTopology = MeshTopology.Triangles;
			}
		}

		public Bounds bounds { get; set; }

		/// <summary>Only sub-mesh 0 is kept.</summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			if (submesh != 0) throw new ArgumentOutOfRangeException("submesh", "Only sub-mesh 0 is kept.");
			mIndices = (int[])indices.Clone();
			mTopology = topology;
		}

		public void RecalculateBounds()
		{
			if (mVertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(mVertices[0], Vector3.zero);
			foreach (Vector3 v in mVertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	/// <summary>Draws nothing; holds its materials, switches and sorting.</summary>
	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mSharedMaterial;
		bool mOwnMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public Material sharedMaterial
		{
			get { return mSharedMaterial; }
			set { mSharedMaterial = value; mOwnMaterial = false; }
		}

		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!mOwnMaterial && mSharedMaterial != null)
				{
					mSharedMaterial = new Material(mSharedMaterial) { name = mSharedMaterial.name + " (Instance)" };
					mOwnMaterial = true;
				}
				return mSharedMaterial;
			}
			set { mSharedMaterial = value; mOwnMaterial = true; }
		}

		public int sortingOrder { get; set; }
		public bool useLightProbes { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer
	{
	}

	/// <summary>Immediate drawing; nothing is drawn here.</summary>
	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
	}

	/// <summary>Scene-wide fog and ambient light settings, held.</summary>
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = Color.black;
	}
}
