/*
 * Draws curves through the numbered children matched by P{0} using a LineDrawer, rebuilding every
 * frame from current positions. InterpolationDrawV1 keys one interpolator by x and samples y
 * across x; InterpolationDrawV2 keys separate x and y interpolators by cumulative distance along
 * the points; SegmentDrawer passes all points to an ISegment such as SplineSegment, which keeps
 * one CalcSpline per axis.
 */
using UnityEngine;
using System.Collections.Generic;
using ValriNex;

namespace Test
{
	/// <summary>
	/// 曲線表示
	/// </summary>
	public class InterpolationDrawV1 : MonoBehaviour {
		private List<Transform> segmentTransforms;
		private LineDrawer lineDrawer;
		
		public float framePitch = 0.05f;
		public Color lineColor = Color.white;
		
		
		void Awake() {
			lineDrawer = new LineDrawer(gameObject);
			
			Transform[] arr = Prirerex.Util.FindComponentsNumbering<Transform>(gameObject, "P{0}");
			segmentTransforms = new List<Transform>(arr);
		}
		
		public ISplineInterpolation splineInterpolation { get; set; }
		
		/// <summary>
		/// 線を更新
		/// </summary>
		public void LineUpdate() {
			if(splineInterpolation == null) {
				return ;
			}
			
			//--- 線を生成
			splineInterpolation.Clear();
			
			// Each point becomes one key, with its x as the key position and its y as the value,
			// after Clear has removed the previous frame's keys.
			segmentTransforms.ForEach(_t => { splineInterpolation.AddKey(_t.position.x, _t.position.y); } );
			
			lineDrawer.ClearLine();
			
			// Samples run from the first point's x up to the last point's x; if the last x is not
			// greater, the loop below draws nothing, and an empty point list makes index 0 throw.
			float startFrame = segmentTransforms[0].position.x;
			float endFrame = segmentTransforms[segmentTransforms.Count - 1].position.x;
			
			Vector3 oldp = new Vector3(startFrame, splineInterpolation.Calc(startFrame));
			// With framePitch 0.05 and x from 0 to 2 this adds about 40 segments; sampling stops
			// before endFrame, so the line may end up to one pitch short of the last point.
			for(float frame = startFrame; frame < endFrame; frame += framePitch) {
				Vector3 p = new Vector3(frame, splineInterpolation.Calc(frame));
				lineDrawer.AddLine(oldp, p);
				
				oldp = p;
			}
			
			lineDrawer.color = lineColor;
			lineDrawer.UpdateProperty();
		}
		
		void Update() {
			if(splineInterpolation == null) {
				return ;
			}
			
			this.LineUpdate();
			
			lineDrawer.Update();
		}
	}

	/// <summary>
	/// 曲線表示
	/// </summary>
	public class InterpolationDrawV2 : MonoBehaviour {
		private List<Transform> tTransforms;
		private LineDrawer lineDrawer;
		
		public float framePitch = 0.05f;
		public Color lineColor = Color.white;
		
		
		void Awake() {
			lineDrawer = new LineDrawer(gameObject);
			
			Transform[] arr = Prirerex.Util.FindComponentsNumbering<Transform>(gameObject, "P{0}");
			tTransforms = new List<Transform>(arr);
		}
		
		public ISplineInterpolation splineInterpolationX { get; set; }
		public ISplineInterpolation splineInterpolationY { get; set; }
		
		/// <summary>
		/// 線を更新
		/// </summary>
		public void LineUpdate() {
			if(splineInterpolationX == null || splineInterpolationY == null) {
				return ;
			}
			
			//--- 線を生成
			splineInterpolationX.Clear();
			splineInterpolationY.Clear();
			
			// frame accumulates chord length: the first point adds 0 because old starts at it, so
			// points (0,0), (3,4), (3,10) get frames 0, 5 and 11.
			float frame = 0.0f;
			Vector3 old = tTransforms[0].position;
			tTransforms.ForEach(_t => {
				frame += (old - _t.position).magnitude;
				// X and Y are interpolated separately over the same frames, so the curve may loop
				// back or run vertically, which a single y-of-x interpolator cannot draw.
				splineInterpolationX.AddKey(frame, _t.position.x);
				splineInterpolationY.AddKey(frame, _t.position.y);
				  
				old = _t.position;
			});
			
			lineDrawer.ClearLine();
			
			float startFrame = 0.0f;
			float endFrame = frame;
			
			old = new Vector3(splineInterpolationX.Calc(startFrame), splineInterpolationY.Calc(startFrame));
			for(frame = startFrame; frame < endFrame; frame += framePitch) {
				Vector3 p = new Vector3(splineInterpolationX.Calc(frame), splineInterpolationY.Calc(frame));
				lineDrawer.AddLine(old, p);
				
				old = p;
			}
			
			lineDrawer.color = lineColor;
			lineDrawer.UpdateProperty();
		}
		
		void Update() {
			if(splineInterpolationX == null || splineInterpolationY == null) {
				return ;
			}
			
			this.LineUpdate();
			
			lineDrawer.Update();
		}
	}

	/// <summary>
	/// 曲線表示2
	/// </summary>
	public class SegmentDrawer : MonoBehaviour {
		private List<Transform> segmentTransforms;
		private List<Vector3> segmentPoints;
		private LineDrawer lineDrawer;
		
		public float linePitch = 0.05f;
		public Color lineColor = Color.white;
		
		
		void Awake() {
			lineDrawer = new LineDrawer(gameObject);
			
			segmentTransforms = new List<Transform>(Prirerex.Util.FindComponentsNumbering<Transform>(gameObject, "P{0}"));
			
			segmentPoints = new List<Vector3>();
		}
		
		public ISegment segment { get; set; }
		
		/// <summary>
		/// 線を更新
		/// </summary>
		public void LineUpdate() {
			if(this.segment == null) {
				return ;
			}
			
			segmentPoints.Clear();
			segmentTransforms.ForEach(_t => { segmentPoints.Add(_t.position); } );
			
			//線を生成
			segment.SetPoints(segmentPoints);
			
			lineDrawer.ClearLine();
			
			Vector3 oldp = segment.Calc(0.0f);
			// t runs from 0 up to the point count inclusive, in linePitch steps; how t maps onto
			// the points is decided by the ISegment.
			for(float t = 0.0f; t <= segmentPoints.Count; t += linePitch) {
				Vector3 p = segment.Calc(t);
				lineDrawer.AddLine(oldp, p);
				
				oldp = p;
			}
			
			lineDrawer.color = lineColor;
			lineDrawer.UpdateProperty();
		}
		
		/// <summary>
		/// Unlike the other drawers, Update calls lineDrawer.Update even when no segment is set,
		/// since only LineUpdate checks for null.
		/// </summary>
		void Update() {
			this.LineUpdate();
			
			lineDrawer.Update();
		}
	}
	
	public class SplineSegment : ISegment {
		private CalcSpline splineX;
		private CalcSpline splineY;
		private CalcSpline splineZ;
		
		public SplineSegment() {
			splineX = new CalcSpline();
			splineY = new CalcSpline();
			splineZ = new CalcSpline();
		}
		
		public void SetPoints(List<Vector3> points) {
			// One buffer is refilled for x, then y, then z, and each spline is cleared before it
			// receives its values.
			float[] dataArray = new float[points.Count];
			
			splineX.Clear();
			for(int i=0; i<points.Count; ++i) { dataArray[i] = points[i].x; }
			splineX.SetPoints(dataArray);
			
			splineY.Clear();
			for(int i=0; i<points.Count; ++i) { dataArray[i] = points[i].y; }
			splineY.SetPoints(dataArray);
			
			splineZ.Clear();
			for(int i=0; i<points.Count; ++i) { dataArray[i] = points[i].z; }
			splineZ.SetPoints(dataArray);
		}

		public Vector3 Calc(float t) {
			return new Vector3(
				splineX.Calc(t),
				splineY.Calc(t),
				splineZ.Calc(t)
			);
		}
	}
}
