using System;
using Prirerex;
using Game;

namespace ValriNex
{
	/// <summary>
	/// Parent of the action part's title and setting screens. It holds the data they share: the
	/// action tables and the title sounds, loaded once by LoadInitialData.
	/// </summary>
	public class ActionLobbyTask : TaskNode
	{
		public ActionLobbyTask()
		{
			soundMaker = new SoundMaker();
			isInitialDataLoaded = false;

			AddChildNode(new FadeTask());
			AddChildNode(new ActionTitleTask());
			AddChildNode(new SettingTask());
		}

		/// <summary>
		/// The sounds the title uses
		/// </summary>
		public SoundMaker soundMaker { get; private set; }

		/// <summary>
		/// Loads the action tables and then the title BGM. Once loaded, later calls only call end.
		/// dialogparent is the title screen's dialog layer; loading itself shows no dialog.
		/// </summary>
		public void LoadInitialData(DialogParent dialogparent, Action end)
		{
			if (isInitialDataLoaded) {
				if (end != null) {
					end();
				}
				return;
			}

			// The sound table is read by ActionTableUtil, so the BGM is reserved after it.
			ActionTableUtil.Initialize(() => {
				soundMaker.ReserveBGM(SoundMaker.ActionTitleBGM);
				soundMaker.StartLoad(() => {
					isInitialDataLoaded = true;
					if (end != null) {
						end();
					}
				});
			});
		}

		public override void OnExit(TaskTransitionInfo info)
		{
			soundMaker.Clear();
			isInitialDataLoaded = false;
		}

		private bool isInitialDataLoaded;
	}
}
