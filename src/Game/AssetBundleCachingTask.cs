/*
 * Runs the asset-download step of a task flow and shows a loading screen while it does. When
 * assets are mapped as AssetBundles and the player is not the web player, OnReady first collects
 * the list of bundles to download. SceneLoad then picks a caching UI or a plain loading UI,
 * depending on whether that list is empty. Once switched in, the task either asks the user to
 * confirm and downloads, or hands over straight to nextTask. A download result either moves on to
 * nextTask or opens a Retry/Title error dialog. OnExit destroys the UI and dialog and clears the
 * caching state and timer.
 */
using System;
using System.Diagnostics;
using UnityEngine;
namespace Game {
public class AssetBundleCachingTask : Prirerex.TaskNode {
	LoadingUI loadingUI;
	/// <summary>
	/// Shared by every phase: its downloadListCount picks the UI, decides the OnSwitched branch and
	/// sets whether a progress bar is shown.
	/// </summary>
	Prirerex.AssetBundleCaching assetBundleCaching;
	/// <summary>
	/// Collects the engine error text from each failed download for the debug label, one entry per
	/// line.
	/// </summary>
	string labelErrorMessage;
	MessageDialog errorMessageDialog;
	Prirerex.RepeatTimerFrame repeatTimer;
	public AssetBundleCachingTask() {
		this.labelErrorMessage = string.Empty;
		this.repeatTimer = new Prirerex.RepeatTimerFrame();
		this.assetBundleCaching = Prirerex.AssetResource.MakeAssetBundleCaching();
	}
	/// <summary>
	/// Stores the destination before activating, so OnSwitched or a successful download can hand
	/// control to it.
	/// </summary>
	public void SetCurrentTo(Prirerex.TaskNode node, object param = null) {
		this.nextTask = node;
		SetCurrent(param);
	}
	public Prirerex.TaskNode nextTask {
		get;
		set;
	}
	public override void OnReady(Prirerex.TaskTransitionInfo info) {
		// Only AssetBundle mapping outside the web player collects a download list; otherwise
		// SceneLoad decides from the list count as it already stands.
		if (Prirerex.AssetResource.setting.mappingType != Prirerex.MappingType.AssetBundle || Application.isWebPlayer) {
			SceneLoad();
		} else {
			// Collection finishes in a callback, and SceneLoad must wait for it because the UI
			// choice depends on the resulting count.
			this.assetBundleCaching.CollectDownloadList(() => {
				SceneLoad();
				return;
			});
		}
	}
	void SceneLoad() {
		if (this.assetBundleCaching.downloadListCount > 0) {
			this.loadingUI = LoadingUI.MakeCachingUI();
		} else {
			this.loadingUI = LoadingUI.MakeLoadingUI();
		}
		// loadingUI has to be assigned before this point, because OnOpening, OnClosing and the
		// dialogs all use it without a null check.
		ReadyEnd();
	}
	public override void OnOpening(Prirerex.TaskTransitionInfo info) {
		this.loadingUI.ProgressVisible(this.assetBundleCaching.downloadListCount > 0);
		this.loadingUI.ShowItems();
		this.loadingUI.FadeIn(() => {
			OpeningEnd();
			return;
		});
	}
	/// <summary>
	/// A non-empty list leads to the confirmation dialog; an empty list leads straight to nextTask;
	/// if nextTask is null, nothing happens.
	/// </summary>
	public override void OnSwitched(Prirerex.TaskTransitionInfo info) {
		if (this.assetBundleCaching.downloadListCount > 0) {
			ShowDownloadConfirm(() => {
				StartAssetBundleCaching();
				return;
			});
		} else if (this.nextTask != null) {
			this.nextTask.SetCurrent(null);
		}
	}
	public override void OnClosing(Prirerex.TaskTransitionInfo info) {
		// The nested callbacks keep the order: items hide, then the screen fades, then ClosingEnd
		// is reported.
		this.loadingUI.Hidetems(() => {
			this.loadingUI.FadeOut(() => {
				ClosingEnd();
				return;
			});
			return;
		});
	}
	public override void OnExit(Prirerex.TaskTransitionInfo info) {
		// Unity's == also treats destroyed objects as null.
		if (this.loadingUI != null) {
			UnityEngine.Object.Destroy(this.loadingUI.gameObject);
		}
		this.nextTask = null;
		this.assetBundleCaching.Clear();
		if (this.errorMessageDialog != null) {
			this.errorMessageDialog.HideAndDestroy();
			this.errorMessageDialog = null;
		}
		this.repeatTimer.Clear();
	}
	void ShowDownloadConfirm(Action end) {
		MessageDialog dialog = MessageDialog.MakeDialog();
		dialog.buttonStyle = MessageDialog.Style.OKCancel;
		dialog.text = "ゲームデータの一括ダウンロードを行います。\nこの処理には時間がかかるため、\nWi-Fi環境での実行を推奨します。\n\n端末の空き領域が少ない場合は、\nあらかじめ空き領域を確保してください。";
		// The required-space hint is added only when NeedFreeSpaceString returns text, which
		// happens only while the cache holds 10 MiB or less.
		if (!string.IsNullOrEmpty(NeedFreeSpaceString())) {
			MessageDialog messageDialog = dialog;
			messageDialog.text += string.Format("\n({0}程度の空き領域が必要です)", NeedFreeSpaceString());
		}
		dialog.Show(this.loadingUI.dialogParent, delegate(MessageDialog.Button _button) {
			if (_button == MessageDialog.Button.OK) {
				if (end != null) {
					end();
				}
			} else {
				// Any button other than OK returns to the TitleTask sibling without downloading.
				this.GetSibling<TitleTask>(true).SetCurrent(null);
			}
			return;
		});
	}
	void StartAssetBundleCaching() {
		// Keeps the device awake during the download; OnEndAssetBundleCaching turns this off on
		// every outcome.
		Prirerex.Util.NeverSleep(true);
		this.loadingUI.SetProgressUpdateFunction(() => this.assetBundleCaching.progress);
		// The list is collected again before each download, including every Retry from the error
		// dialog.
		this.assetBundleCaching.CollectDownloadList(() => {
			this.assetBundleCaching.StartDownload(new Action<Prirerex.AssetBundleCaching.DownloadStatus>(this.OnEndAssetBundleCaching));
			return;
		});
	}
	void OnEndAssetBundleCaching(Prirerex.AssetBundleCaching.DownloadStatus status) {
		Prirerex.Util.NeverSleep(false);
		if (status == Prirerex.AssetBundleCaching.DownloadStatus.Success) {
			if (this.nextTask != null) {
				this.nextTask.SetCurrent(null);
			}
		} else if (status == Prirerex.AssetBundleCaching.DownloadStatus.LoadFailure) {
			Prirerex.Log.Warning("status:{0}", new object[]{
				status
			});
			ShowDownloadErrorMessage("通信エラーによりデータダウンロードができません。");
		} else if (status == Prirerex.AssetBundleCaching.DownloadStatus.CachingFailure) {
			Prirerex.Log.Warning("status:{0}", new object[]{
				status
			});
			ShowDownloadErrorMessage("データを保存できませんでした。\n空領域が不足している可能性があります。");
		} else {
			Prirerex.Log.Warning("status:{0}", new object[]{
				status
			});
			ShowDownloadErrorMessage("データダウンロードができませんでした。");
		}
	}
	void ShowDownloadErrorMessage(string text) {
		// The engine error text goes only into the debug label buffer; the dialog shows just the
		// fixed text passed in.
		if (!string.IsNullOrEmpty(this.assetBundleCaching.errorMessage)) {
			this.labelErrorMessage += this.assetBundleCaching.errorMessage;
			this.labelErrorMessage += "\n";
		}
		// Only one error dialog exists at a time, so a repeated failure replaces the previous one.
		if (this.errorMessageDialog != null) {
			this.errorMessageDialog.HideAndDestroy();
			this.errorMessageDialog = null;
		}
		this.errorMessageDialog = MessageDialog.MakeDialog();
		this.errorMessageDialog.buttonStyle = MessageDialog.Style.TitleRetry;
		this.errorMessageDialog.text = text;
		this.errorMessageDialog.Show(this.loadingUI.dialogParent, delegate(MessageDialog.Button _button) {
			if (_button == MessageDialog.Button.Retry) {
				StartAssetBundleCaching();
			} else {
				// Title goes through the FadeTask sibling, which stores TitleTask as its nextTask
				// before activating.
				this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<TitleTask>(true), null);
			}
			return;
		});
	}
	string NeedFreeSpaceString() {
		string text = string.Empty;
		// 10485760 bytes is 10 MiB. The result is whole MiB from integer division. For example,
		// 2147483648 bytes gives 2048, which is above 1024, so the text is "2.0GB"; 524288000
		// bytes gives 500, so the text is "500MB".
		if (Caching.spaceOccupied <= 10485760L) {
			long num = Caching.maximumAvailableDiskSpace / 1048576L;
			if (num > 1024L) {
				text = string.Format("{0:0.0}GB", (float)num / 1024f);
			} else {
				text = string.Format("{0}MB", num);
			}
		}
		return text;
	}
	/// <summary>
	/// Calls to this method are compiled in only when UNITY_EDITOR or PF_DEBUG is defined.
	/// </summary>
	[Conditional("UNITY_EDITOR"), Conditional("PF_DEBUG")]
	void StartLabelUpdate() {
		Prirerex.LabelGUI label = this.loadingUI.gameObject.AddComponent<Prirerex.LabelGUI>();
		label.drawRect = new Rect(0f, 0f, 230f, 85f);
		// The label text is rebuilt on each tick from the current caching and disk figures.
		this.repeatTimer.Start(1, delegate(int _n) {
			string text = string.Empty;
			text += string.Format("downloadListTotalSize:{0}MB\n", this.assetBundleCaching.downloadListTotalSize / 1048576L);
			text += string.Format("progress:{0:0.00}%\n", this.assetBundleCaching.progress * 100f);
			text += string.Format("maximumAvailableDiskSpace:{0}MB\n", Caching.maximumAvailableDiskSpace / 1048576L);
			text += string.Format("spaceFree:{0}MB\n", Caching.spaceFree / 1048576L);
			text += string.Format("spaceOccupied:{0}MB\n", Caching.spaceOccupied / 1048576L);
			if (!string.IsNullOrEmpty(this.labelErrorMessage)) {
				text = text + this.labelErrorMessage + "\n";
			}
			label.text = text;
			return;
		});
	}
}
}
