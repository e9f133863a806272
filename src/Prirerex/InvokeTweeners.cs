/*
 * Drives every UITweener on the same GameObject as one group and calls an optional action once all
 * of them have finished. Awake collects and disables the tweeners and hooks OnFinished to each
 * one. PlayFoward or PlayReverse sets startTweenerCount to the tweener count and stores endAction.
 * Each finish decrements the count, and reaching zero triggers endAction. Stop and Skip zero the
 * count without calling endAction.
 */
using UnityEngine;

using System;

namespace Prirerex
{
  [AddComponentMenu("Talvevio/InvokeTweeners")]
  public class InvokeTweeners : MonoBehaviour
  {
    void Awake()
    {
      startTweenerCount = 0;
      tweeners = gameObject.GetComponents<UITweener> ();
      foreach(var t in tweeners)
      {
        t.enabled = false;
        t.AddOnFinished(OnFinished);
      }
    }
    public UITweener[] tweeners
    {
      get;
      private set;
    }
    public void ResetToBeginning()
    {
      if (tweeners == null) return;
      startTweenerCount = 0;
      Array.ForEach (tweeners, _p=>{
        // A PingPong tweener left running with negative amountPerDelta is toggled before the
        // reset, so the next play starts from the forward direction.
        if(_p.style == UITweener.Style.PingPong && _p.amountPerDelta < 0f)
        {
          _p.Toggle ();
        }
        _p.ResetToBeginning ();

        _p.enabled = false;
      }
        );
    }
    public void PlayFoward(Action end=null)
    {
      // With no tweeners the end action runs at once, because no OnFinished would ever arrive.
      if (tweeners == null || tweeners.Length <= 0)
      {
        if (end != null)
        {
          end ();
        }
        return;
      }
      startTweenerCount = 0;
      this.endAction = end;
      Array.ForEach (tweeners, _p=>{

        ++startTweenerCount;
        _p.PlayForward ();
      }
        );
    }
    public void PlayReverse(Action end=null)
    {
      if (tweeners == null || tweeners.Length <= 0)
      {
        if (end != null)
        {
          end ();
        }
        return;
      }
      startTweenerCount = 0;
      this.endAction = end;
      Array.ForEach (tweeners, _p=>{

        ++startTweenerCount;
        _p.PlayReverse ();
      }
        );
    }
    public void Skip()
    {
      startTweenerCount = 0;
      Array.ForEach (tweeners, _p=>{

        _p.enabled = false;
        _p.ResetToBeginning ();
        // Jumps to the end of the current direction: factor 0 for a tweener with negative
        // amountPerDelta and 1 otherwise, then samples that pose.
        _p.tweenFactor = (_p.amountPerDelta < 0f) ? 0f : 1f;
        _p.Sample (_p.tweenFactor, false);
      }
        );
    }
    public void Stop()
    {
      startTweenerCount = 0;
      Array.ForEach (tweeners, _p=>{
        _p.enabled = false;
      }
        );
    }
    void OnFinished()
    {
      // A finish that arrives after Stop, Skip or a reset has zeroed the count is logged and
      // ignored.
      if (startTweenerCount <= 0)
      {
        Log.Warning ("startTweener Play Finished Error");
        return;
      }
      startTweenerCount--;
      if (startTweenerCount == 0)
      {
        if(endAction != null)
        {
          // endAction is cleared before it runs, so it fires once and may start a new play that
          // stores its own action.
          var end = endAction;
          endAction = null;
          end ();
        }
      }
    }
    System.Action endAction;
    public bool nowAnimation
    {
      get
      {
        return startTweenerCount > 0;
      }
    }
    int startTweenerCount;
  }
}
