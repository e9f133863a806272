/*
 * Test harness for the party HUD and the prayer detail dialog. Awake initialises asset loading
 * from the ActionPartLoadSetting resource, starts the logic time, and finds the HudParty and the
 * dialog parent. It then chains two callbacks, table data init followed by loading all character
 * data. Only after both does it add the debug buttons, since they pass characterDataMaker to the
 * HUD and the dialogs.
 */
using UnityEngine;
using Prirerex;

namespace ValriNexTest
{
	public class PartyTest : MonoBehaviour
	{
		// アクション用パーティーID
		[ValriNex.PartyID]
		public string partyID;

		// デバッグGUI
		DebugGUI debugGUI;
		// キャラクターデータ作成クラスのインスタンス
		ValriNex.CharacterDataMaker characterDataMaker;
		// 編集中のゲームオブジェクトのパーティ表示
		ValriNex.HudParty hudParty;
		// 祈りの詳細のダイアログ実験用
		DialogParent testDialogParent;

		void Awake()
		{
			AssetResource.Initialize( AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"), null );

			// ゲーム開始
			ValriNex.Logic.logicTime.Start();

			// パーティーフィルターGUI
			hudParty = Util.FindAndGetComponent<ValriNex.HudParty>( gameObject, "Party", true );
			// The handler is empty, so fighter touches have no effect in this test.
			hudParty.onTouchFighter += OnTouchFighter;

			// ダイアログの親
			testDialogParent = Util.FindAndGetComponent<DialogParent>( gameObject, "TestDialogParent", true );

			// デバッグ用GUI
			debugGUI = gameObject.AddComponent<DebugGUI>();

			// テーブルデータ初期化
			ValriNex.ActionTableUtil.Initialize( () =>
			{
				characterDataMaker = new ValriNex.CharacterDataMaker();
				characterDataMaker.ReserveAllData();
				characterDataMaker.StartLoad(() => {
					// ダイアログ
					PrayerDetailDialogTestButton();
					// パーティ表示テストボタン
					PartyTestButton();
				});
			});
		}

		void PrayerDetailDialogTestButton()
		{
			// プレイヤーの祈りを作る
			ValriNex.ActionData actionData = new ValriNex.ActionData();

			// The two buttons differ only in the flag passed to Show, true and false as their
			// labels say, and each click makes a new dialog.
			debugGUI.AddButton( "ShowDetail touch:true", delegate() {
				ValriNex.Hud.PrayerDetailDialog dialog = ValriNex.Hud.PrayerDetailDialog.MakeDialog();
				ValriNex.PrayerInfo prayerInfo = actionData.MakePrayerInfo("PRAYER1", -1);
				dialog.Show( testDialogParent, Vector3.zero, prayerInfo, true, characterDataMaker );
			});
			debugGUI.AddButton( "ShowDetail touch:false", delegate() {
				ValriNex.Hud.PrayerDetailDialog dialog = ValriNex.Hud.PrayerDetailDialog.MakeDialog();
				ValriNex.PrayerInfo prayerInfo = actionData.MakePrayerInfo("PRAYER1", -1);
				dialog.Show( testDialogParent, Vector3.zero, prayerInfo, false, characterDataMaker );
			});
		}

		/// <summary>
		/// パーティー表示テストボタン
		/// </summary>
		void PartyTestButton()
		{
			// プレイヤーの祈りを作る
			ValriNex.ActionData actionData = new ValriNex.ActionData();

			// 表示
			debugGUI.AddButton( "Show", delegate() {
				// Reads the partyID set in the inspector at click time, so it can be changed
				// between clicks.
				hudParty.Show( characterDataMaker, actionData.MakePartyInfo(partyID).fighterInfoList );
			});
			// 消去
			debugGUI.AddButton( "Clear", delegate() {
				hudParty.Clear();
			});
		}

		#region コールバック
		void OnTouchFighter( ValriNex.FighterInfo fighter )
		{
		}
		#endregion
	}

}// ValriNexTest
