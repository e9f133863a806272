/*
 * Holds layer names as string constants and turns three of them into layer indices on first
 * request. Each index is cached in a static field where -1 means not yet looked up.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public static class ActionLayer{
		
		public const string ActionGroundHit = "Action Ground Hit";
		
		public const string Action = "Action";
		
		public const string ActionGround = "Action Ground";

		public const string Action2D = "Action 2D";
		
		public const string ActionAllHit = "Action All Hit";

		static int mActionGroundHitLayer = -1;
		public static int actionGroundHitLayer{
			get{
				// If Util.NameToLayer itself returns -1, the sentinel stays in place and the
				// lookup runs again on every access.
				if(mActionGroundHitLayer == -1){
					mActionGroundHitLayer = Util.NameToLayer(ActionGroundHit);
				}
				return mActionGroundHitLayer;
			}
		}

		static int mActionLayer = -1;
		public static int actionLayer{
			get{
				if(mActionLayer == -1){
					mActionLayer = Util.NameToLayer(Action);
				}
				return mActionLayer;
			}
		}

		static int mActionGroundLayer = -1;
		public static int actionGroundLayer{
			get{
				if(mActionGroundLayer == -1){
					mActionGroundLayer = Util.NameToLayer(ActionGround);
				}
				return mActionGroundLayer;
			}
		}
	}
}
