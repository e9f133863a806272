/*
 * Keeps field effects as inactive children: AddReadyList parents an effect and turns it off until
 * it is used, and Clear destroys every child.
 */
using UnityEngine;

using Prirerex;

namespace ValriNex
{
    public class EffectParent : MonoBehaviour
    {
        void Awake()
        {
        }
       
        public void Clear()
        {
            Util.DestroyAllChildren(gameObject);
        }

        public void AddReadyList(FieldEffect effect)
        {
            Util.AddChildKeepLocalParam (gameObject, effect.gameObject);
            
            effect.gameObject.SetActive (false);
        }
    }
}
