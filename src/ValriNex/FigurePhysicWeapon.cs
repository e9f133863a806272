/*
 * An abstract FigureWeapon subtype with no members of its own; concrete subclasses still supply
 * boxCollider2D.
 */
using UnityEngine;

namespace ValriNex
{
	using Prirerex;
	
	

	public abstract class FigurePhysicWeapon : FigureWeapon
	{
		protected FigurePhysicWeapon()
		{
		}
	}

}
