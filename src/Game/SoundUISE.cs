using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// The sound effects of the UI (buttons, selections), loaded once through a SoundMaker and kept
	/// for the whole run. Get makes and loads it on first use.
	/// </summary>
	public class SoundUISE : MonoBehaviour
	{
		public enum SE
		{
			OK,
			CLICK,
			CANCEL,
			UP,
			DOWN,
			SELECT,
		}

		static SoundUISE instance;

		SoundMaker soundMaker;
		bool loaded;
		List<Action> loadedActions = new List<Action>();

		/// <summary>
		/// Returns the shared instance; loaded runs once the effects are loaded (at once when they
		/// are).
		/// </summary>
		public static SoundUISE Get(Action loaded = null)
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(SoundUISE).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SoundUISE>();
				instance.Load();
			}
			if (loaded != null)
			{
				if (instance.loaded)
				{
					loaded();
				}
				else
				{
					instance.loadedActions.Add(loaded);
				}
			}
			return instance;
		}

		void Load()
		{
			this.soundMaker = new SoundMaker();
			// The SE table names the files, so the sound tables are loaded first (the title asks before ActionTableUtil does).
			DefSoundTableUtil.Initialize(() => {
				foreach (SE se in Enum.GetValues(typeof(SE)))
				{
					this.soundMaker.ReserveSE(se.ToString());
				}
				this.soundMaker.StartLoad(() => {
					this.loaded = true;
					List<Action> actions = this.loadedActions;
					this.loadedActions = new List<Action>();
					foreach (Action action in actions)
					{
						action();
					}
				});
			});
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
			if (this.soundMaker != null)
			{
				this.soundMaker.Clear();
			}
		}

		/// <summary>
		/// The clip of the effect; null until loading has ended.
		/// </summary>
		public AudioClip GetSE(SE se)
		{
			if (!this.loaded)
			{
				return null;
			}
			return this.soundMaker.GetSE(se.ToString());
		}

		public AudioClip seSelect
		{
			get { return this.GetSE(SE.SELECT); }
		}
	}
}
