/*
 * Turns a tutorial script into a chain of steps and runs them one after another. ExecScript parses
 * the text with ADVScriptParser and maps each command name to a nested TutorialCommand subclass.
 * It queues the steps in a JobLinear whose end callback closes the shared message dialog and then
 * calls the caller's callback. Each step reports that it is done by calling InvokeEndCallback,
 * either at once or later from a dialog, timer, click, web request or outside signal. The steps
 * share static state: one message dialog, the skit dialogs, the pending waitevent actions, the
 * pending waitscene step and the pending waitstart action, which the static OnEvent, ChangeScene
 * and OnStart entry points complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;


namespace Game
{
	/// <summary>
	/// Base step type. Each subclass overrides Start, reads its arguments from command, and decides
	/// when to call InvokeEndCallback, which is how a step reports that it has finished.
	/// </summary>
	public class TutorialCommand : Prirerex.Job
	{
		/// <summary>
		/// The parsed script command that this step reads its parameters from. ExecScript sets it
		/// after construction and before the queue starts, so every Start can assume it is set.
		/// </summary>
		public ADVCommand command;
		/// <summary>
		/// Static, so a skit dialog outlives the step that opened it and can be reused by the next
		/// skit step; the skit's end callback resets it to null.
		/// </summary>
		static TutorialSkitDialog skitDialog = null;
		/// <summary>
		/// The one message dialog shared by the message, target and arrow steps.
		/// createMessageDialog makes it lazily and endCommand destroys it, so a step after a close
		/// gets a fresh dialog.
		/// </summary>
		static TutorialMessageDialog dialog = null;
		/// <summary>
		/// Same lifetime as skitDialog, but for pyramid skits; reset to null by the pyramid skit's
		/// end callback.
		/// </summary>
		static TutorialPyramidDialog pyramidSkitDialog = null;

		public TutorialCommand()
		{
		 

		}
		// Use this for initialization
		override public void Start()
		{
			// The bare base type ends as soon as it starts; ExecScript only ever queues
			// subclasses.
			InvokeEndCallback();
		}
	
		override public void Skip ()
		{

		}

		/// <summary>
		/// Builds and starts a fresh queue for one script, then returns without waiting; end runs
		/// later from the queue's end callback. If Parse returns false, no steps are added, but the
		/// end callback is still attached and the queue is still started.
		/// </summary>
		public static void ExecScript(string script,System.Action end = null)
		{
			JobLinear joblinear = new JobLinear();
			joblinear.Clear();

			ADVScriptParser parser = new ADVScriptParser();
			if(parser.Parse(script))
			{
				foreach(ADVCommand command in parser.commands)
				{
                    TutorialCommand job = null;

                    // on and off are accepted but produce no step, so they are skipped without the
                    // unknown-name warning.
                    if (command.name == "on")
                    {
                        continue;
                    }
                    if (command.name == "off")
                    {
                        continue;
                    }

                    // Names map to step types one to one, except partyset and gacha, which share
                    // PartySet. Comparisons are exact and case-sensitive, so "Message" would fall
                    // through to the warning.
                    if (command.name == "message")
                    {
                        job = new TutorialCommand.TutorialMessage();
                    }
                    else if (command.name == "messagepos")
                    {
                        job = new TutorialCommand.MessagePos();
                    }
                    else if (command.name == "target")
                    {
                        job = new TutorialCommand.TutorialPoint();
                    }
                    else if (command.name == "targetmessage")
                    {
                        job = new TutorialCommand.TargetMessage();
                    }
                    else if (command.name == "targetarrow")
                    {
                        job = new TutorialCommand.TutorialArrow();
                    }
                    else if (command.name == "targetpos")
                    {
                        job = new TutorialCommand.TargetPos();
                    }
                    else if (command.name == "targetarrowpos")
                    {
                        job = new TutorialCommand.TargetArrowPos();
                    }
                    else if (command.name == "targetoff")
                    {
                        job = new TutorialCommand.TargetOff();
                    }
                    else if (command.name == "targetarrowoff")
                    {
                        job = new TutorialCommand.TargetArrowOff();
                    }
                    else if (command.name == "buttonenable")
                    {
                        job = new TutorialCommand.ButtonEnable();
                    }
                    else if (command.name == "messageclose")
                    {
                        job = new TutorialCommand.MessageClose();
                    }
                    else if (command.name == "wait")
                    {
                        job = new TutorialCommand.WaitTime();
                    }
                    else if (command.name == "waitbutton")
                    {
                        job = new TutorialCommand.WaitButton();
                    }
                    else if (command.name == "waitevent")
                    {
                        job = new TutorialCommand.WaitEvent();
                    }
                    else if (command.name == "waitstart")
                    {
                        job = new TutorialCommand.WaitStart();
                    }
                    else if (command.name == "waitscene")
                    {
                        job = new TutorialCommand.WaitScene();
                    }
                    else if (command.name == "changescene")
                    {
                        job = new TutorialCommand.TutorialScene();
                    }
                    else if (command.name == "click")
                    {
                        job = new TutorialCommand.TutorialClick();
                    }
                    else if (command.name == "skit")
                    {
                        job = new TutorialCommand.TutorialSkit();
                    }
                    else if (command.name == "pyramidskit")
                    {
                        job = new TutorialCommand.TutorialPyramidSkit();
                    }
                    else if (command.name == "pyramidevolution")
                    {
                        job = new TutorialCommand.PyramidEvolution();
                    }
                    else if (command.name == "partyset" || command.name == "gacha")
                    {
                        job = new TutorialCommand.PartySet();
                    }
                    else if (command.name == "savepoint")
                    {
                        job = new TutorialCommand.SavePoint();
                    }
                    else if (command.name == "startingame")
                    {
                        job = new TutorialCommand.StartIngame();
                    }
                    else if (command.name == "tutorialend")
                    {
                        job = new TutorialCommand.TutorialEnd();
                    }
                    else
                    {
                        // Unknown names are logged and skipped; the rest of the script still runs.
                        Log.Warning("不明なコマンド tag:{0}", command.name);
                    }


					// job is null here only for unknown names, since on and off have already
					// continued.
					if(job != null)
					{
						// Set here, before the queue starts at the end of this method, because
						// each step's Start reads its parameters from it.
						job.command = command;
						joblinear.Add(job);
					}

				}
			}
			else
			{

			}

			// Runs after the last step ends. It closes the shared message dialog before calling
			// end, so whatever end starts (for TutorialManager, the next script) begins with no
			// dialog left open.
			joblinear.endCallback = delegate(){

                endCommand();
				if(end != null)
				{
					end();
				}
                
			};
			
			// Started only after every parsed step is queued.
			joblinear.Start();
		}


        /// <summary>
        /// Creates and shows the shared message dialog only when none exists. It needs an active
        /// "UI Effect" object to host the dialog; without one, dialog stays null, and the callers
        /// use dialog right after this call.
        /// </summary>
        private static void createMessageDialog()
        {
            if (dialog == null)
            {
                GameObject uieffect = Util.FindActive("UI Effect");

                if (uieffect != null)
                {
                    DialogParent dialogparent = Util.FindAndGetComponent<DialogParent>(uieffect, "DialogParent");
                    dialog = TutorialMessageDialog.create();
                    dialog.Show(dialogparent);
                }
            }
           
        }

        /// <summary>
        /// Destroys the shared message dialog and clears the field so the next message step builds
        /// a new one; does nothing when no dialog is open.
        /// </summary>
        private static void endCommand()
        {
            if (dialog != null)
            {
                dialog.HideAndDestroy();
                dialog = null;
            }
        }

        /// <summary>
        /// Pending waitevent steps keyed by event name, created on the first waitevent. A name
        /// holds one action, so a second waitevent for the same name replaces the first before it
        /// fires.
        /// </summary>
        static Dictionary<string, System.Action> event_list = null;
        /// <summary>
        /// Completes the step waiting for name. The entry is removed before its action runs, so
        /// each wait ends once, and a repeat of the same event does nothing until a new waitevent
        /// registers that name again. Names with no waiting step are ignored.
        /// </summary>
        public static void OnEvent(string name)
        {
            if(event_list != null)
            {
                if (event_list.ContainsKey(name))
                {
                    System.Action action = event_list[name];
                    event_list.Remove(name);
                    if(action != null)
                    {
                        action();
                    }
                }
            }
        }

        /// <summary>
        /// The one waitscene step that is currently waiting; a later waitscene that also has to
        /// wait overwrites it.
        /// </summary>
        static WaitScene waitScene = null;

        /// <summary>
        /// Ends the waiting waitscene step only when scene matches its name exactly. Example: while
        /// waiting on "worldmap2", ChangeScene("homemain") leaves it waiting, and
        /// ChangeScene("worldmap2") ends it and clears the field.
        /// </summary>
        public static void ChangeScene(string scene)
        {
            if(waitScene != null)
            {
                if(waitScene.sceneName == scene)
                {
                    waitScene.InvokeEndCallback();
                    waitScene = null;
                }
            }
        }

        /// <summary>
        /// Action of the waitstart step that is currently waiting. TutorialManager.OnDestroy clears
        /// it, so a waiting action does not outlive the manager.
        /// </summary>
        public static System.Action event_start = null;

        /// <summary>
        /// The name is not checked: any start signal ends the step in event_start. event_start is
        /// cleared before it runs, so later signals do not call it again.
        /// </summary>
        public static void OnStart(string name)
        {
            if(event_start != null)
            {
                System.Action action = event_start;
                event_start = null;
                if(action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Plays a skit script loaded from Tutorial/Script/ plus param 0 and ends when the skit
        /// dialog reports that it is done. Any open message dialog is destroyed first, and a later
        /// message step creates a new one.
        /// </summary>
        public class TutorialSkit : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "skit");
                string file = command.GetParamString(0, string.Empty);
                DialogParent dialogparent = ErrorMessageUI.Get().dialogParent;
                string script = Util.ResourceLoadString("Tutorial/Script/" + file);

                if (dialog != null)
                {
                    dialog.HideAndDestroy();
                    dialog = null;
                }

                // Reuses a skit dialog from a skit that has not ended yet; otherwise makes a new
                // one.
                if (skitDialog == null)
                {
                    skitDialog = new TutorialSkitDialog();
                }
                // The end callback clears the static field before ending the step, so the next
                // skit step starts with a new dialog.
                skitDialog.Show(dialogparent, script, () =>
                {
                    skitDialog = null;
                    InvokeEndCallback();
                });
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Same flow as TutorialSkit, but with the pyramid dialog and its own static field; it also
        /// destroys any open message dialog first.
        /// </summary>
        public class TutorialPyramidSkit : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "pyramidskit");
                string file = command.GetParamString(0, string.Empty);
                DialogParent dialogparent = ErrorMessageUI.Get().dialogParent;
                string script = Util.ResourceLoadString("Tutorial/Script/" + file);

                if (dialog != null)
                {
                    dialog.HideAndDestroy();
                    dialog = null;
                }

                if (pyramidSkitDialog == null)
                {
                    pyramidSkitDialog = new TutorialPyramidDialog();
                }
                pyramidSkitDialog.Show(dialogparent, script, () =>
                {
                    pyramidSkitDialog = null;
                    InvokeEndCallback();
                });
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Shows one text in the shared message dialog and ends when the dialog raises
        /// onNextMessage. Param 0 is the mode, param 1 the text and param 2 a tutorial number used
        /// only in resume mode.
        /// </summary>
        public class TutorialMessage : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "message");
                string mode = command.GetParamString(0, string.Empty);
                string message = command.GetParamString(1, string.Empty);
                int no = command.GetParamInt(2, 0);

                // In resume mode the message is shown only for its own tutorial number. Example:
                // with mode "resume" and number 3 while tutorial_no is 4, the step ends at once
                // and shows nothing; with tutorial_no 3 it shows the text.
                if (mode == "resume" && TutorialManager.tutorialManager.tutorial_no != no)
                {
                    InvokeEndCallback();
                    return;
                }

                createMessageDialog();
                // Subscribed before the text is set. OnNextMessage unsubscribes, so on the shared
                // dialog the handler ends this step once and does not fire again for later
                // messages.
                dialog.onNextMessage += OnNextMessage;
                // When the text has finished appearing, the indicator is shown; the step still
                // waits for onNextMessage before it ends.
                dialog.SetLabelMessage(message, () =>
                {
                    dialog.ShowIndicator(true);
                });
            }

            /// <summary>
            /// Asks the dialog to finish the text at once; the step still ends only through
            /// onNextMessage.
            /// </summary>
            override public void Skip()
            {
                dialog.SkipLabelMessage();
            }

            private void OnNextMessage()
            {
                dialog.onNextMessage -= OnNextMessage;
                InvokeEndCallback();
            }
        }

        /// <summary>
        /// Moves the shared message dialog to (param 0, param 1), both defaulting to 0, creates the
        /// dialog first if needed, and ends at once.
        /// </summary>
        public class MessagePos : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                createMessageDialog();
                int x = command.GetParamInt(0, 0);
                int y = command.GetParamInt(1, 0);
                dialog.SetMessagePos(x, y);
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Closes the shared dialog the same way ExecScript's end callback does and ends at once; a
        /// later message step opens a new one.
        /// </summary>
        public class MessageClose : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                endCommand();
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Like TutorialMessage, but it shows the text with SetTargetLabel and, once the text is
        /// shown, calls SetTargetWait instead of showing the indicator. It has no resume check,
        /// takes its text from param 1, and ends on onNextMessage.
        /// </summary>
        public class TargetMessage : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "targetmessage");
                createMessageDialog();
                dialog.onNextMessage += OnNextMessage;
                string target = command.GetParamString(0, string.Empty);
                string message = command.GetParamString(1, string.Empty);
                dialog.SetTargetLabel(message, () =>
                {
                    dialog.SetTargetWait();
                });
            }

            override public void Skip()
            {
                dialog.SkipLabelMessage();
            }

            private void OnNextMessage()
            {
                dialog.onNextMessage -= OnNextMessage;
                InvokeEndCallback();
            }
        }

        /// <summary>
        /// Points the dialog's target at the object named by param 0, with width and height from
        /// params 1 and 2 (default 0). The step ends when SetTarget calls back, not when Start
        /// returns.
        /// </summary>
        public class TutorialPoint : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "target");
                createMessageDialog();
                string target = command.GetParamString(0, string.Empty);
                int width = command.GetParamInt(1, 0);
                int height = command.GetParamInt(2, 0);
                dialog.SetTarget(target, width, height, () =>
                {
                    InvokeEndCallback();
                });
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Position form of the target: x, y, width and height come from params 0 to 3, with width
        /// and height defaulting to 64. The step ends on SetTarget's callback.
        /// </summary>
        public class TargetPos : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                createMessageDialog();
                string target = command.GetParamString(0, string.Empty);
                int x = command.GetParamInt(0, 0);
                int y = command.GetParamInt(1, 0);
                int width = command.GetParamInt(2, 64);
                int height = command.GetParamInt(3, 64);
                dialog.SetTarget(x, y, width, height, () =>
                {
                    InvokeEndCallback();
                });
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Hides and drops the dialog's target if there is one, then ends; with no dialog or no
        /// target it just ends.
        /// </summary>
        public class TargetOff : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                if (dialog != null && dialog.target != null)
                {
                    dialog.target.gameObject.SetActive(false);
                    dialog.target = null;
                }
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Places the arrow at the object named by param 0, with angle from param 1 (default 0) and
        /// scale from param 2 (default 1), and ends at once without waiting on the dialog.
        /// </summary>
        public class TutorialArrow : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "targetarrow");
                createMessageDialog();
                string target = command.GetParamString(0, string.Empty);
                float angle = command.GetParamFloat(1, 0f);
                float scale = command.GetParamFloat(2, 1f);
                dialog.SetArrow(target, angle, scale);
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Position form of the arrow: x, y, angle and size come from params 0 to 3 as integers,
        /// with size defaulting to 64. The step ends at once.
        /// </summary>
        public class TargetArrowPos : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                createMessageDialog();
                string target = command.GetParamString(0, string.Empty);
                int x = command.GetParamInt(0, 0);
                int y = command.GetParamInt(1, 0);
                int angle = command.GetParamInt(2, 0);
                int size = command.GetParamInt(3, 64);
                dialog.SetArrow(x, y, angle, size);
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Hides and drops the dialog's arrow if there is one, then ends; with no dialog or no
        /// arrow it just ends.
        /// </summary>
        public class TargetArrowOff : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                if (dialog != null && dialog.arrow != null)
                {
                    dialog.arrow.gameObject.SetActive(false);
                    dialog.arrow = null;
                }
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Enables or disables the UIButton on the object at the path in param 0, then ends at
        /// once.
        /// </summary>
        public class ButtonEnable : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "buttonenable");
                string path = command.GetParamString(0, string.Empty);
                string value = command.GetParamString(1, "true");
                // Only "true" in any letter case enables, for example "TRUE" or "True"; any other
                // value, such as "false", "1" or "yes", disables. A missing param 1 defaults to
                // "true".
                bool enable = string.Compare(value, "true", true) == 0;
                GameObject go = Util.FindActive(path, true);
                UIButton button = Util.GetComponent<UIButton>(go, true);
                button.isEnabled = enable;
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        public class WaitTime : TutorialCommand
        {
            /// <summary>
            /// Made once per step in the constructor, so Start and Skip act on the same timer.
            /// </summary>
            private WaitTimerSecond waitTimer;

            public WaitTime()
            {
                waitTimer = new WaitTimerSecond();
            }

            override public void Start()
            {
                Log.Assert(command != null);
                // Waits param 0 seconds, defaulting to 1, and ends from the timer's callback.
                float time = command.GetParamFloat(0, 1f);
                waitTimer.Start(time, (int _n) =>
                {
                    InvokeEndCallback();
                });
            }

            /// <summary>
            /// Skip only clears the timer; it does not call InvokeEndCallback itself.
            /// </summary>
            override public void Skip()
            {
                waitTimer.Clear();
            }
        }

        /// <summary>
        /// Waits for a click on the object at param 0. A TutorialTargetClick is added there if it
        /// is missing; its onClick ends the step and then destroys that component.
        /// </summary>
        public class WaitButton : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "waitbutton");
                string path = command.GetParamString(0, string.Empty);
                GameObject go = Util.FindActive(path, true);
                TutorialTarget.TutorialTargetClick click = Util.AddComponentIfNotExist<TutorialTarget.TutorialTargetClick>(go);
                // onClick is assigned, not added to, so it replaces any handler left on the same
                // object by an earlier step.
                click.onClick = () =>
                {
                    InvokeEndCallback();
                    UnityEngine.Object.Destroy(click);
                };
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Switches to the scene named by param 0 through FadeTask and ends at once, without
        /// waiting for the switch. Params 1 and 2 give the same resume check as TutorialMessage.
        /// </summary>
        public class TutorialScene : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                string scene = command.GetParamString(0, string.Empty);
                string mode = command.GetParamString(1, string.Empty);
                int no = command.GetParamInt(2, 0);

                if (mode == "resume" && TutorialManager.tutorialManager.tutorial_no != no)
                {
                    InvokeEndCallback();
                    return;
                }

                // Nothing happens when the current scene already has this name. Names not listed
                // in the switch leave task null, so no switch happens either; in both cases the
                // step still ends.
                if (Root.Get().sceneName != scene)
                {
                    TaskRootNode root = Root.Get().taskRootNode;
                    TaskNode task = null;

                    // homemain and homemain2 both go to HomeTask; homemain2 also sets return_menu
                    // in GameData.param before the switch.
                    switch (scene)
                    {
                        case "Title":
                            task = root.GetChild<TitleTask>(true);
                            break;
                        case "homemain":
                        case "homemain2":
                            task = root.GetChild<HomeTask>(true);
                            break;
                        case "warriorlist3":
                            task = root.GetChild<WarriorListTask3>(true);
                            break;
                        case "prayerlist3":
                            task = root.GetChild<PrayerListTask2>(true);
                            break;
                        case "gravidalist2":
                            task = root.GetChild<GravidaListTask2>(true);
                            break;
                        case "worldmap2":
                            task = root.GetChild<WorldMapTask2>(true);
                            break;
                        case "chigirichoices":
                            task = root.GetChild<ChigiriTask>(true);
                            break;
                        case "partyset2":
                            task = root.GetChild<PartySetTask2>(true);
                            break;
                        case "wcollection":
                            task = root.GetChild<WCollectionTask>(true);
                            break;
                        case "prologue":
                            task = root.GetChild<PrologueTask>(true);
                            break;
                        case "userinfo":
                            task = root.GetChild<UserInfoTask>(true);
                            break;
                    }

                    if (task != null)
                    {
                        if (scene == "homemain2")
                        {
                            GameData.param["return_menu"] = "@KokyuMenu";
                        }
                        root.GetChild<FadeTask>(true).SetCurrentTo(task, null);
                    }
                }

                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Triggers a click on the object at param 0 by sending it OnClick, after setting up a
        /// TutorialTargetClick whose handler ends the step and removes the component.
        /// </summary>
        public class TutorialClick : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                string path = command.GetParamString(0, string.Empty);
                GameObject go = Util.FindActive(path, true);
                UIButton.current = null;
                // Set up before SendMessage, so if this component receives the OnClick that is
                // sent below, the step can end before Start returns.
                TutorialTarget.TutorialTargetClick click = Util.AddComponentIfNotExist<TutorialTarget.TutorialTargetClick>(go);
                click.onClick = () =>
                {
                    InvokeEndCallback();
                    UnityEngine.Object.Destroy(click);
                };
                go.SendMessage("OnClick");
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Registers this step under the event name in param 0 and waits; it ends when OnEvent is
        /// called with the same name.
        /// </summary>
        public class WaitEvent : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "waitevent");
                if (event_list == null)
                {
                    event_list = new Dictionary<string, System.Action>();
                }
                string name = command.GetParamString(0, string.Empty);
                event_list[name] = () =>
                {
                    InvokeEndCallback();
                };
            }

            override public void Skip()
            {
            }
        }

        public class WaitScene : TutorialCommand
        {
            /// <summary>
            /// Scene name this step waits for; ChangeScene compares against it.
            /// </summary>
            public string sceneName { get; private set; }

            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "waitscene");
                sceneName = command.GetParamString(0, string.Empty);
                // Ends at once if already in that scene; otherwise becomes the pending waitScene
                // and ends only when ChangeScene reports a scene with the same name.
                if (Root.Get().sceneName != sceneName)
                {
                    waitScene = this;
                }
                else
                {
                    InvokeEndCallback();
                }
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Asks the home stage to open its pyramid dialog and ends at once, without waiting for
        /// that dialog.
        /// </summary>
        public class PyramidEvolution : TutorialCommand
        {
            override public void Start()
            {
                TaskRootNode root = Root.Get().taskRootNode;
                HomeTask home = root.GetChild<HomeTask>(true);
                home.GetStage().TutorialPyramidDialog();
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Tells the prologue task to start in-game play and ends at once.
        /// </summary>
        public class StartIngame : TutorialCommand
        {
            override public void Start()
            {
                TaskRootNode root = Root.Get().taskRootNode;
                PrologueTask prologue = root.GetChild<PrologueTask>(true);
                prologue.Startingame();
                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Shows or removes the Tutorial_PartySet overlay for one party-set step. Param 0 picks the
        /// step and where the overlay goes; a non-zero param 1 shows it, and zero destroys the
        /// clone found at the same place. Showing instantiates the prefab under the parent, resets
        /// its local position and scale, and activates the child for that step. Unlisted steps do
        /// nothing, and every path ends at once.
        /// </summary>
        public class PartySet : TutorialCommand
        {
            override public void Start()
            {
                int step = command.GetParamInt(0, 0);
                int show = command.GetParamInt(1, 0);

                if (step == 2)
                {
                    if (show == 0)
                    {
                        int index = 1;
                        // index is fixed, so step 2 works on warrior_w_0001 and step 3 on
                        // warrior_w_0002.
                        string path = string.Format("WarriorsMove/Warriors/grid/warrior_w_000{0}/Tutorial_PartySet(Clone)", index);
                        GameObject go = Util.FindActive(path, true);
                        UnityEngine.Object.Destroy(go);
                    }
                    else
                    {
                        int index = 1;
                        string path = string.Format("WarriorsMove/Warriors/grid/warrior_w_000{0}", index);
                        GameObject parent = Util.FindActive(path, true);
                        GameObject go = Util.ResourceInstantiate<GameObject>("Tutorial/Tutorial_PartySet", true);
                        // Parenting first, then setting local position to zero and local scale to
                        // one, places the overlay exactly on the parent.
                        go.transform.parent = parent.transform;
                        go.transform.localPosition = new Vector3(0f, 0f, 0f);
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        GameObject tutorial = Util.Find(go, "Tutorial2", true);
                        tutorial.SetActive(true);
                    }
                }
                else if (step == 3)
                {
                    if (show == 0)
                    {
                        int index = 2;
                        string path = string.Format("WarriorsMove/Warriors/grid/warrior_w_000{0}/Tutorial_PartySet(Clone)", index);
                        GameObject go = Util.FindActive(path, true);
                        UnityEngine.Object.Destroy(go);
                    }
                    else
                    {
                        int index = 2;
                        string path = string.Format("WarriorsMove/Warriors/grid/warrior_w_000{0}", index);
                        GameObject parent = Util.FindActive(path, true);
                        GameObject go = Util.ResourceInstantiate<GameObject>("Tutorial/Tutorial_PartySet", true);
                        go.transform.parent = parent.transform;
                        go.transform.localPosition = new Vector3(0f, 0f, 0f);
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        GameObject tutorial = Util.Find(go, "Tutorial3", true);
                        tutorial.SetActive(true);

                        string movepath = string.Format("WarriorsMove");
                        GameObject move = Util.FindActive(movepath, true);
                        UIScrollView scrollview = Util.FindAndGetComponent<UIScrollView>(move, "Warriors", true);
                        // Step 3 also disables scrolling of the warrior list while its overlay is
                        // shown.
                        scrollview.enabled = false;
                    }
                }
                else if (step == 4)
                {
                    if (show == 0)
                    {
                        string path = string.Format("WarriorsAbility/Tutorial_PartySet(Clone)");
                        GameObject go = Util.FindActive(path, true);
                        UnityEngine.Object.Destroy(go);
                    }
                    else
                    {
                        string path = string.Format("WarriorsAbility");
                        GameObject parent = Util.FindActive(path, true);
                        GameObject go = Util.ResourceInstantiate<GameObject>("Tutorial/Tutorial_PartySet", true);
                        go.transform.parent = parent.transform;
                        go.transform.localPosition = new Vector3(0f, 0f, 0f);
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        GameObject tutorial = Util.Find(go, "Tutorial4", true);
                        tutorial.SetActive(true);
                    }
                }
                else if (step == 5)
                {
                    if (show == 0)
                    {
                        string path = string.Format("PrayerSet/PrayerDetail/Prayer1/Tutorial_PartySet(Clone)");
                        GameObject go = Util.FindActive(path, true);
                        UnityEngine.Object.Destroy(go);
                    }
                    else
                    {
                        string path = string.Format("PrayerSet/PrayerDetail/Prayer1");
                        GameObject parent = Util.FindActive(path, true);
                        GameObject go = Util.ResourceInstantiate<GameObject>("Tutorial/Tutorial_PartySet", true);
                        go.transform.parent = parent.transform;
                        go.transform.localPosition = new Vector3(0f, 0f, 0f);
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        GameObject tutorial = Util.Find(go, "Tutorial5", true);
                        tutorial.SetActive(true);
                    }
                }
                else if (step == 6 || step == 10)
                {
                    // Steps 6 and 10 only show an overlay; show 0 does nothing. Step 10 uses
                    // prayer_p_0001 and step 6 uses prayer_p_0002; only step 6 copies the parent's
                    // layer onto the overlay. Both activate the child named Tutorial6.
                    if (show != 0)
                    {
                        int index = 1;
                        if (step == 6)
                        {
                            index = 2;
                        }
                        string path = string.Format("prayerlist/prayer/grid/prayer_p_000{0}", index);
                        GameObject parent = Util.FindActive(path, true);
                        GameObject go = Util.ResourceInstantiate<GameObject>("Tutorial/Tutorial_PartySet", true);
                        go.transform.parent = parent.transform;
                        go.transform.localPosition = new Vector3(0f, 0f, 0f);
                        go.transform.localScale = new Vector3(1f, 1f, 1f);
                        if (step == 6)
                        {
                            Util.SetLayerRecursive(go, parent.gameObject.layer);
                        }
                        GameObject tutorial = Util.Find(go, "Tutorial6", true);
                        tutorial.SetActive(true);
                    }
                }
                else if (step == 100)
                {
                    // With a non-zero param 1, step 100 jumps scene through GeneUtil.SceneJump
                    // instead of placing an overlay.
                    if (show != 0)
                    {
                        GeneUtil.SceneJump(141, null);
                    }
                }

                InvokeEndCallback();
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Waits for the next OnStart signal from outside; only one waitstart action is held at a
        /// time.
        /// </summary>
        public class WaitStart : TutorialCommand
        {
            override public void Start()
            {
                Log.Assert(command != null);
                Log.Assert(command.name == "waitstart");
                // If an earlier waitstart step is still waiting, this step ends at once and the
                // earlier step keeps event_start.
                if (event_start == null)
                {
                    event_start = () =>
                    {
                        InvokeEndCallback();
                    };
                }
                else
                {
                    InvokeEndCallback();
                }
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Ends the tutorial by destroying the manager's GameObject, which makes Unity run
        /// TutorialManager.OnDestroy; that resets the API mode and the waiting start action.
        /// </summary>
        public class TutorialEnd : TutorialCommand
        {
            override public void Start()
            {
                UnityEngine.Object.Destroy(TutorialManager.tutorialManager.gameObject);
            }

            override public void Skip()
            {
            }
        }

        /// <summary>
        /// Sends a tutorial save for the number parsed from param 0 and ends in the callback passed
        /// to RequestAllEnd.
        /// </summary>
        public class SavePoint : TutorialCommand
        {
            override public void Start()
            {
                WebAPI api = new WebAPI();
                api.ExecuteTutorialSave(int.Parse(command.GetParamString(0, string.Empty)));
                api.RequestAllEnd(() =>
                {
                    InvokeEndCallback();
                });
            }

            override public void Skip()
            {
            }
        }
    }

    
}
