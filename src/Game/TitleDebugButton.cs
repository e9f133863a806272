/*
 * Adds a debug overlay on the title screen with buttons that jump into a numbered tutorial step or
 * record mode, open the name dialog, or blank the stored policy hash.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class TitleDebugButton : MonoBehaviour
	{

		void Awake()
		{

		}

		/// <summary>
		/// Each call adds another DebugGUI component to this object. The tutorial buttons destroy
		/// it before starting.
		/// </summary>
		public void ShowDebugKey()
		{
			// Only the ShowNameInput button uses this, reading its dialogParent.
			TitleStage title = this.gameObject.GetComponent<TitleStage>();
			
			var debug					= this.gameObject.AddComponent< DebugGUI >();
			debug.pivot							= DebugGUI.Pivot.RightTop;

			debug.AddLabel( "Tutorial Menu" );

			//	チュートリアルメニュー
			debug.AddButton( "1 開始", () =>
			{
				WebAPI.apimode = WebAPI.MODE.tutorial;

				Object.Destroy( debug );
				var tutorial = Game.TutorialManager.create();
				tutorial.InitTutorial( string.Empty );
				tutorial.StartTutorial( 1 );
			} );
			debug.AddButton( "2 神様レベルアップ", () =>
			{
				WebAPI.apimode = WebAPI.MODE.tutorial;
				
				Object.Destroy( debug );
				var tutorial = Game.TutorialManager.create();
				tutorial.InitTutorial( string.Empty );
				tutorial.StartTutorial( 2 );
			} );
			debug.AddButton( "3 進化、契り、授かり", () =>
			{
				WebAPI.apimode = WebAPI.MODE.tutorial;
				
				Object.Destroy( debug );
				var tutorial = Game.TutorialManager.create();
				tutorial.InitTutorial( string.Empty );
				tutorial.StartTutorial( 3 );
			} );
			debug.AddButton( "4 ガチャ", () =>
			{
				WebAPI.apimode = WebAPI.MODE.tutorial;
				
				Object.Destroy( debug );
				var tutorial = Game.TutorialManager.create();
				tutorial.InitTutorial( string.Empty );
				tutorial.StartTutorial( 4 );
			} );
			debug.AddButton( "record mode", () =>
			{
				WebAPI.apimode = WebAPI.MODE.record;
				
				Object.Destroy( debug );
				var tutorial = Game.TutorialManager.create();
				tutorial.InitTutorial( string.Empty );
				tutorial.StartTutorial( 1 );
			} );

			debug.AddButton( "ShowNameInput", () =>
			{
				NameDialog nameDialog = NameDialog.MakeDialog();
				nameDialog.Show( title.dialogParent, "テスト" );
			} );

			debug.AddButton( "Clear UserPolicy Hash", () =>
			{
				// This sets the value only. Nothing calls PlayerPrefs.Save here.
				PlayerPrefs.SetString( "user_policy_hash", string.Empty );
			} );
		}

	}

}
