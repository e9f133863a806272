/*
 * Moves the camera each frame so that a chosen world point lines up with the camera's follow-area
 * focal position, and shows a target's viewport and world coordinates in a label. Start looks up
 * the three targets, the camera and its CameraFollowArea under this object, then adds a DebugGUI.
 * Update projects the focal point and target1 (in camera-local space) onto the plane at the
 * camera's depth. It then places target2 at target1's projection and shifts the camera by the gap
 * between the two projections.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Sample
{
    //カメラ FollowArea テスト
    public class CameraFollowAreaTest2 : MonoBehaviour
    {
        Transform target1;
        Transform target2;
        Transform target3;

        DebugGUI debugGUI;

        Camera mainCamera;
        CameraFollowArea cameraFollowArea;

        LabelGUI labelGUI;


        void Start()
        {
            labelGUI = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI");
            target1=Util.Find(gameObject,"Target1").transform;
            target2=Util.Find(gameObject,"Target2").transform;
            target3=Util.Find(gameObject,"Target3").transform;
            mainCamera=Util.FindAndGetComponent<Camera>(gameObject,"MainCamera");
            cameraFollowArea=Util.FindAndGetComponent<CameraFollowArea>(gameObject,"MainCamera");
            DebugButton();
        }

        void DebugButton()
        {
            debugGUI = gameObject.AddComponent<DebugGUI>();
        }


        void Update()
        {
            // Viewport coordinates run from 0 to 1 across the camera's view, so values outside
            // that range mean target3 is off screen.
            Vector3 vp = mainCamera.WorldToViewportPoint(target3.position);
            labelGUI.text = string.Format("v: {0:0.00},{1:0.00} o:{2:0.00} {3:0.00}",vp.x,vp.y,target3.position.x, target3.position.y);

            // The depth is minus the camera's z, so a camera at z=-10 projects onto depth 10.
            Vector3 w1 = CameraDepthPosition(cameraFollowArea.followAreaCenterFocalPosition,-mainCamera.transform.position.z);
            Vector3 p2=mainCamera.transform.worldToLocalMatrix.MultiplyPoint3x4(target1.position);
            p2= CameraDepthPosition(p2,-mainCamera.transform.position.z);
            target2.localPosition=p2;
            mainCamera.transform.position += (p2-w1);
        }

        /// <summary>
        /// Rescales a point along its ray from the origin so that its z equals depth. For example,
        /// w=(2,1,4) with depth 8 gives (4,2,8). A w.z of zero divides by zero and yields infinite
        /// or NaN components.
        /// </summary>
        public Vector3 CameraDepthPosition(Vector3 w, float depth)
        {
            Vector3 v;
            v.x = w.x * depth / w.z;
            v.y = w.y * depth / w.z;
            v.z = depth;
            return v;
        }
    }
}
