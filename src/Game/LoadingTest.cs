/*
 * Debug harness that drives a LoadingUI on its own GameObject through on-screen buttons, so fades,
 * item display and the progress bar can be tried without the game flow. It does nothing when
 * either game root is already initialized or enableTest is false. Each progress button records the
 * bar's current value and the time, then installs a function that lerps to the target over
 * progressDuration seconds.
 */
using UnityEngine;
using System;
using Prirerex;

namespace Game
{
    public class LoadingTest : MonoBehaviour
    {
        static public bool enableTest = true;

        private DebugGUI debugGUI;
        private LoadingUI loadingUI;

        private FrameCoroutine frameCoroutine;

        void Awake()
        {
            // Returning here skips every button, so the component does nothing during normal game
            // startup.
            if(Root.isInitialized || ValriNex.ActionPartRoot.isInitialized || !enableTest) return;

            frameCoroutine = new FrameCoroutine();
            
            debugGUI    = gameObject.AddComponent<DebugGUI>();
            // The true argument is passed so the LoadingUI comes from this same GameObject.
            loadingUI   = Util.GetComponent<LoadingUI>(gameObject, true);

            debugGUI.AddButton("FadeIn", () => {
                loadingUI.FadeIn(() => {});
                
                });
            debugGUI.AddButton("FadeOut", () => { 
                loadingUI.FadeOut(() => {
                    
                    }
                );
            } );

            debugGUI.AddButton("ShowItems", () => { 
                loadingUI.ShowItems(); 
                } );
            debugGUI.AddButton("Hidetems", () => { 
                loadingUI.Hidetems(() => {}); 
                } );

            debugGUI.AddButton("ProgressVisible true", () => { 
                loadingUI.ProgressVisible(true); 
                } );
            debugGUI.AddButton("ProgressVisible false", () => { loadingUI.ProgressVisible(false); } );

            // Time restarts at zero and the start is the bar's current value, so the animation
            // runs from wherever the bar is now.
            debugGUI.AddButton("Progress 1.0f", () => {
                progressTime = 0f;
                targetValue = 1.0f;
                startValue = loadingUI.progress;
                loadingUI.SetProgressUpdateFunction(ProgressUpdateFunction);
            });

            debugGUI.AddButton("Progress 0.0f", () => {
                progressTime = 0f;
                targetValue = 0.0f;
                startValue = loadingUI.progress;
                loadingUI.SetProgressUpdateFunction(ProgressUpdateFunction);
            });

        }

        public float progressDuration = 1.0f;
        public float targetValue;
        public float startValue;
        public float progressTime;


        /// <summary>
        /// Mathf.Lerp clamps its t to 0..1, so after progressDuration the bar rests on the target;
        /// for example, start 0.2, target 1.0 and duration 1.0 give 0.6 after 0.5 s.
        /// </summary>
        private float ProgressUpdateFunction()
        {
            progressTime += Time.deltaTime;
            return Mathf.Lerp(startValue, targetValue, progressTime / progressDuration); 
        }
    }
}
