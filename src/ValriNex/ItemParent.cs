/*
 * Places stage items of many kinds as children of this GameObject. Each Add method parents its
 * item with Util.AddChildKeepLocalParam, then sets its world position from the given 2D point. The
 * z comes from ItemZPosition.CalcZ for that item's ItemZType, so each kind draws at its own depth.
 * Clear destroys every child, and DisableAnimators stops the active animators below.
 */
using UnityEngine;
using System;

using Prirerex;

namespace ValriNex
{
    public class ItemParent : MonoBehaviour
    {
        void Awake()
        {
        }
        

        /// <summary>
        /// Position is set after parenting and in world space, so the parent's transform does not
        /// shift the point; z comes from the touch circle's depth type.
        /// </summary>
        public void AddUruBodyTouchCircle(TouchCircle circle, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, circle.gameObject);
            circle.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.UruTouchCircle));
        }

        public void AddRock(Rock rock, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, rock.gameObject);
            rock.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.Rock));
        }

        /// <summary>
        /// A SkullTower goes in as a crash item and takes the CrashItem depth.
        /// </summary>
        public void AddCrashItem(SkullTower crashitem, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, crashitem.gameObject);
            crashitem.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.CrashItem));
        }

        /// <summary>
        /// A Skull is placed at the Skull depth.
        /// </summary>
        public void AddSkull(Skull treasurebox, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, treasurebox.gameObject);
            treasurebox.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.Skull));
        }
        
        public void AddExtendTimeItem(ExtendTimeItem extendtime, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, extendtime.gameObject);
            extendtime.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.ExtendTimeItem));
        }
        
        /// <summary>
        /// Enemy heads use their own EnemyHead depth, not the Enemy depth that EnemyParent uses.
        /// </summary>
        public void AddEnemyHead(EnemyHead enemyhead, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, enemyhead.gameObject);
            enemyhead.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.EnemyHead));
        }
        
        public void AddMagic(Magic magic, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, magic.gameObject);
            magic.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.Magic));
        }
        
        /// <summary>
        /// Beams take no position: x and y are set to 0 and only the depth varies.
        /// </summary>
        public void AddBeam(Beam beam)
        {
            Util.AddChildKeepLocalParam(gameObject, beam.gameObject);
            beam.transform.position = new Vector3(0f, 0f, ItemZPosition.CalcZ(ItemZType.Beam));
        }

        /// <summary>
        /// The goal gate, like each item above, is placed at v with its own depth type.
        /// </summary>
        public void AddGoalGate(GoalGate gate, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, gate.gameObject);
            gate.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.GoalGate));
        }

        public void AddPrayerCapsule(PrayerCapsule capsule, Vector2 v)
        {
            Util.AddChildKeepLocalParam(gameObject, capsule.gameObject);
            capsule.transform.position = new Vector3(v.x, v.y, ItemZPosition.CalcZ(ItemZType.PrayerCapsule));
        }

        /// <summary>
        /// Destroys every child, whatever kind of item it is.
        /// </summary>
        public void Clear()
        {
            Util.DestroyAllChildren(gameObject);
        }

        /// <summary>
        /// Inactive children are skipped by the default GetComponentsInChildren, so their animators
        /// stay enabled.
        /// </summary>
        public void DisableAnimators() {
            Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
            Array.ForEach(animators, _a => {
                _a.enabled = false;
            });
        }
    }
}
