/*
 * Moves a prayer item between its normal parent and an expanded parent with a short animation.
 * MoveTo reparents the object at once. A coroutine then eases its local position to zero and its
 * scale to one over AnimationTime, snaps to the exact values and calls the end action. The normal
 * parent is the parent the object has in Awake; the caller must set expandParentGameObject before
 * MoveToExpand.
 */
using UnityEngine;
using System.Collections;
using System;

namespace ValriNex
{
	/// <summary>
	/// パーティ編成画面で祈りアイテムを移動するコンポーネント
	/// </summary>
    public class PartyPrayerItemMove : MonoBehaviour
    {
        const float AnimationTime = 0.2f;

        Prirerex.FrameCoroutine frameCoroutine;

        System.Action endAction;

        public GameObject normalParentGamebject { get; set; }

        public GameObject expandParentGameObject { get; set; }
		
		public PartyPrayerItemMove()        {
        }

        void Awake()
        {
            frameCoroutine = new Prirerex.FrameCoroutine();
            normalParentGamebject = base.transform.parent.gameObject;
        }

        void OnDestroy()
        {           
            if (frameCoroutine != null)
            {
                frameCoroutine.Clear();
            }
        }
        
        public bool MoveToExpand(System.Action endaction)
        {
            Prirerex.Log.Assert(expandParentGameObject != null, "Failure MoveToExpand");
            return MoveTo(expandParentGameObject, endaction);
        }
        
        public bool MoveToNormal(System.Action endaction)
        {
            Prirerex.Log.Assert(normalParentGamebject != null, "Failure MoveToNormal");
            return MoveTo(normalParentGamebject, endaction);
        }

        public bool MoveTo(GameObject parentobject, System.Action endaction)
        {
            // Returns false when the object is already under that parent, and then the end action
            // is never called.
            if (base.transform.parent.gameObject == parentobject)
            {
                return false;
            }

            // Unity's parent setter keeps the world position, so the new local position is the
            // offset from the new parent and the item slides over from where it was.
            base.transform.parent = parentobject.transform;

            // Stops any move in progress before starting the new one.
            frameCoroutine.Clear();

            frameCoroutine.Start(MoveCoroutine(endaction));
            return true;
        }

        IEnumerator MoveCoroutine(System.Action endaction)
        {
            float progress_time = 0.0f;

            Vector3 localposition1 = base.transform.localPosition;
            Vector3 localscale1 = base.transform.localScale;

            while(progress_time < AnimationTime)
            {
                progress_time += Time.deltaTime;
                base.transform.localPosition = LerpVector3(localposition1, Vector3.zero, progress_time / AnimationTime);
                base.transform.localScale = LerpVector3(localscale1, Vector3.one, progress_time / AnimationTime);
                yield return 0;
            }

            // Snaps to the exact values, because the last frame's fraction can pass 1.
            base.transform.localPosition = Vector3.zero;
            base.transform.localScale = Vector3.one;

            if (endaction != null)
            {
                endaction();
            }
        }

        Vector3 LerpVector3(Vector3 from, Vector3 to, float t)
        {
            Vector3 vec;
            vec.x = Prirerex.LerpEaseIn.Calc(from.x, to.x, t);
            vec.y = Prirerex.LerpEaseIn.Calc(from.y, to.y, t);
            vec.z = Prirerex.LerpEaseIn.Calc(from.z, to.z, t);

            return vec;
        }
    }
}
