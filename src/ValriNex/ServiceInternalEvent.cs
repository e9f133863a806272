using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// サービス内部イベント
	/// </summary>
	public class ServiceInternalEvent
	{
		/// <summary>
		/// Called from Service.Clear; it holds no state to reset.
		/// </summary>
		public void Clear()
		{
		}
	} // ServiceInternalEvent
}
