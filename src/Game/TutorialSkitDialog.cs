/*
 * Builds a skit dialog from a script string and shows it under the given parent, looking up
 * prayers by ID. It calls end, if one is given, when the skit finishes.
 */
using UnityEngine;

namespace Game
{
	public class TutorialSkitDialog
	{
		public void Show( Prirerex.DialogParent dialogparent, string script, System.Action end = null )
		{
			var skitdialog		= SkitDialog.MakeSkitDialogFromScript(script);
			skitdialog.Show( dialogparent, script,
			delegate( int id ) { return GeneDB.MasterPrayer.ByPrayerID(id); },
			delegate()
			{
				if( end != null )
				{
					end();
				}
			} );
		}
	}
}
