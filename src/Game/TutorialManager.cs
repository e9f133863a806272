/*
 * Holds the tutorial table and plays its scripts one after another from a single manager object.
 * InitTutorial loads the CSV rows into tutorial_list keyed by number. StartTutorial picks a
 * number, and PlayTutorial runs that entry's script through TutorialCommand.ExecScript, whose end
 * callback plays the next number until one is missing from the table. The static OnEvent, OnStart
 * and ChangeScene forward outside signals to the waiting steps, while create, destroy and
 * IsTutorial manage the single instance.
 */
using UnityEngine;
using System.Collections.Generic;

using Prirerex;

namespace Game
{
    public class TutorialManager : MonoBehaviour
    {
        /// <summary>
        /// Default table path; InitTutorial replaces it only when given a non-empty name.
        /// </summary>
        private string tutorial_file = "Tutorial/Script/Tutorial.csv";

        public Dictionary<int, TutorialData> tutorial_list;

        //tutorialが行われているか(全てのrecordはここに記録)
        public int tutorial_flag;
        //現在進行中のtutorial_no
        public int tutorial_no;
        

        public class TutorialData
        {
            public int tutorial_no;
            public string tutorial_name;
        }


		public static int partyset_no = 0;

        public void InitTutorial(string file = "")
        {
            if(!string.IsNullOrEmpty(file))
            {
                tutorial_file = file;
            }

            // The table is rebuilt on each call; if two rows share a tutorial_no, the later row
            // wins.
            tutorial_list = new Dictionary<int, TutorialData>();

            List<TutorialData> list = LoadCsv.ToObject<TutorialData>(tutorial_file);
           
            foreach( TutorialData td in list)
            {
                tutorial_list[td.tutorial_no] = td;
            }
        }

        public void StartTutorial(int no = 0)
        {
            // A positive argument wins; otherwise the stored tutorial_no is used. Example:
            // StartTutorial(0) with tutorial_no 5 plays 5, and StartTutorial(7) sets tutorial_no
            // to 7 and plays 7.
            no = (no > 0) ? no : tutorial_no;

            if (no > 0)
			{
				tutorial_no = no;
            }

			// Needs InitTutorial first, since tutorial_list is read here.
			if(tutorial_list.ContainsKey(tutorial_no) == false)
			{
				return;
            }

            if (WebAPI.apimode == WebAPI.MODE.tutorial)
            {
                // Uses no, which by this point matches tutorial_no.
                WebAPIRecord.LoadPoint(no);
            }

            PlayTutorial(no);
		}

		public void PlayTutorial(int no)
		{
			if(tutorial_list.ContainsKey(no) == false)
			{
				return;
            }

            if (WebAPI.apimode == WebAPI.MODE.record)
            {
                WebAPIRecord.SavePoint(no);
            }

            TutorialData data = tutorial_list[no];

			string script = Util.ResourceLoadString("Tutorial/Script/"+data.tutorial_name);

			TutorialCommand.ExecScript(script,()=>{

                // Plays numbers in sequence, so after 3 comes 4, and the chain stops at the first
                // number absent from the table. tutorial_no itself is not advanced.
                PlayTutorial(++no);
            });
		}

        public static void OnEvent(string name)
        {
            TutorialCommand.OnEvent(name);
        }

        public static void OnStart(string name)
        {
            TutorialCommand.OnStart(name);
        }

        public static void ChangeScene(string name)
        {
            TutorialCommand.ChangeScene(name);
        }

        public static TutorialManager tutorialManager { get; private set; }

        /// <summary>
        /// Makes one manager on a new GameObject named TutorialManager; later calls return the same
        /// instance.
        /// </summary>
        public static TutorialManager create()
        {
            if(tutorialManager == null)
            {
                GameObject go = new GameObject();
                go.name = "TutorialManager";
                tutorialManager = go.AddComponent<TutorialManager>();
            }
            return tutorialManager;
        }

        /// <summary>
        /// DestroyImmediate runs OnDestroy before returning, so the API mode is reset before the
        /// static reference is cleared.
        /// </summary>
        public static void destroy()
        {
            if (tutorialManager != null)
            {
                DestroyImmediate(tutorialManager.gameObject);
                tutorialManager = null;
            }
        }

        public static bool IsTutorial()
        {
            if(tutorialManager != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the API back into normal mode and drops any waiting waitstart action when the
        /// manager goes away.
        /// </summary>
        void OnDestroy()
        {
            WebAPI.apimode = WebAPI.MODE.normal;

			TutorialCommand.event_start = null;

        }    
    }
}
