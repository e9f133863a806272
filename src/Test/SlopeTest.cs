/*
 * Plots a chosen slope function as connected line segments between graphLeft and graphRight,
 * sampled every graphPitch. LineReset picks the function from slopeType and the inspector values.
 * The LineReset button redraws once, while redrawUpdate redraws every frame so inspector edits
 * show at once. lineDrawer.Update runs every frame in either case.
 */
using UnityEngine;
using Prirerex;
using ValriNex;
using ValriNex.AI2;

namespace Test
{
	public class SlopeTest : MonoBehaviour
	{
		public float graphLeft=-5;
		public float graphRight=5;
		public float graphPitch=0.1f;
		public bool redrawUpdate;
		public float slopeX1;
		public float slopeX2=1;
		public float slopeX3=2;
		public float slopeX4=3;
		public SlopeType slopeType;
		public float userValue1;
		public float userValue2;
		PeriodicTriangle periodicTriangle;
		DebugGUI debugGUI;
		LineDrawer lineDrawer;
		public enum SlopeType
		{
			Grade,
			ReverseGrade,
			Triangle,
			Trapezoid,
			PeriodicTriangle,
			UserGraph1,
			UserGraph2,
		}

		// 傾斜関数
		void Awake()
		{
			periodicTriangle = new PeriodicTriangle(30,50);
			lineDrawer = new LineDrawer( gameObject );
			debugGUI = gameObject.AddComponent<DebugGUI>();
			debugGUI.AddButton( "LineReset", delegate(){
				LineReset();
			});
		}

		public void DrawSlope( System.Func<float,float> func )
		{
			lineDrawer.Clear ();
			lineDrawer.ClearLine ();
			
			float prevX = graphLeft;
			float prevY = func.Invoke( graphLeft );
			// Sampling starts one pitch in from graphLeft because the first point is already held;
			// a range of -5 to 5 at 0.1 gives about 100 segments.
			float x = graphLeft + graphPitch;
			while( x <= graphRight )
			{
				float y = func.Invoke( x );
				lineDrawer.AddLine( new Vector3(prevX,prevY), new Vector3(x,y) );
				prevX = x;
				prevY = y;
				x += graphPitch;
			}

			lineDrawer.UpdateProperty();
		}

		void Update ()
		{
			if( redrawUpdate )
			{
				LineReset();
			}

			lineDrawer.Update();
		}

		void LineReset()
		{
			switch( slopeType )
			{
			case SlopeType.Grade:
				DrawSlope(delegate(float _x){
					return Slope.Grade( _x, slopeX1, slopeX2 );
				});
				break;
			case SlopeType.ReverseGrade:
				DrawSlope(delegate(float _x){
					return Slope.ReverseGrade( _x, slopeX1, slopeX2 );
				});
				break;
			case SlopeType.Triangle:
				DrawSlope(delegate(float _x){
					return Slope.Triangle( _x, slopeX1, slopeX2, slopeX3 );
				});
				break;
			case SlopeType.Trapezoid:
				DrawSlope(delegate(float _x){
					return Slope.Trapezoid( _x, slopeX1, slopeX2, slopeX3, slopeX4 );
				});
				break;
			case SlopeType.PeriodicTriangle:
				// The period is reset first, and then every sample ignores _x and reads
				// periodicTriangle.value at that moment.
				periodicTriangle.ResetPeriod();
				DrawSlope(delegate(float _x){
					return periodicTriangle.value;
				});
				break;
			case SlopeType.UserGraph1:
				DrawSlope(delegate(float _x){
					return Slope.AroundNegativeSlope(_x,slopeX1);
				});
				break;
			case SlopeType.UserGraph2:
				DrawSlope(delegate(float _x){
					return Slope.AttackDistanceSlope2(_x,slopeX1,slopeX2,0.1f,0.5f);
				});
				break;
			}
		}
	}
}
