/*
 * Draws touch circles where the player presses or drags, at most one every 0.05 seconds of logic
 * time while dragging and at most 20 on screen. When yuba input is on and the cursor flag is off,
 * Ready returns before subscribing, so no circles are drawn and End has nothing to unhook.
 */
using ValriNex;
using Prirerex;
using System.Collections.Generic;
using UnityEngine;

namespace ValriNex
{
	public class UruTouchCtl : Ctl
	{
		private const float			CirclePutInterval = 0.05f;	// この時間ごとに追加する
		private const int			CircleMaxCount = 20;

		private HudTouchCursor		touchCursor;		// カーソル
		private List<TouchCircle>	touchCircleList;	// サークルのリスト
		private float				lastAddTime;		// 最後に追加した時間
		private bool				touchCircleMaxFlg;	// マックス追加フラグ


		/// <summary>
		/// 準備
		/// </summary>
		public override void Ready()
		{
			Context.hud.uruScore.Initialize( Logic.status.stageInfo.isYubaInput );
			if ( Logic.status.stageInfo.isYubaInput && ( !DefActionSetting.yubaInputUruCatchCursorFlg ) )
				return;
	
			touchCircleList = new List<TouchCircle>();
	
			touchCursor = Context.hud.touchCursor;
			touchCursor.onPress	+= OnPress;
			touchCursor.onDrag	+= OnDrag;
		}


		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			if ( touchCursor != null )
			{
				touchCursor.onPress	-= OnPress;
				touchCursor.onDrag	-= OnDrag;
				touchCursor			= null;		
				touchCircleMaxFlg	= false;
			}
		}


		/// <summary>
		/// タッチしたとき
		/// </summary>
		void OnPress( bool flg )
		{
			if ( flg )
			{
				AddTouchCircle( touchCursor.touch3DPosition );
			}
			else
			{
				touchCircleMaxFlg = false;
			}
		}

		/// <summary>
		/// タッチ中にドラッグしているとき
		/// </summary>
		void OnDrag()
		{			
			if ( Logic.logicTime.time - lastAddTime < CirclePutInterval )	return;
			
			AddTouchCircle( touchCursor.touch3DPosition );
		}


		/// <summary>
		/// タッチした場所に丸を追加する
		/// </summary>
		void AddTouchCircle( Vector2 pos )
		{
			if ( !Logic.status.gameStatusIsGame ) return;	// サークルが削除されないので中断

			// Once the cap is hit, the flag stays set until the touch is released, so circles that
			// disappear mid-drag do not let new ones in during the same touch.
			if ( touchCircleMaxFlg || touchCircleList.Count >= CircleMaxCount )
			{
				touchCircleMaxFlg = true;
				return;
			}

			lastAddTime = Logic.logicTime.time;

			TouchCircle circle = TouchCircle.Make();
			circle.transform.localScale = new Vector3( 1.5f, 1.5f, 1.5f );

			Context.segment.itemParent.AddUruBodyTouchCircle( circle, pos );
			touchCircleList.Add( circle );

			// Each circle removes itself from the list when Show calls back, which is what frees
			// room under the cap.
			circle.Show(
				() =>
				{
					touchCircleList.Remove( circle );			
					circle.HideAndDestroy();
				});
		}

	} // UruTouchCtl
}
