/*
 * Interpolates a scalar through (frame, value) keys with a natural cubic spline, whose second
 * derivative is zero at both end keys. Keys live in a SortedList, so they stay ordered by frame
 * and a repeated frame overwrites its value. Every change marks the tables stale, and Calc
 * rebuilds them lazily through MakeTable before evaluating. Outside the key range Calc returns the
 * first or last value.
 */
namespace ValriNex {
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// スプライン補間.

public class SplineInterpolation : ISplineInterpolation
{
	//
	// Variables.
	//

	// 検索用テーブル配列.
	private List<float> m_aValue;
	private List<float> m_aFrame;
	/// <summary>
	/// Holds each key's second derivative divided by six; both ends stay 0.
	/// </summary>
	private List<float> m_aWork;

	// 検索用テーブル変更フラグ.
	private bool m_bNeedMakeTable;

	// キー.
	private SortedList<float, float> m_mapKey;
	

	//
	// Constructor.
	//
	public SplineInterpolation()
	{
		m_aValue = new List<float>();
		m_aFrame = new List<float>();
		m_aWork = new List<float>();
		m_mapKey = new SortedList<float, float>();
			
		m_bNeedMakeTable = true;
	}

	//
	// API.
	//

	public void Clear()
	{
		m_mapKey.Clear();
		m_bNeedMakeTable = true;
	}

	public void AddKey(float frame, float value)
	{
		m_mapKey[frame] = value;
		m_bNeedMakeTable = true;
	}

	public float Calc(float frame)
	{
		if(m_mapKey.Count == 0)
		{
			return 0f;
		}

		MakeTable();
		
		if(m_aFrame[0] >= frame)
		{
			return m_aValue[0];
		}

		if(m_aFrame[m_aFrame.Count-1] <= frame)
		{
			return m_aValue[m_aValue.Count-1];
		}

		switch(m_mapKey.Count)
		{
		case 1:	// 最初のキー.
			return m_aValue[0];

		case 2: // 最初と最後.
			// Two keys interpolate linearly: keys (0,10) and (4,30) at frame 1 give 20*1/4+10 =
			// 15.
			return (m_aValue[1] - m_aValue[0])*(frame - m_aFrame[0])/(m_aFrame[1] - m_aFrame[0]) + m_aValue[0];

		default: // 3個以上.
			{
				float t = frame;
				// indexを2分検索.
				int size = m_mapKey.Count;
				int n,l = 0,r = size - 1;
				while(l < r) 
				{
					n = (l + r)/2;
					// Finds the first key whose frame is at or past t; stepping back one then
					// gives the start key of t's segment.
					if(m_aFrame[n] < t)
					{
						l = n + 1;
					}
					else
					{
						r = n;
					}
				}
				
				// 今は次にいるので、ひとつ前に戻ります.
				if(l > 0)
				{
					l--;
				}
				
				var k2 = m_aFrame[1 + l] - m_aFrame[l];
				var t2 = t - m_aFrame[l];
				
				// Cubic in t2 written in Horner form, using the segment's width k2 and the stored
				// second derivatives over six.
				var v = (((m_aWork[1 + l] - m_aWork[l]) * t2/k2 + m_aWork[l]*3) * t2 + ((m_aValue[1 + l] - m_aValue[l])/k2 - (m_aWork[l]*2 + m_aWork[1 + l])*k2)) * t2 + m_aValue[l];
				
				return v;
			}
		}
	}

	//
	// Functions.
	//

	// 検索用テーブル作成.
	private void MakeTable()
	{
		if( !m_bNeedMakeTable )
		{
			return;
		}
		
		m_aValue.Clear();
		m_aFrame.Clear();
		foreach(var pair in m_mapKey)
		{
			m_aValue.Add(pair.Value);
			m_aFrame.Add(pair.Key);
		}
		
		// 値0でクリア.
		m_aWork.Clear();
		// Zero-filled, so with two or fewer keys the work values stay 0 and the cubic is never
		// evaluated.
		m_aWork.AddRange(Enumerable.Repeat(0f, m_aValue.Count));
		
		int n = m_mapKey.Count;
		
		if(n <= 2)	// 最初と最後のみなら計算しない.
		{
			m_bNeedMakeTable = false;
			return;
		}
		
		
		var k = new float[n];
		var v = new float[n];
		
		m_aWork[0] = 0;
		m_aWork[n - 1] = 0;
		
		int i;
		for(i = 0;i < n - 1;i++)
		{
			k[i] = m_aFrame[i + 1] - m_aFrame[i];
			v[i + 1] = (m_aValue[i + 1] - m_aValue[i])/k[i];
		}
		
		// Forward elimination of the tridiagonal system: v first holds the segment slopes, then is
		// reused for the eliminated diagonal.
		m_aWork[1] = v[2] - v[1] - k[0]*m_aWork[0];
		
		v[1] = 2*(m_aFrame[2] - m_aFrame[0]);
		
		for(i = 1;i < n - 2;i++)
		{
			var w = k[i]/v[i];
			m_aWork[i + 1] = v[i + 2] - v[i + 1] - m_aWork[i]*w;
			v[i + 1] = 2*(m_aFrame[i + 2] - m_aFrame[i]) - k[i]*w;
		}
		
		
		m_aWork[n-2] -= k[n-2]*m_aWork[n-1];
		
		// Back substitution from the second-to-last key down to index 1 completes the interior
		// values.
		for(i = n-2;i > 0;i--)
		{
			m_aWork[i] = (m_aWork[i] - k[i]*m_aWork[i+1])/v[i];
		}
		
		m_bNeedMakeTable = false;
	}
}
}
