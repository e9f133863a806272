/*
 * Plays the prologue cutscene. Awake starts loading the prologue music, wires the tween-finished
 * callbacks and sets which objects start visible, and OnStart then starts the chain. When the eye
 * colour tween ends, Anim2 swaps the eye objects, fades in the black overlay and reveals the story
 * area. When the story position tween ends, Anim3 raises onTown. Holding a press on the main UI
 * sets Time.timeScale to 20, so every scaled-time tween runs faster, and Anim3 and OnDestroy put
 * it back to 1.
 */
using _Debug;
using Prirerex;
using System;
using UnityEngine;

namespace Game
{
	using ValriNex;

	public class PrologueStage : MonoBehaviour
	{
		#region Constants&Fields

		/// <summary>
		/// Raised when the story scroll ends; PrologueTask subscribes to it in order to leave for
		/// town.
		/// </summary>
		public	Action	onTown = null;

		AssetHolder	asset;
		GameObject	UI_Main;
		GameObject	UI_Effect;


		GameObject	story_area;
		GameObject	story;
		GameObject	anim1_eye;
		GameObject	anim2_eye;
		GameObject	anim2_black;

		#endregion

		#region UnityMethods

		void Awake()
		{
			Log.Info("PrologueStage Awake");

			//	ゲーム開始時に初期化されてなければ初期化し遷移を指定
			if (!Root.isInitialized)
			{
				// When Root has not been set up yet, for example when this scene is opened on its
				// own, it is initialized here with TitleTask as its starting task.
				Root.Initialize(typeof(TitleTask));
			}

			//	画面タッチ時に早送りにする
			UIEventListener	uiel = Prirerex.Util.FindAndGetComponent<UIEventListener>(this.gameObject,"UIMainObject",true);
			// Both press and release arrive at this handler, with state telling them apart; see
			// OnMousePress.
			uiel.onPress += OnMousePress;

			//	事前準備したBGMを流し始める
			LoadBGM();

			//	必要なオブジェクトを探して格納
			Initialize();
		}

		//	オープニング再生前からBGM流したいのでawakeでロード開始
		void LoadBGM()
		{
			string	path	= "/Archive/Sound/BGM/BGM_13/";
			string	file1	= "BGM_13_intro";
			string	file2	= "BGM_13";

			// The holder keeps the loaded clips alive until OnDestroy clears it.
			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			
			asset.StartLoadAsset(()=>{
				AudioClip clip_intro	= asset.GetAudioClip(path + file1);
				AudioClip clip_loop		= asset.GetAudioClip(path + file2);

				// Music starts only if both the intro clip and the loop clip were found; otherwise
				// the prologue plays without BGM.
				if(clip_intro && clip_loop)
				{
					//	ローディング終了してからBGM流すと遅れるので、先行して
					SoundUtil.NextSeparatedBGM(clip_intro, clip_loop, -1);
				}
			});
		}

		void Initialize()
		{
			UI_Main = Prirerex.Util.Find(this.gameObject , "UI Main" , true);
			GameObject	bg	= Prirerex.Util.Find(UI_Main, "bg" , true);
			GameObject	eye	= Prirerex.Util.Find(UI_Main, "eye" , true);

			story_area	= Prirerex.Util.Find(UI_Main, "story_area" , true);
			GameObject	story	= Prirerex.Util.Find(story_area, "story" , true);

			anim1_eye	= Prirerex.Util.Find(UI_Main, "anim1_eye" , true);
			anim2_eye	= Prirerex.Util.Find(UI_Main, "anim2_eye" , true);
			anim2_black	= Prirerex.Util.Find(UI_Main, "anim2_black" , true);


			// Chain step from 1 to 2: when the eye colour tween finishes, Anim2 runs.
			TweenColor	anim1Tween = Prirerex.Util.GetComponent<TweenColor>( anim1_eye, true );
			EventDelegate.Set( anim1Tween.onFinished , delegate() {
				Anim2(); //画面フェードに
			});


			TweenAlpha	anim2bTween = Prirerex.Util.GetComponent<TweenAlpha>( anim2_black, true );
			EventDelegate.Set( anim2bTween.onFinished , delegate() {
			});

			TweenPosition	anim2cTween = Prirerex.Util.GetComponent<TweenPosition>( anim2_eye, true );
			TweenScale		anim2cTween2 = Prirerex.Util.GetComponent<TweenScale>( anim2_eye, true );
			EventDelegate.Set( anim2cTween.onFinished , delegate() {
			});

			// The story scroll finishing is the last step of the chain and leads to Anim3.
			TweenPosition	storyTween = Prirerex.Util.GetComponent<TweenPosition>( story, true );
			EventDelegate.Set( storyTween.onFinished , delegate() {
				Anim3(); //シーン遷移
			});

			//	【進行方向】
			//	アニメ1ストーリーオフ

			anim1_eye.SetActive(true);
			// Starting state: only the first eye and the black overlay are active, and the story
			// area stays hidden until Anim2.
			anim2_eye.SetActive(false);
			anim2_black.SetActive(true);
			story_area.SetActive(false);
		}


		void OnDestroy()
		{
			//	サウンド後始末、
			if (asset != null)
			{
				asset.Clear();
			}

			// Also reset here, so a press still held while the scene is torn down does not leave
			// the game running at 20x.
			Time.timeScale = 1f;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
		}

		#endregion

		#region private methode

		private void Anim1()
		{
			anim1_eye.SetActive(true);
			TweenColor	anim1Tween = Prirerex.Util.GetComponent<TweenColor>( anim1_eye, true );
			// Enabling the tween starts it; its onFinished callback was wired in Initialize.
			anim1Tween.enabled = true;
		}

		private void Anim2()
		{
			//	【進行方向】
			//	アニメ1オフアニメ2オン
			anim1_eye.SetActive(false);
			anim2_eye.SetActive(true);

			//	黒フェードオン
			TweenAlpha	anim2bTween = Prirerex.Util.GetComponent<TweenAlpha>( anim2_black, true );
			anim2bTween.enabled = true;

			// Activating the story area lets its TweenPosition play, and that tween's end calls
			// Anim3.
			story_area.SetActive(true);
		}

		private void Anim3()
		{
			//	【進行方向】
			//	まちにい移動

			Time.timeScale = 1f;

			// 町に向かう
			if(onTown != null)
			{
				onTown();
			}
		}

		#endregion

		#region public methode

		public void OnStart()
		{
			//	演出開始
			Anim1();
		}

		#endregion

		#region UnityCallbacks

		void Start()
		{
			// Hands this stage to Root once the scene is up, after Awake has already wired
			// everything.
			Root.Get().InvokeSceneLoadEnd(this);
		}

		#endregion

		void OnMousePress(GameObject go, bool state)
		{
			// Example: a finger down gives 20, so a 2-second tween finishes in 0.1 s of real time;
			// a finger up gives 1.
			Time.timeScale = state ? (float)20 : (float)1;
		}

	}
}
