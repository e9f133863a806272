/*
 * Task node for the prayer detail dialog. OnReady loads the prayer's skit episodes before
 * signaling ready, and OnSwitched subscribes to the dialog's play and release events. Play passes
 * the episode to the sibling SkitTask and fades to it. Release opens an unlock dialog, and
 * confirming it runs a server release before the skit starts. OnDeactive removes the subscriptions
 * and closes any unlock dialog, so each switch adds handlers only once.
 */
using UnityEngine;
using System;

namespace Game {
	public class PrayerDetailDialogTask : Prirerex.TaskNode {
		private PrayerDetailController controller;
		private PRPrayerEpisodeUnlockDialog unlockDialog;

		public PrayerDetailDialogTask(PrayerDetailController c) {
			controller = c;
		}

		public bool backFromSkitTask {
			get;
			set;
		}

		public override void OnReady(Prirerex.TaskTransitionInfo info) {
			prayerDetailDialog.SetActiveBlockColliderTutorial(TutorialManager.IsTutorial());
			// ReadyEnd waits for the episode list to arrive, so the task is not ready until the
			// dialog shows current skit data.
			UpdateEpisodeSkitInfo(() => {
				ReadyEnd();
			});
		}

		public override void OnSwitched(Prirerex.TaskTransitionInfo info) {
			prayerDetailDialog.onPlay += OnPrayerDetailPlay;
			prayerDetailDialog.onRelease += OnPrayerDetailRelease;
			// The tutorial's "EpisodeEnd" event fires only when returning from a skit during the
			// tutorial. OnExit resets the flag.
			if (backFromSkitTask && TutorialManager.IsTutorial()) {
				TutorialManager.OnEvent("EpisodeEnd");
			}
		}

		public override void OnDeactive(Prirerex.TaskTransitionInfo info) {
			// The null check covers a controller whose dialog is already gone.
			if (prayerDetailDialog != null) {
				prayerDetailDialog.onPlay -= OnPrayerDetailPlay;
				prayerDetailDialog.onRelease -= OnPrayerDetailRelease;
			}
			if (unlockDialog != null) {
				unlockDialog.HideAndDestroy();
				unlockDialog = null;
			}
		}

		public override void OnExit(Prirerex.TaskTransitionInfo info) {
			backFromSkitTask = false;
		}

		private void OnPrayerDetailPlay(SkitEpisodeInfo info) {
			var skitTask = GetSibling<SkitTask>();
			// The SkitTask gets its episode and prayer before the fade switches to it.
			skitTask.SetUseData(info, prayerDetailDialog.currentPrayerInfo);
			GetSibling<FadeTask>().SetCurrentTo(skitTask);
		}

		private void OnPrayerDetailRelease(SkitEpisodeInfo episode) {
			unlockDialog = PRPrayerEpisodeUnlockDialog.MakeDialog();
			unlockDialog.onRelease += OnReleaseUnlockDialog;
			unlockDialog.onCancel += OnCancelUnlockDialog;
			// The unlock dialog shows the current memory piece count from skitData.
			unlockDialog.Show(controller.dialogParent, episode, skitData.GetMemoryPieceNum(), null);
		}

		private void OnReleaseUnlockDialog(SkitEpisodeInfo episode) {
			ReleaseEpisode(episode, () => {
				controller.InvokeReleaseEpisode(episode);
				var skitTask = GetSibling<SkitTask>();
				skitTask.SetUseData(episode, prayerDetailDialog.currentPrayerInfo);
				GetSibling<FadeTask>().SetCurrentTo(skitTask);
			}, false);
		}

		private void OnCancelUnlockDialog(SkitEpisodeInfo episode) {
			// Cancel leads to a release only when the episode has a release_dokuro_gold cost. It
			// then passes force_dg as true; otherwise cancel does nothing.
			if (episode.master.release_dokuro_gold > 0) {
				ReleaseEpisode(episode, () => {
					controller.InvokeReleaseEpisode(episode);
					var skitTask = GetSibling<SkitTask>();
					skitTask.SetUseData(episode, prayerDetailDialog.currentPrayerInfo);
					GetSibling<FadeTask>().SetCurrentTo(skitTask);
				}, true);
			}
		}

		private void ReleaseEpisode(SkitEpisodeInfo episode, Action end, bool force_dg) {
			// Without login data, no server call is made, and the callback runs at once.
			if (WebAPI._LoginData == null) {
				if (end != null) {
					end();
				}
				return;
			}
			// The callback runs only if the player uses an item in this dialog. Closing it any
			// other way leaves the episode locked and runs nothing.
			var dialog = ItemUseDialog.create();
			dialog.SetEpisode(episode.master);
			dialog.SetType(ItemUseDialog.DialogType.PrayerEpisodeRelease, force_dg);
			dialog.onUse = (_item_type) => {
				// The unlock dialog is closed before the requests are sent, so it cannot be
				// confirmed a second time.
				if (unlockDialog != null) {
					unlockDialog.HideAndDestroy();
					unlockDialog = null;
				}
				var webApi = new WebAPI();
				webApi.ExecuteEpisodeRelease(episode.master.master_prayer_episode_id, _item_type);
				webApi.UserInfo();
				// The user data is refreshed only after both the release and the user-info
				// requests finish, and only then does the skit start.
				webApi.RequestAllEnd(() => {
					UserData.userData.SetUserData(WebAPI._UserInfoData);
					if (end != null) {
						end();
					}
				});
			};
			dialog.Show(controller.dialogParent);
		}

		private void UpdateEpisodeSkitInfo(Action end) {
			// currentPrayerInfo must already be set on the dialog before OnReady.
			int prayerid = prayerDetailDialog.currentPrayerInfo.master.master_prayer_id;
			skitData.GetPrayerSkitEpisodes(prayerid, (_episodes) => {
				prayerDetailDialog.UpdateSkitInfo(skitData.GetMemoryPieceNum(), _episodes);
				if (end != null) {
					end();
				}
			});
		}

		private SkitData skitData {
			get {
				return controller.skitData;
			}
		}

		private PRPrayerDetailDialog prayerDetailDialog {
			get {
				return controller.prayerDetailDialog;
			}
		}
	}
}
