/*
 * Drives the Animator integer "anum" so the eye changes expression at random intervals while
 * restlessEye is set. Every updateTimeMin to updateTimeMax seconds, Update picks a number, either
 * uniformly in numRangeMin..numRangeMax or by the weights in animTransRate. After returnTimeMin to
 * returnTimeMax seconds it puts numDefault back. StartRestlessEye adds startDelay before the first
 * change, and StopRestlessEye, ShowEye and HideEye end the cycle.
 */
using UnityEngine;
using Prirerex;

using System;

namespace Game
{
	public class PyramidEyeAnimController : MonoBehaviour
	{
		public Animator	AnimEye;

		public float	startDelay = 10f;	// アニメーションの開始の遅延FIXED

		public float	updateTimeMin = 10f;	// 次に表情を変えるまでの時間の設定、最低値FIXED
		public float	updateTimeMax = 20f;	// 最高値FIXED
		public float	returnTimeMin = 1f;		// アニメーションの長さの設定、最低値FIXED
		public float	returnTimeMax = 2f;		// 最高値FIXED

		public int numDefault;		// アニメーションしていない状態の数、一枚絵の場合は 0FIXED
		public int numRangeMin = 1;	// var numが取りうる値の最初FIXED
		public int numRangeMax = 2;	// var numが取りうる値の最後、uint.MaxValueはAnimatorで指定のないことを示すFIXED

		public bool variableRate;		// アニメーションの登場頻度を％で操作する
		public float[]	animTransRate;	// アニメ登場頻度％指定

		private int	animLength;		// アニメアラー数
		private float	rRange;			// 登場頻度指定％の合計

		private float	nowRate;		// 計算に使う乱数

		public bool restlessEye;

		private float	_nextUpdateTime;
		private float	_nextReturnTime;
		public int	_nowAnimNum;

		// Use this for initialization
		void Start () {

			if( variableRate )
			{
				animLength = numRangeMax - numRangeMin;
				for(int i=0; i<animTransRate.Length; i++)	// 設定した指定２で手落ちが無いように
				{
					// rRange is summed only here, so weights or variableRate changed after Start
					// are not picked up.
					rRange += animTransRate[i];				// 最大値を計算
				}
			}

		}
	
		// Update is called once per frame
		void Update () {

			if( restlessEye )
			{

				if( _nextUpdateTime < Time.time)
				{
					if( variableRate )
					{
						// Weighted pick, e.g. weights {30, 50, 20}: rRange is 100, and a roll of
						// 65 minus 30 leaves 35, minus 50 gives -15, so index 1 wins and anum
						// becomes numRangeMin + 1.
						nowRate = UnityEngine.Random.Range(0, rRange);
						for(int i=0; i<animTransRate.Length; i++)	// 設定した指定２で手落ちが無いように
						{
							nowRate -= animTransRate[i];			// ランダムな値を登場頻度％で引いて
							if( nowRate <= 0 )
							{
								_nowAnimNum = i + numRangeMin;		// 〇番目の値３を正とする
								break;								// ループを抜ける
							}
						}
					}
					else
					{
						if( numRangeMin >= numRangeMax ){
							_nowAnimNum = numRangeMin;
						}
						else
						{
							// The int overload excludes its maximum, hence the +1: with 1 and 2
							// the result is 1 or 2.
							_nowAnimNum = UnityEngine.Random.Range(numRangeMin, numRangeMax +1);
						}
					}

					AnimEye.SetInteger( "anum", _nowAnimNum );

					_nextReturnTime = Time.time + UnityEngine.Random.Range(returnTimeMin,returnTimeMax);
					_nextUpdateTime = Time.time + UnityEngine.Random.Range(updateTimeMin,updateTimeMax);
				}

				// This stays true until the next change, so numDefault is sent again every frame
				// in between.
				if( _nextReturnTime < Time.time)
				{
					_nowAnimNum = numDefault;
					AnimEye.SetInteger( "anum", _nowAnimNum );
				}

			}

		}

		public void StartRestlessEye()
		{
			if( !restlessEye )
			{
				_nextUpdateTime = Time.time + UnityEngine.Random.Range(updateTimeMin,updateTimeMax) + startDelay;
				restlessEye = true;
			}
		}

		public void StopRestlessEye()
		{
			AnimEye.SetInteger( "anum", numDefault );
			restlessEye = false;
		}

		public void ShowEye()
		{
			// Stops the random cycle but leaves anum as it is; only the "view" flag changes.
			restlessEye = false;
			AnimEye.SetBool( "view", true );
		}

		public void HideEye()
		{
			restlessEye = false;
			AnimEye.SetBool( "view", false );
		}
	}
}
