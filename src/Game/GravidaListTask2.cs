/*
 * Loads the gravida list scene additively, then starts a looping water ambience once its audio
 * loads. It hooks the stage's home, return and water callbacks, and calls ReadyEnd only after the
 * stage's web load has built the list. OnExit cancels any pending load, stops the loop and
 * destroys the stage object.
 */
using UnityEngine;
using _Debug;
using Prirerex;

namespace Game
{
	public class GravidaListTask2 : TaskNode
	{
		GravidaListStage2 gravidaStage;
		private int ambSerial;
		private AssetHolder asset;

		public override void OnReady(TaskTransitionInfo info)
		{
			Log.Info("GravidaListTask OnReady");

			Root.Get().SceneLoad<GravidaListStage2>(Root.SceneType.gravidalist2, OnSceneLoadEnd, SceneLoader.LoadType.Additive);
		}

		void OnSceneLoadEnd(GravidaListStage2 homestage)
		{
			string path = "/Archive/Sound/SE2/";
			string file = "amb_water_loop";

			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			asset.StartLoadAsset(() =>
				{
					AudioClip clip = asset.GetAudioClip(path + file);
					ambSerial = SoundUtil.PlayLoopSE(clip);
				});
			// Callbacks are attached before WebLoad, so they are in place before the list exists.
			gravidaStage = homestage;
			gravidaStage.onPlayWater += OnPlayWater;
			gravidaStage.onHome += OnHome;
			gravidaStage.onReturn += OnReturn;

			gravidaStage.WebLoad(() =>
				{
					ReadyEnd();
				});
		}

		public override void OnExit(TaskTransitionInfo info)
		{
			if (asset != null && asset.nowLoading)
			{
				asset.LoadCancel();
			}
			// The serial is reset so the exit leaves no stale loop id behind.
			SoundUtil.Stop(ambSerial);
			ambSerial = 0;
			Object.Destroy(gravidaStage.gameObject);
		}

		void OnHome()
		{
			//戻り処理を初期化
			GameData.ResetReturnTask();
			//画面遷移
			GetSibling<FadeTask>(true).SetCurrentTo(GetSibling<HomeTask>(true));
		}

		/// <summary>
		/// Prefers a stored return task. Otherwise it prefixes "@" to the worldmap_return value and
		/// goes to the world map, or, without that key, prefixes return_menu if present and goes
		/// home.
		/// </summary>
		void OnReturn()
		{
			//戻り処理を初期化
			TaskNode rt = GameData.GetReturnTask(this);
			if (rt != null)
			{
				GameData.ResetReturnTask(this);
				//画面遷移
				GetSibling<FadeTask>(true).SetCurrentTo(rt);
			}
			else
			{
				if (GameData.param.ContainsKey("worldmap_return"))
				{
					GameData.param["worldmap_return"] = "@" + GameData.param["worldmap_return"];
					GetSibling<FadeTask>(true).SetCurrentTo(GetSibling<WorldMapTask2>(true));
				}
				else
				{
					if (GameData.param.ContainsKey("return_menu"))
					{
						GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
					}
					GetSibling<FadeTask>(true).SetCurrentTo(GetSibling<HomeTask>(true));
				}
			}
		}
		/// <summary>
		/// Restarts the loop after the stage stopped all SE. If the clip is still loading, the load
		/// callback starts it instead.
		/// </summary>
		void OnPlayWater()
		{
			SoundUtil.Stop(ambSerial);
			if (!asset.nowLoading)
			{
				string path = "/Archive/Sound/SE2/";
				string file = "amb_water_loop";
				AudioClip clip = asset.GetAudioClip(path + file);
				ambSerial = SoundUtil.PlayLoopSE(clip);
			}
		}

	}
}
