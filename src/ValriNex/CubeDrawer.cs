/*
 * Draws a cube mesh each frame with Graphics.DrawMesh at the GameObject's transform and layer,
 * with an optional wireframe of the same mesh. Setters only mark the drawer dirty when the value
 * really changes; the next Update then rebuilds the mesh and material through UpdateProperty.
 * updateFlg starts false and mMaterial null, so no cube is drawn until a setter changes a value,
 * UpdateTexture2D runs or UpdateProperty is called directly.
 */
namespace ValriNex {
using UnityEngine;

/// <summary>
/// Cube色々出せるやつ.
/// </summary>
public class CubeDrawer
{
	// アルファや色などを有効にします.
	private bool mDiffuseColor = true;
	
	// テクスチャ.
	private Texture2D mTexture2D;
	
	// 拡大率.
	private float mScale = 1.0f;

	// 色
	private Color mColor = Color.white;

	// Gizmoを表示しない.
	private bool mHitGizmo = true;

	// ワイヤーフレーム表示.
	private bool mWireFrame;

		
	//
	// API.
	//
	public CubeDrawer(GameObject go)
	{
		wireFrameDrawer = new WireframeDrawer(go);
		gameObject = go;
	}
	
	public void Update()
	{
		if(updateFlg)
		{
			UpdateProperty();
		}
		
		if(mMaterial != null)
		{
			mMaterial.mainTexture = texture2D;
			Graphics.DrawMesh(mMesh, gameObject.transform.localToWorldMatrix, mMaterial, gameObject.layer);
		}
		
		if(wireFrame)
		{
			wireFrameDrawer.Update();
		}
	}
	
	public void OnDrawGizmos()
	{
		if(hitGizmo)
		{
			// Alpha is forced to 0, so the gizmo cube is drawn fully transparent whatever color is
			// set.
			Gizmos.color = new Color(color.r, color.g, color.b, 0f);
			Gizmos.matrix = gameObject.transform.localToWorldMatrix;
			// The gizmo cube matches the mesh, which is built at the origin with edge length
			// scale.
			Gizmos.DrawCube(Vector3.zero, new Vector3(scale, scale, scale));
		}
	}

	public Texture2D texture2D
	{
		get
		{
			return mTexture2D;
		}
	}
	
	public void UpdateTexture2D(Texture2D tex)
	{
		mTexture2D = tex;
		updateFlg = true;
	}

	// テクニック確定用.
	public Color color
	{
		get { return mColor; }
		set
		{
			if(mColor == value)
			{
				return;
			}

			updateFlg = true;
			mColor = value;
		}
	}
	
	// Gizmoを表示しない.
	public bool hitGizmo
	{
		get { return mHitGizmo; }
		set
		{
			if(mHitGizmo == value)
			{
				return;
			}
			mHitGizmo = value;
			updateFlg = true;
		}
	}

	// 拡大率.
	public float scale
	{
		get
		{
			return mScale;
		}
		set
		{
			if(mScale == value)
			{
				return;
			}
			
			mScale = value;
			updateFlg = true;
		}
	}

	// ワイヤーフレーム表示.
	public bool wireFrame
	{
		get
		{
			return mWireFrame;
		}
		set
		{
			if(mWireFrame == value)
			{
				return;
			}
			
			mWireFrame = value;
			updateFlg = true;
		}
	}

	// ピクセルの色反映.
	public bool diffuseColor
	{
		get
		{
			return mDiffuseColor;
		}
		
		set
		{
			if(mDiffuseColor == value)
			{
				return;
			}
			
			mDiffuseColor = value;
			updateFlg = true;
		}
	}

	
	//
	// Variables.
	// 
	// 更新フラグ.
	private bool updateFlg;
	// マテリアル.
	private Material mMaterial;
	// メッシュ.
	private Mesh mMesh;
	private GameObject gameObject;
	private WireframeDrawer wireFrameDrawer;
	
	// プロパティの更新.
	public void UpdateProperty()
	{
		updateFlg = false;
		
		// 削除.
		Object.DestroyImmediate(mMesh);
		// Each rebuild destroys the previous mesh and material before making new ones, so repeated
		// rebuilds do not pile up objects.
		Object.DestroyImmediate(mMaterial);
		
		mMaterial = new Material(Shader.Find("Layout/Cube"));
		mMaterial.color = mColor;
		
		// ジオメトリ作成.
		if(mDiffuseColor)
		{
			// diffuseColor picks the colored-cube helper; otherwise the plain cube mesh is used.
			mMesh = LayoutUtil.MakeColoredCubeMesh(Vector3.zero, Vector3.one * scale);
		}
		else
		{
			mMesh = LayoutUtil.MakeCubeMesh(Vector3.zero, Vector3.one * scale);
		}
		
		// テクスチャ.
		if(mTexture2D == null)
		{
			// When no texture was given, a 1x1 texture is made and kept in mTexture2D, so later
			// rebuilds reuse it.
			mTexture2D = new Texture2D(1,1);
			mTexture2D.SetPixel(1,1, Color.white);
			mTexture2D.Apply();
		}
		
		wireFrameDrawer.color = Color.white;
		// The wireframe uses scale 1 because the mesh it receives is already built at scale.
		wireFrameDrawer.scale = 1;
		wireFrameDrawer.UpdateMesh(mMesh);
		wireFrameDrawer.UpdateProperty();
	}
}
}
