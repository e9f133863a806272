/*
 * Gathers the assets a stage session needs and reports when all of them are loaded. Load reserves
 * party characters, sounds, clear voices, character data and default effects. It then starts the
 * stage item and action tool loads, records the size they added to the global queue, and calls
 * endaction once both loaders report done. Clear releases both loaders and resets the load state.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
	/// <summary>
	/// ゲーム演技で使用するアセットデータたち
	/// インスタンス動的含む
	/// </summary>
	public class ServiceAsset
	{
		// 外部から取得
		public ActionTool			actionTool			{ get; private set; }	//	アクションツールデータ
		public StageItemMaker		stageItemMaker		{ get; private set; }	//	ステージアイテム生成に使用するアセットホルダ


		// 内部から取得
		public CharacterDataMaker	characterDataMaker	{ get { return actionTool.characterDataMaker; } }	//	キャラデータを作る
		public SoundMaker			soundMaker			{ get { return actionTool.soundMaker; } }			//	サウンドで使う素材を保持する
		public EffectMaker			effectMaker			{ get { return actionTool.effectMaker; } }			//	エフェクトを作る



		private System.Action	onEndAction;
		private bool			loadStarting;




		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ServiceAsset()
		{
			actionTool		= new ActionTool();
			stageItemMaker	= new StageItemMaker( actionTool );
		}




		/// <summary>
		/// データを破棄する
		/// </summary>
		public void Clear()
		{
			stageItemMaker.Clear();
			actionTool.Clear();

			nowLoading	= false;
			loadSize	= 0;
		}


		/// <summary>
		/// ゲーム演出で必要なアセットデータをロードする
		/// </summary>
		public void Load( StageInfo stage, PartyInfo party, System.Action endaction )
		{
			nowLoading	= true;

			onEndAction	= endaction;


			//---
			actionTool.SetActionToolCamera( Context.segment.mainCamera );
			actionTool.SetEffectParent( Context.segment.effectParent3D, Context.hud.effectParent2D );

			//予約
			stageItemMaker.AddLoadFighterFromParty( party );		//パーティからロードするキャラも予約する


			// サウンド
			actionTool.soundMaker.ReserveAllSE();
			actionTool.soundMaker.ReserveBGM( stage.bgmIDIntro );
			actionTool.soundMaker.ReserveBGM( stage.bgmID );
		

			// クリアボイス
			actionTool.soundMaker.ReserveBGM( "CLEAR_INTRO" );		// クリアボイス特別報酬導入部
			actionTool.soundMaker.ReserveBGM( "CLEAR_LOOP" );		// クリアボイス特別報酬ループ部


			// キャラ
			actionTool.characterDataMaker.ReservePartyData( party );
			actionTool.characterDataMaker.ReserveStageData( stage );


			// エフェクト
			actionTool.effectMaker.ReserveDefaultEffect();


			//---
			int beforeLoadRemainSize = AssetResource.loadRemainSize;
			
			// While loadStarting is set, ends reported by a loader that finishes at once are
			// ignored, so endaction cannot fire before the second loader has started. The
			// OnLoadEnd call below covers the case where both have already finished.
			loadStarting = true;
			stageItemMaker.LoadStart( OnLoadEnd );	// ステージアイテム
			actionTool.StartLoad( OnLoadEnd );		//	モーションほか
			loadStarting = false;

			// loadSize is how much the two StartLoad calls added to the global remaining size;
			// loadProgress divides by it.
			loadSize = AssetResource.loadRemainSize - beforeLoadRemainSize;

			OnLoadEnd();
		}


		/// <summary>
		/// ロード中かどうかを返す
		/// </summary>
		public bool nowLoading
		{
			get;
			private set;
		}


		/// <summary>
		/// ロードするサイズ
		/// </summary>
		public int loadSize
		{
			get;
			private set;
		}


		/// <summary>
		/// ロードが終わったとき
		/// </summary>
		private void OnLoadEnd()
		{
			if ( loadStarting == true )					return;
			// Each loader calls this when it finishes; only the call that finds both idle goes on.
			if ( stageItemMaker.nowLoading == true )	return;			
			if ( actionTool.nowLoading == true )		return;			
			
		//---
			nowLoading = false;
			
			if ( onEndAction != null )
			{
				onEndAction();
				onEndAction = null;
			}
		}

	} // ServiceAsset
} // ValriNex
