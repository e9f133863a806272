// Stand-in for the native store plug-in's answer (PfNativePlugins.BasicPurchaseResponse): a plain replacement so the game's scripts run outside Unity.
namespace PfNativePlugins
{
	public class BasicPurchaseResponse
	{
		public string result;	// "SUCCESS" or "ERROR"
		public int code;		// error code
	}
}
