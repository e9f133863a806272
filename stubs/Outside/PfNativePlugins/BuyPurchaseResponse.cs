// Stand-in for the native store plug-in's purchase answer (PfNativePlugins.BuyPurchaseResponse): a plain replacement so the game's scripts run outside Unity.
namespace PfNativePlugins
{
	public class BuyPurchaseResponse : BasicPurchaseResponse
	{
		public string response;		// product ids, comma-separated
		public string receipt;
		public string signature;
	}
}
