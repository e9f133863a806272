// Stand-in for the game's HTTP server: one user it keeps in memory (created at /user/create/*, found again by its login key).
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public class ServerUser
	{
		/// <summary>
		/// The login key is the pair of the device's uuid and the user's unique name.
		/// </summary>
		public string uuid;
		public string user_unique_name;
		/// <summary>
		/// The portal's user id of a portal login; empty for device users.
		/// </summary>
		public string dmm_id = string.Empty;
		public string user_name;
		public int tutorial_no;
		public int is_gacha;

		/// <summary>
		/// The session of the last login; empty until the user logs in.
		/// </summary>
		public string session_key = string.Empty;
		/// <summary>
		/// The key this user's later requests are encrypted with (handed out at login).
		/// </summary>
		public string common_key = string.Empty;

		public string pass_code;
		public string friendcode;
		public bool friendcode_entered;

		/// <summary>
		/// /user/info of this user (made from data/user_info.json when the user is created).
		/// </summary>
		public JObject info;

		/// <summary>
		/// Purchases made (rows of /payment/history), their receipts (or payment ids) and the
		/// reservations not yet executed (sku id -> article).
		/// </summary>
		public JArray payment_list = new JArray();
		public System.Collections.Generic.List<string> receipts = new System.Collections.Generic.List<string>();
		public JObject reservations = new JObject();

		/// <summary>
		/// This user's own warriors, prayers, parties, presets and pregnancies (list name -> rows),
		/// each made from its data file on first use and changed by the execute calls.
		/// </summary>
		public JObject lists = new JObject();
	}
}
