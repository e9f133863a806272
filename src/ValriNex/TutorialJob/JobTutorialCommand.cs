/*
 * Tutorial ADV commands run as Jobs against a HudTutorialMessageDialog. The "on" and "off"
 * commands fade items under the dialog's goItems in or out and finish at once. The "message"
 * command shows its text after five frames and finishes when the dialog's message reports the next
 * message. Callers must set command and dialog before Start.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.TutorialJob {
	public abstract class JobTutorialCommand : Job {
		public Game.ADVCommand command { get; set; }
		public HudTutorialMessageDialog dialog { get; set; }
	}

	public class JobOn : JobTutorialCommand {
		public override void Start() {
			Log.Assert( command != null );
			Log.Assert( command.name == "on" );
			
			// Each parameter names one item under goItems. Names that are not found log a warning
			// and are skipped, so one bad name does not stop the rest.
			for( int i = 0; i < command.param.Length; ++i ) {
				var whiteTarget = Util.Find( dialog.goItems, command.GetParamString(i,string.Empty), false );
				if( whiteTarget == null ) {
					Log.Warning("アイテム{0}は見つかりません", command.GetParamString(i,string.Empty));
					continue;
				}

				FadeSetActive.Get(whiteTarget).SetActive(true);
			}
			// This job finishes inside Start, which is why Skip has nothing to do.
			InvokeEndCallback();
		}

		public override void Skip() {
			//何もせず
		}
	}

	public class JobOff : JobTutorialCommand {
		public override void Start() {
			Log.Assert( command != null );
			Log.Assert( command.name == "off" );
			
			for( int i = 0; i < command.param.Length; ++i ) {
				var whiteTarget = Util.Find( dialog.goItems, command.GetParamString(i,string.Empty), false );
				if( whiteTarget == null ) {
					Log.Warning("アイテム{0}は見つかりません", command.GetParamString(i,string.Empty));
					continue;
				}

				FadeSetActive.Get(whiteTarget).SetActive(false);
			}
			InvokeEndCallback();
		}

		public override void Skip() {
			//何もせず
		}
	}

	public class JobMessage : JobTutorialCommand {
		public JobMessage() {
			// setTextFlg makes sure the text is shown only once, whether the timer or Skip gets
			// there first.
			setTextFlg = false;
			waitTimerFrame = new WaitTimerFrame();
		}


		public override void Start() {
			Log.Assert( command != null );
			Log.Assert( command.name == "message" );
			
			dialog.tutorialMessage.onNextMessage += OnNextMessage;
			// The text appears five frames after Start unless Skip shows it sooner.
			waitTimerFrame.Start( 5, (_n)=> {
				SetText();
			});
		}

		void SetText() {
			if( setTextFlg ) return;

			// Clearing the timer here stops it from calling SetText again after Skip.
			waitTimerFrame.Clear();

			setTextFlg = true;
			string msg = command.GetParamString(0,string.Empty);
			dialog.tutorialMessage.Show( msg );

		}

		public override void Skip() {
			SetText();
			dialog.tutorialMessage.ShowSkip();
			// Skip removes the handler without running the end callback, so this job does not
			// finish through the next-message path.
			dialog.tutorialMessage.onNextMessage -= OnNextMessage;
		}

		void OnNextMessage() {
			// The handler removes itself before finishing, so one job finishes only once even if
			// more messages follow.
			dialog.tutorialMessage.onNextMessage -= OnNextMessage;
			InvokeEndCallback();
		}

		bool setTextFlg;
		WaitTimerFrame waitTimerFrame;
	}
}
