/*
 * Forwards a received string to onEvent subscribers, not directly but from the callback handed to
 * waitTimer.Start with a count of 1.
 */
using System;
using UnityEngine;

namespace Prirerex
{
  [RequireComponent (typeof (Animator))]
  public class AnimatorEvent : MonoBehaviour
  {
    WaitTimerFrame waitTimer; 
    public event Action<string> onEvent;
    void Awake()
    {
      waitTimer = new WaitTimerFrame ();
    }
    void OnDestroy()
    {
      if (waitTimer != null)
      {
        // Clears whatever waitTimer still holds when the component is destroyed.
        waitTimer.Clear ();
      }
    }
    public Animator animator
    {
      get
      {
        if (mAnimator == null)
        {
          mAnimator = Util.GetComponent<Animator> (gameObject, true);
        }
        return mAnimator;
      }
    }
    Animator mAnimator;
    public void _OnAnimatorEvent_(string str)
    {
      waitTimer.Start (1,(int _n)=>{
        if(onEvent != null)
        {
          onEvent(str);
        }
      }
      );
    }

  }
}
