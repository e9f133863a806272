/*
 * Tutorial dialog that runs a small script: Show parses the script text into commands, turns each
 * known command into a tutorial job and runs the jobs one after another through a JobLinear. Each
 * job gets this dialog and its command, and can reach the tutorial message box, the Items children
 * and the Position object exposed here. When the last job ends, the dialog hides and destroys
 * itself and then calls the caller's end action.
 */
using System;

namespace ValriNex
{
    public class HudTutorialMessageDialog : UnityEngine.MonoBehaviour
    {
        private Prirerex.Dialog dialog;
        private Game.ADVScriptParser scriptParser;
        private Prirerex.JobLinear jobLinear;

        public HudTutorialMessageDialog()
        {
        }

        private void Awake()
        {
            dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
            jobLinear = new Prirerex.JobLinear();
            scriptParser = new Game.ADVScriptParser();
            tutorialMessage = Prirerex.Util.FindAndGetComponent<HudTutorialMessage>(gameObject, "TutorialMessage");
            goItems = Prirerex.Util.Find(gameObject, "Items");
            goPosition = Prirerex.Util.Find(gameObject, "Position");
        }

        public void Clear()
        {
            jobLinear.Clear();
            tutorialMessage.Clear();

            // Every child of Items is hidden, so a new script starts with no items shown.
            for (int i = 0; i < goItems.transform.childCount; ++i) {
                goItems.transform.GetChild(i).gameObject.SetActive(false);
            }

            tutorialMessage.Clear();
        }

        public void Show(Prirerex.DialogParent dialogparent, string script, Action end)
        {
            //ジョブのレイヤはダイアログ
            Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

            dialog.Show(dialogparent);
            Clear();

            scriptParser.Parse(script);
            foreach (var command in scriptParser.commands) {
                ValriNex.TutorialJob.JobTutorialCommand job = null;
                // Command names map to jobs: on, off, message and matchposition; any other name is
                // logged as a warning and dropped, and the remaining jobs still run in order.
                if (command.name == "on") {
                    job = new ValriNex.TutorialJob.JobOn();
                } else if (command.name == "off") {
                    job = new ValriNex.TutorialJob.JobOff();
                } else if (command.name == "message") {
                    job = new ValriNex.TutorialJob.JobMessage();
                } else if (command.name == "matchposition") {
                    job = new ValriNex.TutorialJob.JobMatchPosition();
                } else {
                    Prirerex.Log.Warning("不明なコマンド tag:{0}", command.name);
                }

                if (job != null) {
                    job.dialog = this;
                    job.command = command;
                    jobLinear.Add(job);
                }
            }

            jobLinear.endCallback = delegate() {
                dialog.HideAndDestroy();
                if (end != null) {
                    end();
                }
            };
            jobLinear.Start();
        }

        public void ShowSkip()
        {
            // Skipping is forwarded to the job list only while it is busy, so calling this after
            // the script has ended does nothing.
            if (!jobLinear.nowBusy) {
                return;
            }
            
            jobLinear.Skip();
        }

        public void HideAndDestroy()
        {
            jobLinear.Clear();
            dialog.HideAndDestroy();
        }

        public HudTutorialMessage tutorialMessage { get; private set; }

        public UnityEngine.GameObject goItems { get; private set; }

        public UnityEngine.GameObject goPosition { get; private set; }

        public static HudTutorialMessageDialog MakeDialog()
        {
            UnityEngine.GameObject go = Prirerex.Util.ResourceInstantiate<UnityEngine.GameObject>("ActionPart/Prefab/Dialog/Quest/TutorialMessageDialog");
            return Prirerex.Util.GetComponent<HudTutorialMessageDialog>(go);
        }
    }
}
