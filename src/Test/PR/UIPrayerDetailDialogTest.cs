/*
 * Debug GUI tests for prayer dialogs, run on a PRPrayerRelationUITest host reached through m.
 * UIPrayerDetailDialogTest opens the detail dialog with three prayers and fills in skit episodes
 * once they arrive. UIPrayerEpisodeUnlockDialogTest opens the episode unlock dialog for episode
 * IDs 1000 to 1007; when termTestFlg is set, it instead keeps one dialog open and pushes episode
 * data into its child views. Both set SkitData.isLocalDebug, which is static and so affects every
 * SkitData.
 */
using UnityEngine;
using Prirerex;
using Game;


namespace Test.PR
{
public class UIPrayerDetailDialogTest : TestCmp<PRPrayerRelationUITest>
{

	private SkitData	skitData;

	public UIPrayerDetailDialogTest()
	{
	}

	public override void MainStart()
	{
		m.debugGUI.AddLabel("PrayerDetailDialogTest");

		SkitData.isLocalDebug = true;

		skitData = new SkitData();

		// Built once in MainStart, so every button press shows the same three prayers, at indices
		// 0 to 2.
		var list = new System.Collections.Generic.List<Game.PRPrayerInfo>();
		list.Add(m.HasPrayerInfoAt(0));
		list.Add(m.HasPrayerInfoAt(1));
		list.Add(m.HasPrayerInfoAt(2));

		m.debugGUI.AddButton("PrayerDetailDialogTest", () => {
			var	dlg = PRPrayerDetailDialog.MakeDialog();
			dlg.Show(m.prayerRelationUI.dialogParent, list.ToArray(), 0, () => {});
			// Asynchronous: the dialog first opens without skit data and is updated when the
			// episode list for 1001 arrives.
			skitData.GetPrayerSkitEpisodes(1001, (_list) =>
			{
				// 現在のスキットの進捗と記憶のカケラを設定
				dlg.UpdateSkitInfo(skitData.GetMemoryPieceNum(), _list);
			});
		});
	}
}

public class UIPrayerEpisodeUnlockDialogTest : TestCmp<PRPrayerRelationUITest>
{
	private SkitData						skitData = null;
	private PRPrayerEpisodeUnlockDialog		unlockDialog = null;
	private bool							dialogTestFlg = true;
	private bool							termTestFlg = false;

	public UIPrayerEpisodeUnlockDialogTest()
	{
	}

	public override void MainStart()
	{
		m.debugGUI.AddLabel("PrayerDetailDialogTest");

		SkitData.isLocalDebug = true;

		skitData = new SkitData();

		// The flags pick which buttons get registered; with the defaults only the episode buttons
		// appear.
		if(dialogTestFlg){ DialogTest(); }
		if(termTestFlg){ TermTest(); }
	}

	void DialogTest()
	{
		m.debugGUI.AddButton("Episode 1000", () =>{
			ShowUnlockDialog(1000);
		});
		m.debugGUI.AddButton("Episode 1001", () =>{
			ShowUnlockDialog(1001);
		});
		m.debugGUI.AddButton("Episode 1002", () =>{
			ShowUnlockDialog(1002);
		});
		m.debugGUI.AddButton("Episode 1003", () =>{
			ShowUnlockDialog(1003);
		});
		m.debugGUI.AddButton("Episode 1004", () =>{
			ShowUnlockDialog(1004);
		});
		m.debugGUI.AddButton("Episode 1005", () =>{
			ShowUnlockDialog(1005);
		});
		m.debugGUI.AddButton("Episode 1006", () =>{
			ShowUnlockDialog(1006);
		});
		m.debugGUI.AddButton("Episode 1007", () =>{
			ShowUnlockDialog(1007);
		});
	}

	void ShowUnlockDialog(int episode_id)
	{
		// Only one unlock dialog exists at a time; the previous one is destroyed first.
		if(unlockDialog != null)
		{
			unlockDialog.HideAndDestroy();
			unlockDialog = null;
		}

		unlockDialog = PRPrayerEpisodeUnlockDialog.MakeDialog();
		unlockDialog.Show(m.prayerRelationUI.dialogParent, m.MakeEpisodeInfo(episode_id), m.MakeMemoryPiece(), ()=>
		{

		});
		unlockDialog.onRelease += (SkitEpisodeInfo _info) =>
		{
		};
	}

	void TermTest()
	{
		PREpisodeUnlockTerm		unlockTerm = null;
		EpisodeUnlockTopItem	topItem = null;
		EpisodeUnlockEpisode	unlockEpisode = null;

		if(unlockDialog != null)
		{
			unlockDialog.HideAndDestroy();
			unlockDialog = null;
		}
		unlockDialog = PRPrayerEpisodeUnlockDialog.MakeDialog();
		// Opened at once with a null end callback, so TermTest can look up the child components
		// below.
		unlockDialog.Show(m.prayerRelationUI.dialogParent, m.MakeEpisodeInfo(1000), m.MakeMemoryPiece(), null);

		unlockTerm = Prirerex.Util.GetCompontInChildren<PREpisodeUnlockTerm>(unlockDialog.gameObject, true);
		topItem = Prirerex.Util.GetCompontInChildren<EpisodeUnlockTopItem>(unlockDialog.gameObject, true);
		unlockEpisode = Prirerex.Util.GetCompontInChildren<EpisodeUnlockEpisode>(unlockDialog.gameObject, true);

		m.debugGUI.AddButton("SetTerm1000", () =>{
			var	info	= new SkitEpisodeInfo(TestDefEpisodeList.ByMasterPrayerEpisodeID(1000));
			var	prayer	= new PRPrayerInfo(TestDefMasterPrayer.ByPrayerID(1001),0);

			unlockTerm.UpdateInfo(info, true);
			topItem.UpdateTopKiokuIcon(info, m.MakeMemoryPiece());	// アイコン
			unlockEpisode.UpdateInfo(info);
		});
		// Updates only the term and the icon, so the episode view keeps whatever the 1000 button
		// last set.
		m.debugGUI.AddButton("SetTerm1001", () =>{
			var	info	= new SkitEpisodeInfo(TestDefEpisodeList.ByMasterPrayerEpisodeID(1001));
			var	prayer	= new PRPrayerInfo(TestDefMasterPrayer.ByPrayerID(1001),0);
			unlockTerm.UpdateInfo(info, true);
			topItem.UpdateTopKiokuIcon(info, m.MakeMemoryPiece());	// アイコン
		});
	}
}
}
