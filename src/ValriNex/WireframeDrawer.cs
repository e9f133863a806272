using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// Draws a line mesh built from another mesh's triangles every frame at the target object's
    /// transform and layer. Nothing is drawn until UpdateMesh has been called with a non-null mesh.
    /// </summary>
    public class WireframeDrawer
    {
        private Mesh mMesh;

        private Material mMaterial;

        private GameObject gameObject;

        private bool updateFlg;

        /// <summary>
        /// 指定のGameObjectのワイヤーフレームを描画する。
        /// </summary>
        /// <param name="go">Go.</param>
        public WireframeDrawer(GameObject go)
        {
            gameObject = go;
        }

        public void Update()
        {
            // The material only exists after UpdateProperty has succeeded once, so no draw happens
            // before a mesh is given.
            if(mMaterial == null)
            {
                return;
            }

            if(updateFlg)
            {
                UpdateProperty();
            }

            // The scale matrix sits on the left of the object's matrix, so it scales in world
            // space about the world origin. With scale 2, an object at x=3 is drawn at x=6.
            Matrix4x4 scaleMatrix = Matrix4x4.Scale(Vector3.one * scale);

            //描画
            Graphics.DrawMesh(mMesh, scaleMatrix * gameObject.transform.localToWorldMatrix, mMaterial, gameObject.layer);
        }

        public Color color
        {
            get
            {
                return mColor;
            }
            set
            {
                // Setting the same value does nothing, so the material is not rebuilt on every
                // assignment.
                if(mColor == value) { return; }

                updateFlg = true;
                mColor = value;
            }
        }

        Color mColor = Color.white;

        public float scale
        {
            get
            {
                return mScale;
            }
            set
            {
                if(mScale == value) { return; }

                updateFlg = true;
                mScale = value;
            }
        }

        float mScale = 1f;

        public Mesh mesh
        {
            get
            {
                return mMesh;
            }
        }

        public void UpdateMesh(Mesh mesh)
        {
            mMesh = mesh;

            updateFlg = true;
        }

        /// <summary>
        /// Each call makes a new Material and replaces mMesh with its line version. Later rebuilds
        /// start again from that line mesh, not from the mesh first passed in.
        /// </summary>
        public void UpdateProperty()
        {
            if(mesh == null)
            {
                return ;
            }

            updateFlg = false;

            var shader = Prirerex.Util.FindShader("Layout/Line");
            mMaterial = new Material(shader);
            mMaterial.color = color;
            mMesh = LayoutUtil.MakeLineMeshFromTriangle(mesh);
        }
    }
}
