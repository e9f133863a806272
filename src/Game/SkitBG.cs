/*
 * Draws skit backgrounds as child objects loaded from the SkitBG asset path. SetBG swaps the
 * background instantly. ChangeBG crossfades to a new one over the duration. ChangeBG2 fades
 * through id1 to id2, using half the duration for each step. SetBGAssetHolder must be called
 * before any of these, because AddBG asserts on the holder. Each change clears the timer first,
 * which cancels a pending ChangeBG2 second step.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//-----------------------------------------
	public class SkitBG : MonoBehaviour
	{
		// アセットパス.
		public const string SkitBGAssetPath = "/Archive/Data/SkitBG/";
		
		AssetHolder bgAssetHolder;  ///< リソースマネージャー.
		Prirerex.WaitTimerSecond waitTimer;
		GameObject currentBG;       ///< 最前面の背景.
		/// <summary>
		/// Increased by each AddBG, so each new background gets widget depths above the previous
		/// one.
		/// </summary>
		int nextDepth;              ///< 次に追加する背景の深度.
		
        //-----------------------------------------
		void Awake()
		{
			currentBG = null;
			waitTimer = new Prirerex.WaitTimerSecond();
			nextDepth = 0;
		}

		//-----------------------------------------
		public void SetBGAssetHolder(AssetHolder holder)
		{
			bgAssetHolder = holder;
		}
		
		//-----------------------------------------
		public void Clear()
		{
			// Guards against Clear being called before Awake created the timer.
			if (waitTimer == null)
			{
				return;
			}
			waitTimer.Clear();
			
			// Clears every background, including ones still fading out.
			Util.DestroyAllChildren(gameObject);
			nextDepth = 0;
			
			bgAssetHolder = null;
		}

		//-----------------------------------------
		public void SetBG( string id )
		{
			// Cancels any pending second step of ChangeBG2.
			waitTimer.Clear();
			
			// すぐ消す.
			if( currentBG != null )
			{
				Destroy(currentBG);
				currentBG = null;
			}
			
			AddBG(id);
		}

		//-----------------------------------------
		public void ChangeBG(string id, float duration )
		{
			waitTimer.Clear();
			
			// カレントを差し替え.
			GameObject preGO = currentBG;
			// This makes the new background current, or null if it failed to load.
			AddBG(id);
			
			// フェードアウト.
			if( preGO != null )
			{
				// The old background lives exactly as long as the fade, then is destroyed.
				Destroy(preGO, duration);
			}
			if( currentBG == null )
			{
				// No new background loaded: the old one fades from full alpha to hidden instead.
				if( preGO != null )
				{
					FadeSetActive fade = FadeSetActive.Get(preGO);
					fade.duration = duration;
					fade.alpha = 1;
					fade.SetActive(false);
				}
			}
			else
			{
				FadeSetActive fade = FadeSetActive.Get(currentBG);
				fade.duration = duration;
				// The new background fades in from transparent over the old one, which sits at a
				// lower depth.
				fade.alpha = 0;
				fade.SetActive(true);
			}
		}
		
		//-----------------------------------------
		public void ChangeBG2( string id1, string id2, float duration )
		{
			waitTimer.Clear();
			
			if (currentBG != null)
			{
				// Example: with duration 2 the old background goes after 1 second, id1 fades in
				// over 1 second, then id2 takes over during the next second.
				Destroy(currentBG, duration * 0.5f);
			}

			AddBG(id1);
			
			FadeSetActive fade;
			if( currentBG != null )
			{
				fade = FadeSetActive.Get(currentBG);
				fade.duration = duration * 0.5f;
				fade.alpha = 0;
				fade.SetActive(true);
			}
			else
			{
				fade = null;
			}
			
			waitTimer.Start(duration * 0.5f,_n=>{

				if( currentBG != null )
				{
					// Fades id1 out while id2 fades in on top, and id1 is destroyed once that half
					// ends.
					FadeSetActive.Get(currentBG).SetActive(false);
				}
				if( currentBG != null )
				{
					Destroy(currentBG, duration * 0.5f);
				}

				AddBG(id2);

				if( currentBG != null )
				{
					fade = FadeSetActive.Get(currentBG);
					fade.duration = duration * 0.5f;
					fade.alpha = 0;
					fade.SetActive(true);
				}
			});
		}
        
        //-----------------------------------------
		GameObject AddBG(string id)
		{
			// Ids are lower-cased, so "B" and "b" both map to "black".
			id = id.ToLower();
			int bgNum = Util.StringToIntDef(id, -99);
			string resName = string.Empty;
			// Example: "3" parses to 3 and loads "bg_nation3"; a non-numeric id such as "forest"
			// is used as the resource name.
			if( bgNum != -99 )
			{
				resName = "bg_nation" + bgNum.ToString();
			}
			else if( id == "b" )
			{
				resName = "black";
			}
			else if( id == "w" )
			{
				resName = "white";
			}
			else
			{
				resName = id;
			}
			
			// 表示する.
			Log.Assert(bgAssetHolder != null);
			// currentBG becomes the result even when loading fails, so callers see null for a
			// missing asset.
			currentBG = bgAssetHolder.Instantiate<GameObject>(SkitBGAssetPath+resName);
			if( currentBG != null )
			{
				Util.AddChildKeepLocalParam(gameObject, currentBG);
				// Returns the depth to use for the next background added.
				nextDepth = PanelUtil.SetStartAtWidgetDepth(currentBG, nextDepth);
			}
			
			return currentBG;
		}
	}
}
