/*
 * Carries the result of one hit on a crash item to the code that reacts to it: where the hit
 * landed, whether the item survives, how much HP remains as a fraction, and which hit effect to
 * show. The two setters differ only in which collider is overlapped with the item's weak point.
 */
using UnityEngine;
namespace ValriNex
{
    public class CrashItemDamageActionInfo
    {
        public CrashItemDamageActionInfo()
        {
            // Starts empty, so Rock.Damage shows no hit effect unless a setter has copied an ID
            // in.
            hitEffectID = string.Empty;
        }

        public void SetDamageFromFighter(
            FighterFigure fighter, 
            CrashItem crashitem, 
            Damage damage)
        {
            // The hit point is the centre of the overlap between the fighter's weapon box and the
            // item's weak point box.
            hitPosition = ColliderUtil.OverlapCenter(
                fighter.figureWeapon.boxCollider2D,
                crashitem.weakPoint.boxCollider2D);

            isAlive = damage.crashItemInfo.isAlive;
            // The float casts keep the fraction: hp 30 of maxHP 120 gives 0.25, which
            // SkullTowerAnimation maps to State4.
            remainHPRate = ((float)damage.crashItemInfo.hp / (float)damage.crashItemInfo.maxHP);
            hitEffectID = damage.hitEffectID;
        }

        public void SetDamageFromBullet(
            Bullet bullet, 
            CrashItem crashitem, 
            Damage damage)
        {
            isAlive = damage.crashItemInfo.isAlive;

            hitPosition = ColliderUtil.OverlapCenter(
                bullet.boxCollider2D,
                crashitem.weakPoint.boxCollider2D);

            remainHPRate = ((float)damage.crashItemInfo.hp / (float)damage.crashItemInfo.maxHP);
            hitEffectID = damage.hitEffectID;
        }

        public Vector2 hitPosition { get; set; }

        public bool isAlive { get; set; }

        public float remainHPRate { get; set; }

        public string hitEffectID { get; set; }
    }
}
