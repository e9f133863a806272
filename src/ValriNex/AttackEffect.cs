/*
 * Plays an EfAnim-driven effect at a pivot of a target Figure, mirrored horizontally when that
 * figure faces left, and can keep following the figure every frame. Awake takes over the
 * animation's own start and destruction, PlayMain positions and starts it, and the animation's end
 * event runs the stored callback once and then destroys the object if asked.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 攻撃などのエフェクト
	/// </summary>
	public class AttackEffect : FieldEffect
	{
		public Figure		targetFigure	{ get; set; }	//	再生時に使用する
		public int			level			{ get; set; }	//	再生時に使用する
		
		[Header( "キャラクタ位置にエフェクトが追従するか" )]
		public bool			stickyFigure;
		[Header( "エフェクトを配置するキャラクタの位置" )]
		public FigurePivot	figurePivot;



		private System.Action	endAction;
		private bool			autoDestroy;
		private float			zPosition;
		private EfAnim			efAnim;


		protected override void Awake()
		{
			base.Awake();

			zPosition			= 0;
			efAnim				= Util.GetComponent<EfAnim>( gameObject, true ); 

			// Turned off so the animation only starts from PlayMain and only OnEnd decides whether
			// the object is destroyed.
			efAnim.playOnAwake	= false;
			efAnim.autoDestroy	= false;

			efAnim.onEnd		+= OnEnd;
		}

	
		protected virtual void Update()
		{
			if ( !stickyFigure ) return;

			UpdatePosition();
		}



		protected override void PlayMain( System.Action end, bool autodestroy )
		{
			gameObject.SetActive( true );

			// Computed once per play and reused by UpdatePosition, so an effect that follows its
			// figure keeps the same depth.
			zPosition			= ItemZPosition.CalcZ( ItemZType.Effect );

			float delay			= -1.0f;
			bool  reverseX		= false;


			//再生位置
			if ( targetFigure != null )
			{
				if ( targetFigure.facing == Facing.L )
					reverseX = true;				
			}

			UpdatePosition();


			endAction			= end;
			autoDestroy			= autodestroy;
			
			efAnim.Play( delay, reverseX );
		}




		protected override void StopMain()
		{
			gameObject.SetActive( false );
		}




		private void UpdatePosition()
		{
			// With no target the effect stays wherever its transform already is.
			if ( targetFigure == null ) return;

			Vector2 targetPos	= targetFigure.GetPivotPosition( figurePivot );
			transform.position 	= new Vector3( targetPos.x, targetPos.y, zPosition );
		}

		/// <summary>
		/// 終わったとき
		/// </summary>
		void OnEnd()
		{
			if ( endAction != null )
			{
				// The callback is cleared before it runs, so it fires at most once even if it
				// leads to another end.
				System.Action endaction = endAction;
				endAction = null;
				endaction();
			}
		
			if ( autoDestroy )
			{
				autoDestroy = false;
				GameObject.Destroy( gameObject );
			}
		}

	}
} // ValriNex
