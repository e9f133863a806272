/*
 * Base weapon component; each concrete weapon must expose its BoxCollider2D, which Figure uses for
 * its overlap check.
 */
using UnityEngine;

namespace ValriNex
{
	using Prirerex;
	

	public abstract class FigureWeapon : MonoBehaviour
	{
		public abstract BoxCollider2D boxCollider2D {
			get;
		}
	}

}
