/*
 * Four-state show and hide controller for a panel driven by tweens. Show and Hide call the end
 * action at once when already in the target state, add it to the pending actions when that same
 * transition is already playing, and otherwise start the transition. Pending actions run when the
 * tween completes, or early when the opposite transition interrupts it.
 */
using System;

namespace ValriNex
{
    public class HudUruScoreBase : UnityEngine.MonoBehaviour
    {
        private enum AnimState
        {
            Hided,
            Showed,
            ShowAnim,
            HideAnim
        }

        private AnimState animState;
        private Action animEndAction;
        private Prirerex.InvokeTweeners invokeTweeners;
        
        private void Start()
        {
            invokeTweeners = gameObject.AddComponent<Prirerex.InvokeTweeners>();
            
            animState = AnimState.Hided;
            invokeTweeners.ResetToBeginning();
            // The panel begins inactive with its tweens at their start, matching the Hided state.
            gameObject.SetActive(false);
        }
        
        public void Show(Action end)
        {
            if (animState == AnimState.Showed) {
                if (end != null) {
                    end();
                }
                return;
            }

            if (animState == AnimState.ShowAnim) {
                if (end != null) {
                    animEndAction += end;
                }
                return;
            }

            // Actions waiting on an interrupted hide run now, before this show's action is queued,
            // so the two sets are never mixed.
            InvokeAnimEndAction();
            animEndAction += end;

            animState = AnimState.ShowAnim;
            gameObject.SetActive(true);
            invokeTweeners.PlayFoward(() => {
                animState = AnimState.Showed;
                InvokeAnimEndAction();
            });
        }
        
        public void Hide(Action end)
        {
            if (animState == AnimState.Hided) {
                if (end != null) {
                    end();
                }
                return;
            }
            
            if (animState == AnimState.HideAnim) {
                if (end != null) {
                    animEndAction += end;
                }
                return;
            }

            InvokeAnimEndAction();
            animEndAction += end;
            
            animState = AnimState.HideAnim;
            invokeTweeners.PlayReverse(() => {
                gameObject.SetActive(false);
                animState = AnimState.Hided;
                InvokeAnimEndAction();
            });
        }

        private void InvokeAnimEndAction()
        {
            if (animEndAction != null) {
                // The list is detached before it runs, so an action that calls Show or Hide queues
                // into a fresh list and nothing runs twice.
                var tmp = animEndAction;
                animEndAction = null;
                tmp();
            }
        }
    }
}
