/*
 * Shows one fighter figure under the "Fighter" child next to a condor, swapping the shown fighter
 * in and out. SetFighter always clears the previous figure first, starts the new one, makes its
 * rigidbody kinematic and parents it, then resets the shared alpha fader and re-collects sprite
 * renderers. ClearFighter ends the figure's movement only if it was started, and destroys every
 * child of the fighter parent.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	/// <summary>
	/// コンドルと表示ファイターを切り替えるクラス
	/// </summary>
	public class CondorParent : MonoBehaviour 
	{
		private GameObject				goFighterParent;			//表示ファイターの親.
		private FighterFigure			fighterFigure;				//表示ファイター
		private SpriteRendererAlpha		spriteRendererAlpha;
		
		void Awake()
		{
			goFighterParent				= Util.Find(gameObject, "Fighter");
			condor						= Util.FindAndGetComponent<Condor>(gameObject, "Condor");
			spriteRendererAlpha			= Util.AddComponentIfNotExist<SpriteRendererAlpha>(gameObject);
		}

		/// <summary>
		/// Does nothing until SetFighter has stored a figure.
		/// </summary>
		void OnEnable()
		{
			//戻って来た時に状態をガチャに戻す.
			if(fighterFigure != null) {
				fighterFigure.FighterGacha();
			}
		}

		public void Clear()
		{
			ClearFighter();
		}

		//==================================================
		//public
		//==================================================

		public Condor condor			{ get; private set; }


		//==================================================
		//private 
		//==================================================

		/// <summary>表示するファイタをセット</summary>
		public void SetFighter(FighterFigure fighter)
		{
			ClearFighter();

			fighterFigure							= fighter;
			
			fighterFigure.MoveStart();
			fighterFigure.figureRigidbody2D.isKinematic		= true;	//ぶつからなくする
			fighterFigure.FighterGacha();
			Util.AddChildIdentity(goFighterParent, fighterFigure.gameObject);

			spriteRendererAlpha.alpha		= 1f;	//ファイター側がフェード管理したからここでなおす.
			spriteRendererAlpha.CollectSpriteRenderer();
		}

		/// <summary>表示するファイター空にする</summary>
		public void ClearFighter()
		{
			if(fighterFigure != null) {
				if(fighterFigure.isMoveStarted) {
					fighterFigure.MoveEnd();

				}
				fighterFigure							= null;
			}

			// Runs even when no figure was stored, so leftover children under "Fighter" are
			// removed as well.
			Util.DestroyAllChildrenAndMoveRoot(goFighterParent);
		}
	}
}
