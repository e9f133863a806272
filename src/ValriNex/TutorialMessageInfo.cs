/*
 * Plain holder for one tutorial message's ID, name and script text. All three start as empty
 * strings, and the copy constructor copies them field by field.
 */
using UnityEngine;

namespace ValriNex
{
    public class TutorialMessageInfo
    {
        public TutorialMessageInfo()
        {
            this.tutorialMessageID = string.Empty;
            this.name = string.Empty;
            this.script = string.Empty;
        }

        public TutorialMessageInfo(TutorialMessageInfo info) : this()
        {
            this.tutorialMessageID = info.tutorialMessageID;
            this.name = info.name;
            this.script = info.script;
        }

        public string tutorialMessageID { get; set; }

        public string name { get; set; }

        public string script { get; set; }
    }
}
