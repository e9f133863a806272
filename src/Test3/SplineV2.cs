/*
 * Spline fits a cubic through keyed (frame, value) pairs. It solves once for the slope at every
 * key, caches per-segment cubic coefficients, and evaluates segment s at an offset t from that
 * segment's start key. AddKey and Clear mark the table dirty, so the next Calc rebuilds it.
 * SplineV2 pairs two Splines to interpolate 2D points over shared frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace Test3 {
	public class Spline {
		private List<float> spPoints;
		private List<float> spWidth;

		public Spline() {
			spPoints = new List<float>();
			pDash = new List<float>();
			spWidth = new List<float>();
			makeTableFlg = false;
		}
		
		public void Clear() {
			spPoints.Clear();
			spWidth.Clear();
			pDash.Clear();
			
			makeTableFlg = true;
		}
		
		public void AddKey(float frame, float point) {
			spWidth.Add(frame);
			spPoints.Add(point);
			
			makeTableFlg = true;
		}
		
		private bool makeTableFlg;
		
		private List<float> pDash;
		private float[] b1;
		private float[] b2;
		private float[] b3;
		private float[] b4;
		
		/// <summary>
		/// s picks the segment from key s to key s+1, and t is measured from key s in frame units
		/// rather than normalized; with fewer than 2 keys the result is 0.
		/// </summary>
		public float Calc(int s, float t) {
			if(spPoints.Count < 2) {
				return 0.0f;
			}
			if(makeTableFlg) {
				MakeTable();
			}
			
			Log.Assert(0 <= s && s < spPoints.Count);
			return b4[s] * t * t * t + b3[s] * t * t + b2[s] * t + b1[s];
		}
		
		private void MakeTable() {
			makeTableFlg = false;
			
			int arrCount = spPoints.Count - 1;
			
			float[] a = new float[arrCount];
			float[] b = new float[arrCount];
			
			Util.ListResize(pDash, spPoints.Count); //ppdash
			
			int cnt1 = spPoints.Count - 1;
			
			// End slopes are taken from the first and last key differences divided by the width
			// of that segment.
			float startDash = (spPoints[1] - spPoints[0]) / (spWidth[1] - spWidth[0]);
			float endDash = (spPoints[cnt1] - spPoints[cnt1 - 1]) / (spWidth[cnt1] - spWidth[cnt1 - 1]);
			
			a[0] = startDash;
			b[0] = 0.0f;
			
			// Forward sweep of a tridiagonal solve: each interior key's slope equation is reduced
			// so that slope[k] = a[k] - b[k] * slope[k+1], with a[0] fixed to the start slope.
			for(int k = 1; k < spPoints.Count - 1; ++k) {
				// Neighbouring keys with equal frames make a width of zero here, and the float
				// divisions then yield infinity or NaN rather than an exception.
				float t1 = spWidth[k] - spWidth[k - 1];
				float t2 = spWidth[k + 1] - spWidth[k];
				
				float t = 3.0f * (t1 * t1 * (spPoints[k + 1] - spPoints[k]) + t2 * t2 * (spPoints[k] - spPoints[k - 1])) / (t1 * t2);
				a[k] = (t - t2 * a[k - 1]) / (2.0f * (t1 + t2) - t2 * b[k - 1]);
				b[k] = t1 / (2.0f * (t1 + t2) - t2 * b[k - 1]);
			}
			
			pDash[spPoints.Count - 1] = endDash;
			// Back substitution from the fixed end slope; with two keys (0,0) and (1,2), both
			// slopes come out as 2 and the cubic below reduces to 2t.
			for(int k = spPoints.Count - 2; k >= 0; --k)
				pDash[k] = a[k] - b[k] * pDash[k + 1];
			
			b1 = new float[spPoints.Count - 1];
			b2 = new float[spPoints.Count - 1];
			b3 = new float[spPoints.Count - 1];
			b4 = new float[spPoints.Count - 1];
			
			for(int k = 0; k < spPoints.Count - 1; ++k) {
				float t = spWidth[k + 1] - spWidth[k];
				b1[k] = spPoints[k];
				b2[k] = pDash[k];
				b3[k] = 3.0f * (spPoints[k + 1] - spPoints[k]) / (t * t) - (2.0f * pDash[k]) / t - pDash[k + 1] / t;
				b4[k] = 2.0f * (spPoints[k] - spPoints[k + 1]) / (t * t * t) + pDash[k] / (t * t) + pDash[k + 1] / (t * t);
			}
		}
		
		/// <summary>
		/// Slopes exist only after MakeTable has run, which happens inside Calc; before that, pDash
		/// may be empty or stale.
		/// </summary>
		public float Tangent(int k) {
			return pDash[k];
		}
	}

	public class SplineV2 {
		private Spline xInterpolation;
		private Spline yInterpolation;
		
		public SplineV2() {
			xInterpolation = new Spline();
			yInterpolation = new Spline();
		}
		
		public void Clear() {
			xInterpolation.Clear();
			yInterpolation.Clear();
		}
		
		public void AddKey(float t, Vector2 v) {
			xInterpolation.AddKey(t, v.x);
			yInterpolation.AddKey(t, v.y);
		}
		
		public Vector2 Calc(int s, float t) {
			return new Vector2(
				xInterpolation.Calc(s, t),
				yInterpolation.Calc(s, t)
			);
		}
	}
}
