/*
 * Carries the outcome of one hit to a figure's action states: whether the figure survives, whether
 * it is knocked back, which hit effect to show, what kind of source caused it, where the hit
 * landed and where the attacker stood. One Set method per source fills the fields from a Damage
 * result and the objects involved. FigureActionController.Damage hands the object to the damage
 * states, and DamageNormal reads blowUp, attackPosition and isAlive from it.
 */
using UnityEngine;

namespace ValriNex
{
	public class DamageActionInfo
	{	
		public bool isAlive { get; private set; }
		/// <summary>
		/// Knock-back flag. The source-based Set methods copy it from the damage's zeroShield,
		/// except the magic, time-up and marsh setters, which always set it false.
		/// </summary>
		public bool blowUp { get; private set; }
		public string hitEffectID { get; private set; }
		public DamageType damageType { get; private set; }
		public Vector2 hitPosition { get; private set; }
		public Vector2 attackPosition { get; private set; }
		public bool kneeling { get; private set; }
		public enum DamageType
		{
			FromFigure,
			FromBullet,
			FromBeam,
			FromMagic,
			FromTimeUp,
			FromCrashItem,
			FromMarsh,
		}

		
		public DamageActionInfo()
		{
			
		}
		/// <summary>
		/// The hit point is the centre of the overlap between the attacker's weapon box and the
		/// victim's weak-point box.
		/// </summary>
		public void SetDamageFromFigure(Figure attackfig ,Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			blowUp = damage.zeroShield;
			damageType = DamageType.FromFigure;
			hitPosition = ColliderUtil.OverlapCenter(attackfig.figureWeapon.boxCollider2D, damagefig.weakPoint.boxCollider2D);
			attackPosition = attackfig.bodyPosition;
			kneeling = damage.kneeling;
		}
		public void SetDamageFromBullet(Bullet attackbullet ,Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			blowUp = damage.zeroShield;
			damageType = DamageType.FromBullet;
			kneeling = damage.kneeling;
			hitPosition = ColliderUtil.OverlapCenter(attackbullet.boxCollider2D, damagefig.weakPoint.boxCollider2D);
			attackPosition = attackbullet.bodyPosition;
		}
		/// <summary>
		/// Beams take the victim's body position as the hit point, and this setter always sets
		/// kneeling false.
		/// </summary>
		public void SetDamageFromBeam(Beam attackbeam ,Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			blowUp = damage.zeroShield;
			damageType = DamageType.FromBeam;
			kneeling = false;
			hitPosition = damagefig.bodyPosition;
			attackPosition = attackbeam.bodyPosition;
		}
		public void SetDamageFromCrashItem(CrashItem crashitem ,Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			blowUp = damage.zeroShield;
			damageType = DamageType.FromCrashItem;
			kneeling = damage.kneeling;
			hitPosition = ColliderUtil.OverlapCenter(crashitem.crashItemWeapon.boxCollider2D, damagefig.weakPoint.boxCollider2D);
			attackPosition = crashitem.bodyPosition;
		}
		public void SetDamageFromMagic(Magic magic ,Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			kneeling = damage.kneeling;
			blowUp = false;
			damageType = DamageType.FromMagic;
			hitPosition = (Vector2)(damagefig.featureReceivers.receiverTop.transform.position);
			attackPosition = magic.bodyPosition;
		}
		/// <summary>
		/// Time-up damage has no attacker, so both positions are the victim's own body position.
		/// </summary>
		public void SetDamageFromTimeUp(Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			blowUp = false;
			damageType = DamageType.FromTimeUp;
			hitPosition = damagefig.bodyPosition;
			attackPosition = damagefig.bodyPosition;
			kneeling = damage.kneeling;
		}
		/// <summary>
		/// Same as time-up apart from the damage type.
		/// </summary>
		public void SetDamageFromMarsh(Figure damagefig ,Damage damage)
		{
			isAlive = damage.isAlive;
			hitEffectID = damage.hitEffectID;
			blowUp = false;
			damageType = DamageType.FromMarsh;
			hitPosition = damagefig.bodyPosition;
			attackPosition = damagefig.bodyPosition;
			kneeling = damage.kneeling;
		}
		/// <summary>
		/// Sets the fields directly without a Damage result, and hitEffectID keeps whatever value
		/// it held before.
		/// </summary>
		public void SetDamageManual(bool isalive = true, bool blowup = false, bool knee = false, DamageType damagetype = DamageType.FromFigure, Vector2 hitpos = default(Vector2), Vector2 attackpos = default(Vector2))
		{
			isAlive = isalive;
			blowUp = blowup;
			damageType = damagetype;
			hitPosition = hitpos;
			attackPosition = attackpos;
			kneeling = knee;
		}
	}
}
