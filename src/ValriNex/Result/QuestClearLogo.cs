/*
 * Plays the clear-logo animation by activating its animator object, and calls the stored end
 * action once when the animator raises an event.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;

namespace ValriNex.Result {
  public class QuestClearLogo : MonoBehaviour {
    Animator animator;
    AnimatorEvent animatorEvent;

    Action endAction;

    void Awake() {
      animator = Util.FindAndGetComponent<Animator>(gameObject, "AnimClearLogo", ErrorCheck.EXIST);
      animatorEvent = Util.FindAndGetComponent<AnimatorEvent>(gameObject, "AnimClearLogo", ErrorCheck.EXIST);
      animatorEvent.onEvent += OnEvent;
      // Kept inactive until StartAnimation, so the animation begins only when requested.
      animator.gameObject.SetActive(false);
    }

    public void StartAnimation(Action endaction) {
      endAction = endaction;
      animator.gameObject.SetActive(true);
    }

    private void OnEvent(string str) {
      if(endAction != null) {
        endAction();
        // Clearing the action means later animator events do nothing until the next
        // StartAnimation.
        endAction = null;
      }
    }
  }
}
