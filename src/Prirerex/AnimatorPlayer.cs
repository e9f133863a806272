/*
 * Plays one named state on layer 0 of an Animator and reports when a non-looping state has
 * finished. Awake disables both the Animator and this component, so the Animator only advances
 * between Play and Stop. Play restarts the state from playStartNormalizedTime, and Update polls it
 * each frame. Skip jumps a non-looping state to its end without raising onFinished.
 */
using System;
using UnityEngine;

namespace Prirerex
{
  [RequireComponent (typeof (Animator))]
  public class AnimatorPlayer : MonoBehaviour
  {
    public Animator animator
    {
      get;
      private set;
    }
    public string playStateName
    {
      get;
      set;
    }
    public float speed
    {
      get
      {
        return animator.speed;
      }
      set
      {
        animator.speed = value;
      }
    }
    public float playStartNormalizedTime
    {
      get;
      set;
    }
    public bool nowPlaying
    {
      get;
      private set;
    }
    WaitTimerFrame waitTimerFrame;
    public event Action<AnimatorPlayer> onFinished;
    void Awake()
    {
      animator = Util.GetComponent<Animator> (gameObject, true);
      playStateName = string.Empty;
      nowPlaying = false;
      enabled = false;
      playStartNormalizedTime = 0f;
      animator.enabled = false;
      waitTimerFrame = new WaitTimerFrame ();
    }
    public void Play()
    {
      // Play is refused with a warning when the object is inactive in the hierarchy, and nothing
      // is stopped or started in that case.
      if (gameObject.activeInHierarchy == false)
      {
        Log.Warning("{0}はactiveでないため再生できません。", Util.GetHierarchyPath(gameObject));
        return;
      }
      Stop ();
      PlayInternal ();
    }
    public void Stop()
    {
      if (nowPlaying == false)
      {
        return;
      }
      animator.enabled = false;
      enabled = false;
      nowPlaying = false;
      waitTimerFrame.Clear ();
    }
    public void Skip()
    {
      if (nowPlaying == false)
      {
        return;
      }
      AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
      if (info.loop == true)
      {
        Stop ();
      }
      else
      {
        // Remaining seconds of the state: with length 2 and normalizedTime 0.25, time is 2 - 0.5 =
        // 1.5, and Update(1.5) advances the Animator to the end before Stop.
        float time = info.length - info.normalizedTime * info.length;
        animator.Update (time);
        Stop ();
      }
    }
    void Update()
    {
      AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
      // Looping states never finish here; they end only through Stop or Skip. onFinished is raised
      // after Stop, so handlers see nowPlaying false and may call Play again.
      if (info.loop == false && info.normalizedTime >= 1f)
      {
        Stop ();
        if (onFinished != null)
        {
          onFinished (this);
        }
      }
    }
    void PlayInternal()
    {
      nowPlaying = true;
      animator.enabled = true;
      animator.Play (playStateName, 0, playStartNormalizedTime);
      //ここで強制的にUpdateの呼び出し。最初の予期しないUpdateを呼ばないように
      animator.Update (0f);

      // Enabling this component last starts the per-frame finish check only after the new state
      // has been applied.
      enabled = true;
    }
  }
}
