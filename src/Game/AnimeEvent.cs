/*
 * Passes an animation event's string to onEvent when a handler is set.
 */
using UnityEngine;
using System;

namespace Game {
	//アニメーションイベント呼び出し補助
	public class AnimeEvent : MonoBehaviour {
		public Action<string> onEvent;
		
		public void Event( string str ) {
			if( onEvent != null ) {
				onEvent( str );
			}
		}
	}
}
