/*
 * Task node for the logo screen. OnReady loads the Logo scene additively and finishes readying
 * only when the scene hands back its LogoUI. When the node becomes current, it plays the logo
 * sequence and then makes the sibling TitleTask current. Closing waits for the UI to hide, and
 * exit destroys the scene object.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    public class LogoTask : TaskNode
    {
        LogoUI logoUI;

        public LogoTask() {}

        public override void OnReady(TaskTransitionInfo info)
        {
            // ReadyEnd is called only inside the load callback, so readying lasts until the scene
            // has loaded and delivered its LogoUI.
            Root.Get().SceneLoad<LogoUI>( Root.SceneType.Logo,
                                            (LogoUI _ui) => 
                                            {
                                                logoUI = _ui;
                                                
                                                ReadyEnd();
                                            },
                                            SceneLoader.LoadType.Additive
                                        );
        }

        public override void OnSwitched(TaskTransitionInfo info)
        {
            logoUI.Show(() => {
                                // Control passes to the sibling TitleTask only after Show's whole
                                // sequence has run.
                                this.GetSibling<TitleTask>(true).SetCurrent(null);
                               });
        }

        public override void OnClosing(TaskTransitionInfo info)
        {
            logoUI.Hide(() => { ClosingEnd(); });
        }

        public override void OnExit(TaskTransitionInfo info)
        {
            // The null check lets exit run even if the scene never delivered a LogoUI, and
            // prevents a second Destroy.
            if(logoUI != null)
            {
                GameObject.Destroy(logoUI.gameObject);
                logoUI = null;
            }
        }

    }
}
