/*
 * Shows an HP damage number at a given 2D point: PlayMain writes hitHP into the label, places the
 * object on the effect Z layer and runs the Widget child's tweeners from the start, and their
 * finish runs the stored callback once and can destroy the object.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ダメージを表示するエフェクト
	/// </summary>
	public class DamagePointEffect : FieldEffect
	{
		public int				hitHP			{ get; set; }	//	HPのダメージ量
		public Vector2			playPosition	{ get; set; }	//	再生位置

		private InvokeTweeners	tweeners;
		private UILabel			uiLabel;
		private System.Action	endAction;
		private	bool			autoDestroy;



		protected override void Awake()
		{
			base.Awake();

			tweeners	= Util.Find( gameObject, "Widget", true ).AddComponent<InvokeTweeners>();
			uiLabel		= Util.FindAndGetComponent<UILabel>( gameObject, "Label", true );
		}

		protected override void PlayMain( System.Action end, bool autodestroy )
		{
			gameObject.SetActive( true );
			endAction		= end;
			autoDestroy		= autodestroy;
	
			uiLabel.text		= string.Format( "{0}", hitHP );
			transform.position	= new Vector3( playPosition.x, playPosition.y, ItemZPosition.CalcZ( ItemZType.Effect ) );

			tweeners.ResetToBeginning();
			tweeners.PlayFoward( OnFinished );
		}

		protected override void StopMain()
		{
			gameObject.SetActive( false );
			// Cleared so that a finish arriving after Stop does not run the callback.
			endAction = null;
		}


		void OnFinished()
		{
			if ( endAction != null )
			{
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
