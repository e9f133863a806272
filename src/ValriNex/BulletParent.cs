/*
 * Holds bullets as children of this GameObject through Util.AddChildKeepLocalParam, and Clear
 * destroys every child at once.
 */
using UnityEngine;

using Prirerex;

namespace ValriNex
{
    public class BulletParent : MonoBehaviour
    {
        void Awake()
        {
        }

        public void Add(GameObject go)
        {
            Util.AddChildKeepLocalParam(gameObject, go.gameObject);
        }

        public void Clear()
        {
            Util.DestroyAllChildren(gameObject);
        }
    }
}
