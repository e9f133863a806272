/*
 * Holds body objects as children, places each at a 2D point with the Uru depth from ItemZPosition,
 * can disable their animators and destroys all of them in Clear.
 */
using UnityEngine;
using System;

using Prirerex;

namespace ValriNex
{
    public class UruBodyParent : MonoBehaviour
    {
        void Awake()
        {
        }
        
        public void AddUruBody(UruBody urubody, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, urubody.gameObject);
            // Set after parenting and in world coordinates, so the parent's offset does not move
            // the point.
            urubody.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.Uru));
        }

        public void Clear()
        {
            Util.DestroyAllChildren(gameObject);
        }

        public void DisableAnimators() {
            // Only active children are found by the default GetComponentsInChildren, so hidden
            // bodies keep their animators running.
            Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
            Array.ForEach(animators, _a => {
                _a.enabled = false;
            });
        }
    }
}
