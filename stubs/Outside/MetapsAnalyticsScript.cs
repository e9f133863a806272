// Stand-in for the analytics SDK's script (MetapsAnalyticsScript): inert, nothing is sent anywhere, so the game's scripts run outside Unity.
using UnityEngine;

public class MetapsAnalyticsScript : MonoBehaviour
{
	/// <summary>
	/// Only logs the purchase it is told about.
	/// </summary>
	public static void TrackPurchase(string productId, int price, string currencyCode)
	{
		Debug.Log(string.Format("[Analytics stand-in] purchase {0} {1} {2}", productId, price, currencyCode));
	}
}
