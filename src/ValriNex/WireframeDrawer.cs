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

        private Mesh mSourceMesh;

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
            if(updateFlg)
            {
                UpdateProperty();
            }

            if(mMaterial == null)
            {
                return;
            }

            // The scale matrix sits on the right of the object's matrix, so it scales in local
            // space about the object's pivot.
            Matrix4x4 scaleMatrix = Matrix4x4.Scale(Vector3.one * scale);

            //描画
            Graphics.DrawMesh(mMesh, gameObject.transform.localToWorldMatrix * scaleMatrix, mMaterial, gameObject.layer);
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
            mSourceMesh = mesh;

            updateFlg = true;
        }

        /// <summary>
        /// Each call makes a new Material and replaces mMesh with its line version. Later rebuilds
        /// start again from the mesh last passed to UpdateMesh.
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
            mMesh = LayoutUtil.MakeLineMeshFromTriangle(mSourceMesh);
        }
    }
}
