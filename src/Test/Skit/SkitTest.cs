/*
 * Hand-driven test components. Each adds a label and buttons to the shared debugGUI of the owning
 * SkitTest, reached through m, so that one skit part can be exercised alone. Those parts are
 * script parsing, the title dialog, SkitData web queries, image transforms, messages, and a full
 * SkitRoot ready-and-start run. Most handlers call their target with fixed arguments.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Test.Skit
{
	using Game;
	using WebAPIData;

	//-------------------------------------------------------
	//MARK:ADVParserTest class-------------------------------
	public class ADVParserTest : TestCmp<SkitTest>
	{
		ADVScriptParser scriptParser;
		public override void MainStart()
		{
			// ParseStart and Next share this parser, so Next steps through whatever text was
			// parsed last.
			scriptParser = new ADVScriptParser();
			m.debugGUI.AddLabel("ADParserTest");

			m.debugGUI.AddButton("ParseStart", ()=>{
				scriptParser.Parse(m.skitScriptText);	
			});

			m.debugGUI.AddButton("Next", ()=>{
				scriptParser.NextLine();
			});
		}
	}

	//-------------------------------------------------------
	//MARK:EpisodeTitleDialogTest class-------------------------------
	public class EpisodeTitleDialogTest : TestCmp<SkitTest>
	{
		public override void MainStart()
		{
			m.debugGUI.AddLabel("EpisodeTitleDialogTest");

			m.debugGUI.AddButton("Show", ()=>{
				SkitEpisodeTitleDialog dialog = SkitEpisodeTitleDialog.MakeDialog();
				// Shows the dialog under the test's dialog parent with fixed title and name text
				// and an empty callback.
				dialog.Show( m.dialogParent, "タイトル", "ルヤン", ()=>{} );
			});
		}
	}

	//-------------------------------------------------------
	//MARK:SkitDataTest class-------------------------------
	public class SkitDataTest : TestCmp<SkitTest>
	{
		SkitData skitData;

		public override void MainStart()
		{
			skitData = new SkitData();
			// Root is initialised and web mode turned on, and the buttons are added only after
			// login completes.
			Root.Initialize();
			_Debug.DebugWebAPI.SetWebMode(true);
			_Debug.DebugWebAPI.Login(() => {
				OnEndLogin();
			});
		}

		void OnEndLogin()
		{	
			m.debugGUI.AddLabel("SkitDataTest");
			m.debugGUI.AddButton("GetMemoryPieceNum", ()=>{
				var dic = skitData.GetMemoryPieceNum();
				foreach( var one in dic ){
				}
			});
			m.debugGUI.AddButton("GetPrayerSkitEpisodes ラムサラ", ()=>{
				// Each episode button queries a fixed prayer ID, 1025 here and 1001 below.
				skitData.GetPrayerSkitEpisodes( 1025, ( List<SkitEpisodeInfo> _episodes ) => {
					foreach( var one in _episodes ){
					}						
				});
			});
			m.debugGUI.AddButton("GetPrayerSkitEpisodes ルヤン", ()=>{
				skitData.GetPrayerSkitEpisodes( 1001, ( List<SkitEpisodeInfo> _episodes ) => {
					foreach( var one in _episodes ){
					}						
				});
			});
			m.debugGUI.AddButton("GetMemoryPieceNum", ()=>{
			});
		}
	}

	//-------------------------------------------------------
	//MARK:SkitImageTest class-------------------------------
	public class SkitImageTest : TestCmp<SkitTest>
	{
		public override void MainStart()
		{
			m.debugGUI.AddLabel("ADVImageTest");
			m.debugGUI.AddButton("Clear", ()=>{
				m.skitImage1.Clear();
			});

			// Loads prayer info with fixed arguments 1001 and 1 into skitImage1; the buttons below
			// act on the same image's SkitObject.
			m.debugGUI.AddButton("SetPrayer", ()=>{ m.skitImage1.SetPrayerImage( m.skitData.GetPrayerInfo(1001, 1) ); });
			// Each button calls one SkitObject animation or setter with exactly the values written
			// in its call.
			m.debugGUI.AddButton("ScalingAnimation 0.5 2.0 ", ()=>{ m.skitImage1.skitObject.ScalingAnimation(0.5f, 1.0f); });
			m.debugGUI.AddButton("ScalingAnimation 2.0 1.0 ", ()=>{ m.skitImage1.skitObject.ScalingAnimation(2.0f, 1.0f); });
			m.debugGUI.AddButton("AlphaAnimation 0.0 0.5 ", ()=>{ m.skitImage1.skitObject.AlphaAnimation(0.0f, 0.5f); });
			m.debugGUI.AddButton("AlphaAnimation 1.0 1.0 ", ()=>{ m.skitImage1.skitObject.AlphaAnimation(1.0f, 1.0f); });
			m.debugGUI.AddButton("MoveAnimation (150,-100) 0.5 ", ()=>{ m.skitImage1.skitObject.MoveAnimation( new Vector2(150,-100), 0.5f); });
			m.debugGUI.AddButton("MoveAnimation (-150,100) 0.5 ", ()=>{ m.skitImage1.skitObject.MoveAnimation( new Vector2(-150,100), 0.5f); });

			m.debugGUI.AddButton("SetAlpha 1.0 ", ()=>{ m.skitImage1.skitObject.SetAlpha(1.0f); });
			m.debugGUI.AddButton("SetAlpha 0.5 ", ()=>{ m.skitImage1.skitObject.SetAlpha(0.5f); });
			m.debugGUI.AddButton("SetPosition -150,150 ", ()=>{ m.skitImage1.skitObject.SetPosition(new Vector2(-150,150)); });
			m.debugGUI.AddButton("SetPosition 150,-150 ", ()=>{ m.skitImage1.skitObject.SetPosition(new Vector2(150,-150)); });
			m.debugGUI.AddButton("SetScale 0.5f", ()=>{ m.skitImage1.skitObject.SetScale(0.5f); });
			m.debugGUI.AddButton("SetScale 1.0f", ()=>{ m.skitImage1.skitObject.SetScale(1.0f); });
		}
	}

	//-------------------------------------------------------
	//MARK:SkitMessageTest class-------------------------------
	public class SkitMessageTest : TestCmp<SkitTest>
	{
		public override void MainStart()
		{
			// Empty handlers are attached to both message events.
			m.skitMessage.onEndMessage += ()=>{};
			m.skitMessage.onNextMessage += ()=>{};

			m.debugGUI.AddLabel("ADVMessageTest");
			m.debugGUI.AddButton("Message", () => {
				// Shows the test message text with null as the second argument.
				m.skitMessage.Show(m.advMessageText, null);
			});
		}
	}

	//------------------------------------------------------------
	//MARK:SkitRootTest class-------------------------------
	public class SkitRootTest : TestCmp<SkitTest>
	{
		public override void MainStart()
		{
			m.debugGUI.AddLabel("SkitRootTest");

			m.debugGUI.AddButton("ReadyAndStart", ()=>{
				// ShowStart is called only from Ready's end action, the order SkitRoot needs for
				// its jobs to exist.
				PRPrayerInfo prayerinfo = m.skitData.GetPrayerInfo( m.prayerID, 1);
				m.skitRoot.Ready( m.skitScriptTitle, m.skitScriptText, prayerinfo, m.skitData.GetMasterPrayerList, ()=>
				{
					m.skitRoot.ShowStart(()=>{});
				});
			});

			m.debugGUI.AddButton("Clear", ()=>{
				// Clear also skips a running queue before releasing the skit's state.
				m.skitRoot.Clear();
			});
		}
	}
}
