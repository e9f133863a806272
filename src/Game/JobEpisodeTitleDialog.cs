/*
 * Shows the episode title dialog with the script title and the prayer's name. Unlike the
 * JobSkitCommand jobs, this one ends only when the dialog calls back through OnEndDialog.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// エピソードタイトルを表示する
	/// </summary>
	public class JobEpisodeTitleDialog : Prirerex.Job
	{
		/// <summary>
		/// Assigned in Start and used by Skip to hide and destroy the same dialog.
		/// </summary>
		private SkitEpisodeTitleDialog dialog;
		public JobEpisodeTitleDialog() : base()
		{}
		public SkitRoot skitRoot
		{
			get;set;
		}
		public override void Start()
		{
			dialog = SkitEpisodeTitleDialog.MakeDialog();
			
			dialog.Show(skitRoot.dialogParent,skitRoot.scriptTitle,skitRoot.prayerInfo.master.prayer_name,OnEndDialog);
		}
		private void OnEndDialog()
		{
			InvokeEndCallback();
		}
		public override void Skip()
		{
			dialog.HideAndDestroy();
		}
	}
}
