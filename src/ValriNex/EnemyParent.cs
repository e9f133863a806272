/*
 * Holds enemy figures as children and places each at a given 2D position, with the depth that
 * ItemZPosition gives enemies. It can turn off their animators in one call, and Clear destroys
 * every child.
 */
using UnityEngine;
using System;

using Prirerex;

namespace ValriNex
{
    public class EnemyParent : MonoBehaviour
    {
        void Awake()
        {
        }

        public void AddEnemy(EnemyFigure enemy, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, enemy.gameObject);
            // The position is set after parenting, in world space: x and y come from v and z from
            // the Enemy layer order.
            enemy.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.Enemy));
        }

        /// <summary>
        /// GetComponentsInChildren without an argument skips inactive objects, so animators on
        /// hidden children stay enabled.
        /// </summary>
        public void DisableAnimators() {
            Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
            Array.ForEach(animators, _a => {
                _a.enabled = false;
            });
        }

        public void Clear()
        {
            Util.DestroyAllChildren(gameObject);
        }
    }
}
