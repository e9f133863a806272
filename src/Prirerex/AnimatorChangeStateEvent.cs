/*
 * Watches an Animator's current state on every layer and raises onChangeState with the layer index
 * and the old and new state hashes whenever a layer's state changes. Awake records each layer's
 * starting hash in nameHashArray. Update then compares every layer against that record once per
 * frame while the Animator is enabled, and updates the record so each change is reported once.
 */
using System;
using UnityEngine;

namespace Prirerex
{
  [RequireComponent (typeof (Animator))]
  public class AnimatorChangeStateEvent : MonoBehaviour
  {
    Animator mAnimator;
    /// <summary>
    /// Last seen state hash per layer, indexed by layer and sized to layerCount in Awake.
    /// </summary>
    int[] nameHashArray;
    public event Action<int, int, int> onChangeState;
    void Awake()
    {
      mAnimator = gameObject.GetComponent<Animator>();
      nameHashArray = new int[mAnimator.layerCount];
      for (int i = 0; i < mAnimator.layerCount; ++ i)
      {
        nameHashArray[i] = mAnimator.GetCurrentAnimatorStateInfo(i).nameHash;
      }
      // -1 marks that no change is being reported; Update puts real values here only while
      // handlers of onChangeState run.
      stateLayerIndex = -1;
      fromNameHash = -1;
      toNameHash = -1;
    }
    public int stateLayerIndex{ get; set; }
    public int fromNameHash{ get; set; }
    public int toNameHash{ get; set; }
    public Animator animator
    {
      get
      {
        if (mAnimator == null)
        {
          mAnimator = gameObject.GetComponent<Animator>();
        }
        return mAnimator;
      }
    }
    public int nowState
    {
      get
      {
        // Reads layer 0 live from the Animator, not from nameHashArray.
        return animator.GetCurrentAnimatorStateInfo(0).nameHash;
      }
    }
    void Update()
    {
      if (mAnimator.enabled == false) return;
      for (var layerIndex = 0; layerIndex < mAnimator.layerCount; ++ layerIndex)
      {
        var currentStateInfo = mAnimator.GetCurrentAnimatorStateInfo(layerIndex);
        if (nameHashArray[layerIndex] != currentStateInfo.nameHash)
        {
          int prevFrom = fromNameHash;
          int prevTo = toNameHash;
          int prevLayerIndex = stateLayerIndex;
          // Example: if layer 1 moves from hash A to B, handlers get (1, A, B) and can also read
          // these properties. Afterwards the previous values are restored, and layer 1's record
          // becomes B so the same change is not raised again.
          stateLayerIndex = layerIndex;
          fromNameHash = nameHashArray[layerIndex];
          toNameHash = currentStateInfo.nameHash;
          nameHashArray[layerIndex] = currentStateInfo.nameHash;
          if (onChangeState != null)
          {
            onChangeState (layerIndex, fromNameHash, toNameHash);
          }
          fromNameHash = prevFrom;
          toNameHash = prevTo;
          stateLayerIndex = prevLayerIndex;
        }
      }
    }

  }
}
