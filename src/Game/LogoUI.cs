/*
 * Root component of the logo scene: it starts the task system with LogoTask and runs the logo
 * animation. Awake initializes Root and prepares two fade groups, with the UI visible and the logo
 * hidden. Start then reports the finished scene load back to Root. Show and Hide share one
 * FrameCoroutine, so starting either cancels the other, and each calls end once its timed waits
 * finish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    public class LogoUI : MonoBehaviour
    {
        private FadeSetActive goUIFade;
        private FadeSetActive goLogoFade;
        private FrameCoroutine frameCoroutine;
        
        public float logoFadeDuration = 0.5f;
        public float logoShowDuration = 2.0f;
        public float uiFadeDuration = 0.5f;

        void Awake()
        {
            // Root is initialized here with LogoTask, so loading this scene starts the task flow.
            Root.Initialize(typeof(LogoTask));

            frameCoroutine = new FrameCoroutine();

            GameObject boxui = Util.Find(gameObject, "UI", true);
            goUIFade = FadeSetActive.Get(boxui);
            goUIFade.SetActive(true);

            boxui = Util.Find(gameObject, "Logo", true);
            goLogoFade = FadeSetActive.Get(boxui);
            // Deactivated directly instead of through SetActive on the fade, so the logo is hidden
            // from the first frame without a fade-out.
            goLogoFade.gameObject.SetActive(false);
        }

        void Start()
        {
            // Called in Start, after Awake has set up both fades, so the LogoUI handed to LogoTask
            // is ready to use.
            Root.Get().InvokeSceneLoadEnd(this);
        }

        void OnDestroy()
        {
            if(frameCoroutine != null)
                frameCoroutine.Clear();
        }

        public void Show(Action end)
        {
            // Any running Show or Hide is dropped, so only one sequence drives the fades at a
            // time.
            frameCoroutine.Clear();
            frameCoroutine.Start(ShowCoroutine(end));
        }

        public void Hide(Action end)
        {
            frameCoroutine.Clear();
            frameCoroutine.Start(HideCoroutine(end));
        }

        IEnumerator ShowCoroutine(Action end)
        {
            goLogoFade.duration = logoFadeDuration;
            goLogoFade.SetActive(true);

            float t = 0.0f;
            // Waits through the fade-in plus the hold; with the defaults, 0.5 + 2.0 = 2.5 s, and
            // the fade-out below adds 0.5 s, so end runs about 3.0 s after Show.
            while(t < logoFadeDuration + logoShowDuration)
            {
                t += Time.deltaTime;
                yield return 0;
            }

            goLogoFade.duration = logoFadeDuration;
            goLogoFade.SetActive(false);

            t = 0.0f;
            while(t < logoFadeDuration)
            {
                t += Time.deltaTime;
                yield return 0;
            }

            if(end != null) end();
        }

        IEnumerator HideCoroutine(Action end)
        {
            goUIFade.duration = uiFadeDuration;
            goUIFade.SetActive(false);

            float t = 0.0f;
            while(t < uiFadeDuration)
            {
                t += Time.deltaTime;
                yield return 0;
            }

            // end is cleared after it runs, so it is never invoked twice from this coroutine.
            if(end != null) { end(); end = null; }
        }
    }
}
