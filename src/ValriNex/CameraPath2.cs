/*
 * Describes a camera's allowed region as a path of child CameraPathPoint objects keyed by their
 * world x. UpdateProperty runs whenever the component is enabled, in edit mode as well. It
 * collects the points, creates one named C1 if none exist, sorts them by x, and feeds their sizes
 * and centers into two spline interpolators. The query methods evaluate those splines at a given x
 * to get the region's size and center, derive pivot positions, clamp positions into the region,
 * and size the camera's view at a depth. Sizes use x as the z extent and y as the y extent.
 */
using System;
using UnityEngine;
using Pivot = UIWidget.Pivot;
using Prirerex;

namespace ValriNex
{
    //カメラ位置 
    [ExecuteInEditMode]
    public class CameraPath2 :MonoBehaviour
    {
        public CameraPathPoint[] cameraPoints;

        SplineInterpolationVector2 sizeInterpolation;
        SplineInterpolationVector3 centerInterpolation;

        void OnEnable()
        {
            UpdateProperty();
        }

        public void UpdateProperty()
        {
            cameraPoints = gameObject.GetComponentsInChildren<CameraPathPoint>();
            if(cameraPoints.Length<=0)
            {
                CameraPathPoint c= ActionUtil.MakeCameraPathPoint(gameObject);
                c.name = "C1";
                cameraPoints = new CameraPathPoint[]{ c };
            }
            if(sizeInterpolation==null)
            {
                sizeInterpolation = new SplineInterpolationVector2();
            }
            if(centerInterpolation==null)
            {
                centerInterpolation = new SplineInterpolationVector3();
            }

            sizeInterpolation.Clear();
            centerInterpolation.Clear();

            // Orders the points by ascending world x, which cameraXMin and cameraXMax rely on to
            // read the first and last entries.
            Array.Sort(cameraPoints, (CameraPathPoint x, CameraPathPoint y) => {
                return (int)Mathf.Sign(x.transform.position.x-y.transform.position.x);
            });

            foreach (var p in cameraPoints)
            {
                sizeInterpolation.AddKey(p.transform.position.x, p.size);
                centerInterpolation.SetKey(p.transform.position.x, p.center);
                // A break point adds a second key 0.01 further along x with the same values; for
                // example, a point at x=5 creates keys at 5 and 5.01.
                if (p.breakFlg)
                {
                    sizeInterpolation.AddKey(p.transform.position.x + 0.01f, p.size);
                    centerInterpolation.SetKey(p.transform.position.x + 0.01f, p.center);
                }
            }
        }


        //カメラ Rect
        public float cameraXMin
        {
            get { return cameraPoints [ 0 ].transform.position.x; }
        }

        //カメラ Rect
        public float cameraXMax
        {
            get { return cameraPoints [ cameraPoints.Length -1 ].transform.position.x; }
        }
        public float cameraXLength
        {
            get { return cameraXMax-cameraXMin; }
        }

        /// <summary>
        /// Returns zero until UpdateProperty has created the interpolator.
        /// </summary>
        public Vector2 CalcSizeFromX(float x)
        {
            if(sizeInterpolation==null)
            {
                return Vector2.zero;
            }
            return sizeInterpolation.Calc(x);
        }

        public Vector3 CalcCenterFromX(float x)
        {
             if(centerInterpolation==null)
            {
                return Vector3.zero;
            }
            return centerInterpolation.Calc(x);
        }

        //カメラポイントの座標
        public Vector3 CalcPivotPosition(float x,Pivot pivot)
        {
            Vector2 size = CalcSizeFromX(x);
            Vector3 pos = CalcCenterFromX(x);
            // For example, a pivot offset of (1,0) with a size of (4,2) moves the center by +2 in
            // z and -1 in y.
            Vector2 offset = LayoutUtil.GetPivotOffset(pivot);
            pos.z += (offset.x - 0.5f) *size.x;
            pos.y += (offset.y-0.5f)*size.y;
            return pos;
        }

        //値をカメラ範囲内にClampする
        public Vector3 ClampPosition(Vector3 v)
        {
            if(cameraPoints.Length < 1)
            {
                return cameraPoints[0].transform.position;
            }

            // x is first limited to the ends of the path, then the region is sampled there. The
            // (z,y) pair is clamped into a rect of that size around the center and mapped back to
            // (x,y,z).
            v.x = Util.Clamp(v.x, cameraXMin, cameraXMax);
            Vector2 size = CalcSizeFromX(v.x);
            Vector3 pos = CalcCenterFromX(v.x);
            Vector2 posv  = LayoutUtil.ClampRect(VectorZY(v),VectorZY(pos),size);
            return new Vector3(v.x,posv.y,posv.x);
        }

        public Vector3 CalcPositionFromXPivot(float x,Pivot pivot)
        {
            if(cameraPoints.Length<1)
            {
                return cameraPoints[0].GetPoint(pivot);
            }

            Vector2 size = CalcSizeFromX(x);
            Vector3 pos = CalcCenterFromX(x);
            Vector2 offset = LayoutUtil.GetPivotOffset(pivot);
            Vector3 v;
            v.x = x;
            // For example, a center y of 3, a size y of 2 and a pivot offset y of 1 give y=4.
            v.y = (offset.y-0.5f)*size.y + pos.y;
            v.z = (offset.x-0.5f)*size.x + pos.z;
            return v;
        }

        //カメラのビュー max座標
        public Vector3 CalcCameraViewMaxPoint(float x,Pivot view_pivot,float zposition,Camera c)
        {
            // Takes the view size at the left pivot, adds the region's height at x to its y,
            // spreads it around the left pivot point by the view pivot offset, and then replaces z
            // with zposition.
            Vector2 view_size= CalcCameraViewSize(x,Pivot.Left,zposition,c);
            view_size.y +=CalcSizeFromX(x).y;
            Vector3 pos=CalcPositionFromXPivot(x,Pivot.Left);
            Vector2 view_offset = LayoutUtil.GetPivotOffset(view_pivot);
            pos.x += view_size.x * (view_offset.x-0.5f);
            pos.y += view_size.y * (view_offset.y-0.5f);
            pos.z=zposition;
            return pos;
        }

        //カメラ範囲に含まれるサイズ
        Vector2 CalcCameraViewSize(float x,Pivot pivot,float zposition,Camera c)
        {
            // The visible height at distance d is 2·d·tan(fov/2), and the width is that times the
            // camera's pixel aspect (screen size times viewport rect). For example, d=10 and a fov
            // of 60 give about 11.55 high, or about 20.53 wide for a full-screen camera at
            // 1920x1080.
            Vector3 p=CalcPivotPosition(x,pivot);
            float d=Mathf.Abs(zposition-p.z);
            Vector2 v=new Vector2();
            v.y=d*2.0f*Mathf.Tan(Mathf.Deg2Rad*c.fieldOfView*0.5f);
            v.x=v.y * Screen.width *c.rect.width / (Screen.height*c.rect.height);
            return v;
        }

        /// <summary>
        /// Puts z in the first component and y in the second, matching the size vectors' layout of
        /// x as the z extent.
        /// </summary>
        Vector2 VectorZY(Vector3 v3)
        {
            return new Vector2(v3.z,v3.y);
        }
    }
}
