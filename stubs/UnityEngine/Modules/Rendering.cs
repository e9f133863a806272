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
		Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			this.name = shader != null ? shader.name : "";
		}

		/// <summary>A copy of the source's shader, queue and properties (Instantiate copies through it too).</summary>
		public Material(Material source)
		{
			this.mColors = new Dictionary<string, Color>(source.mColors);
			this.mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
			this.mainTexture = source.mainTexture;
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
		public Texture mainTexture { get; set; }

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }

		/// <summary>An unset color reads white, as materials start.</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return mColors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A texture of a size; its pixels are not kept, as nothing reads or draws them.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = Math.Max(0, width);
			this.height = Math.Max(0, height);
		}

		public void SetPixel(int x, int y, Color color) { }

		/// <summary>Nothing is uploaded anywhere.</summary>
		public void Apply() { }
	}

	/// <summary>A rectangle of a texture drawn as a 2D image.</summary>
	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		/// <summary>Where the sprite sits in its texture (sprites are not packed here, so its rect).</summary>
		public Rect textureRect { get { return rect; } }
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

		/// <summary>Only sub-mesh 0 is kept.</summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			if (submesh != 0) throw new ArgumentOutOfRangeException("submesh", "Only sub-mesh 0 is kept.");
			mIndices = (int[])indices.Clone();
			mTopology = topology;
		}

		/// <summary>Nothing here reads a mesh's bounds, so none are kept.</summary>
		public void RecalculateBounds() { }
	}

	/// <summary>Draws nothing; holds its materials, switches and sorting.</summary>
	public class Renderer : Component
	{
		Material mSharedMaterial;
		bool mOwnMaterial;

		public bool enabled { get; set; } = true;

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
