/*
 * Builds a cubic spline through evenly spaced values, with t measured in point indices. SetPoints
 * solves for a slope at every point, with zero slope at both ends. Calc then evaluates the Hermite
 * cubic of the segment that t falls in.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace Test {
	public class CalcSpline
	{
		private List<float> spPoints;
		private List<float> pDash;
		
		public CalcSpline()
		{
			spPoints = new List<float>();
			pDash = new List<float>();
		}
		
		public void Clear()
		{
			spPoints.Clear();
			pDash.Clear();
		}
		
		public void SetPoints( float[] points )
		{
			Log.Assert( points.Length > 1 );

			spPoints.Clear();

			spPoints.AddRange( points );

			Util.ListResize( pDash, spPoints.Count );
			
			float[] h = new float[points.Length-1];
			float[] lambda = new float[points.Length-1];
			
			// calc splinePoints
			h[0] = 0;
			lambda[0] = 0 ;
			for( int i=1; i<points.Length-1; ++i )
			{
				// This is the forward sweep of the tridiagonal system p'[i-1] + 4p'[i] + p'[i+1] =
				// 3(p[i+1] - p[i-1]); the loop below does the back-substitution.
				h[i] = ( 3*(points[i+1] - points[i-1]) - h[i-1] ) / ( 4 - lambda[i-1] );
				lambda[i] = 1 / ( 4 - lambda[i-1] );
			}
			
			// calc c
			pDash[points.Length-1] = 0;
			for( int i=points.Length-2; i>=0; --i )
			{
				pDash[i] = h[i] - lambda[i] * pDash[i+1];
			}
		}
		
		public float Calc( float t )
		{
			int index;
			// 小数の部分をスプライン補間（0～1となる値）
			if(t <= 0)
			{
				index = 0;
				t = 0;
			}
			else if(t >= spPoints.Count - 1)
			{
				index = spPoints.Count - 2;
				t = 1;
			}
			else
			{
				index = (int)t;
				t -= index;
			}
			float a = spPoints[index];
			float b = pDash[index];
			float c = 3.0f * ( spPoints[index+1] - spPoints[index] ) - 2.0f * pDash[index] - pDash[index+1];
			float d = 2.0f * ( spPoints[index] - spPoints[index+1] ) + pDash[index] + pDash[index+1];
			
			// Points {0, 1, 0} give all slopes 0, so Calc(0.5) uses c 3 and d -2 and returns 0.5.
			return d * t * t * t + c * t * t + b * t + a;
		}
	}
} //Test
