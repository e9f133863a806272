using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class ServiceEvent
	{
		public event System.Action onServiceEnd;



		/// <summary>
		/// クリアする
		/// </summary>
		public void Clear()
		{
			// Removes every subscriber, so handlers must be added again for each stage after
			// Clear.
			onServiceEnd = null;
		}



		/// <summary>
		/// ゲームの終了をする
		/// </summary>
		public void InvokeServiceEnd()
		{
			// Nothing happens when there are no subscribers.
			if ( onServiceEnd != null )
				onServiceEnd();
		}
	} // ServiceEvent
} // ValriNex
