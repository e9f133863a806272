/*
 * Shows a tutorial message dialog once per start, only on tutorial stages. Two events must both
 * happen, in either order: a fighter touching the article, and the remaining-time countdown
 * starting. After the article's wait time, the game pauses and the dialog opens; closing it
 * resumes the game. EndMain repeats the tutorial check, so it unsubscribes only what StartMain
 * subscribed, and it closes a dialog that is still open.
 */
using UnityEngine;

namespace ValriNex {
	public class TutorialMessagePlug : Plug {

		ArticleTutorialMessage articleTutorialMessage;
		HudTutorialMessageDialog tutorialMessageDialog;
		ActionData gameData;
		LogicWaitTimer logicWaitTimer;

		bool touchFlg;
		bool timerStartFlg;
		bool tutorialShowFlg;

		public TutorialMessagePlug (ArticleTutorialMessage article) : base ()
		{
			logicWaitTimer = new LogicWaitTimer ();
			gameData = new ActionData ();
			articleTutorialMessage = article;
			tutorialMessageInfo = gameData.MakeTutorialMessageInfo (article.tutorialMessageID);

			SetKeyObject (tutorialMessageInfo);
		}

		public TutorialMessageInfo tutorialMessageInfo {
			get;
			private set;
		}

		protected override void StartMain ()
		{
			if (!Logic.status.stageInfo.isTutorial) {
				return;
			}

			touchFlg = false;
			timerStartFlg = false;
			tutorialShowFlg = false;

			Logic.logicEvent.onStartRemainTimeCountDown += OnStartRemainTimeCountDown;
			articleTutorialMessage.articleFeature.onTouchFighter += OnTouchFighter;

			plugConnection.Connect (articleTutorialMessage);
		}

		protected override void EndMain ()
		{
			if (!Logic.status.stageInfo.isTutorial) {
				return;
			}

			articleTutorialMessage.articleFeature.onTouchFighter -= OnTouchFighter;
			Logic.logicEvent.onStartRemainTimeCountDown -= OnStartRemainTimeCountDown;

			if (tutorialMessageDialog != null) {
				tutorialMessageDialog.HideAndDestroy ();
				tutorialMessageDialog = null;
			}

			logicWaitTimer.Clear ();
		}

		void OnTouchFighter (FighterFigure fighter)
		{
			touchFlg = true;

			ShowTutorialMessage ();
		}

		void OnStartRemainTimeCountDown ()
		{
			timerStartFlg = true;

			ShowTutorialMessage ();
		}

		void ShowTutorialMessage ()
		{
			// tutorialShowFlg keeps a repeated touch from starting another timer or dialog.
			if (!touchFlg || !timerStartFlg || tutorialShowFlg) {
				return;
			}

			tutorialShowFlg = true;

			logicWaitTimer.Start (articleTutorialMessage.waitTime, _n => {
				Service.internalRequest.Pause ();

				tutorialMessageDialog = HudTutorialMessageDialog.MakeDialog ();
				tutorialMessageDialog.Show (Context.hud.dialogParent, tutorialMessageInfo.script, OnEndTutorialMessageDialog);
			});
		}

		void OnEndTutorialMessageDialog ()
		{
			Service.internalRequest.Resume ();
			tutorialMessageDialog = null;
		}
	}
}
