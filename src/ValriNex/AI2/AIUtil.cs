/*
 * Orders fighter plugs by squared distance to a point, which ranks them as true distance would.
 * NearestFighterPlug returns the first, or default when none exist.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prirerex;

namespace ValriNex.AI2
{
	public static class AIUtil
	{
		public static IEnumerable<FighterPlug> NearFighterPlugs(UnityEngine.Vector2 p)
		{
			return PlugCtl.Get().fighterPlugSet.OrderBy(_plug=>(p - _plug.bodyPosition).sqrMagnitude);
		}

		public static FighterPlug NearestFighterPlug(UnityEngine.Vector2 p)
		{
			return NearFighterPlugs(p).FirstOrDefault();
		}
	}
}
