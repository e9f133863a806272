/*
 * Plays a rock's down or fade-out animation by setting an animator trigger, and runs the given
 * action once when the rock's AnimatorEvent next fires. Only one end action is held, so a second
 * request before the event replaces the first. Clear drops the pending action without running it.
 */
using UnityEngine;
using Prirerex;
using System;

namespace ValriNex
{
    /// <summary>
    /// 岩のアニメーション
    /// </summary>
    public class RockAnimation
    {
        public RockAnimation(Rock r)
        {
            this.rock = r;
            // The rock's animatorEvent must already exist, which Rock.Initialize ensures before
            // creating this object.
            this.rock.animatorEvent.onEvent += this.OnEvent;
            this.Clear();
        }

        public void Clear()
        {
            this.animationStarted = false;
            this.endAction = null;
        }

        public void Down(System.Action end)
        {
            if (this.animationStarted)
            {
                return;
            }

            this.endAction = end;
            // The end action runs on the next animator event, whatever its name.
            this.rock.animator.SetTrigger("downTrigger");
        }

        public void Hide(System.Action end)
        {
            if (this.animationStarted)
            {
                return;
            }

            this.endAction = end;
            this.rock.animator.SetTrigger("fadeOutTrigger");
        }

        private void OnEvent(string s)
        {
            if (this.endAction != null)
            {
                // The field is cleared before the call, so the action runs only once even if it
                // causes another event.
                var temp = this.endAction;
                this.endAction = null;
                temp();
            }
        }

        private Rock rock;
        private System.Action endAction;
        private bool animationStarted;
    }
}
