/*
 * Decides whether the usage policy must be agreed to and shows it when needed. Ready downloads the
 * text from URL list entry 200, strips a leading BOM and compares its SHA-256 hash with the hash
 * saved at the last agreement. ShowConfirmDialog relies on that result, so it must run after
 * Ready's callback. A failed or empty download shows a Retry dialog that reloads until text
 * arrives.
 */
using Prirerex;

namespace Game
{
	public class UserPolicyController
	{
		public bool needShowConfirmDialog { get; private set; }
		private Prirerex.DialogParent dialogParent;
		private UserPolicyDialog userPolicyDialog = null;
		private MessageDialog messageDialog;
		private WWWLoader wwwLoader;
		private string textURL;
		private string policyText;
		
		public UserPolicyController()
		{
			wwwLoader = new WWWLoader();
			policyText = string.Empty;
			textURL = string.Empty;
		}
		
		public void Clear()
		{
			wwwLoader.Clear();
			if (messageDialog != null)
			{
				messageDialog.HideAndDestroy ();
				messageDialog = null;
			}
			if (userPolicyDialog != null)
			{
				userPolicyDialog.HideAndDestroy();
				userPolicyDialog = null;
			}
			dialogParent = null;
			policyText = string.Empty;
			textURL = string.Empty;
		}
		
		public void Ready(Prirerex.DialogParent dialogparent, System.Action action)
		{
			// Clearing first drops dialogs and text left from an earlier Ready before the new
			// download.
			Clear();
			textURL = GeneUtil.GetUrlList(200);
			dialogParent = dialogparent;
			wwwLoader.Load(textURL, (_www) =>
			{
				OnLoadEndWWW(_www, action);
			});
		}
		
		public void ShowConfirmDialog(System.Action endaction)
		{
			// Also taken when Ready has not finished, since the flag starts false.
			if (!needShowConfirmDialog)
			{
				if (endaction != null) { endaction(); }
				return;
			}
			userPolicyDialog = UserPolicyDialog.MakeDialog();
			userPolicyDialog.Show(dialogParent, policyText, () =>
			{
				UnityEngine.PlayerPrefs.SetString("user_policy_hash", GetStringSha256Hash(policyText));
				needShowConfirmDialog = false;
				if (endaction != null) { endaction(); }
			});
		}

		private void OnLoadEndWWW(UnityEngine.WWW www, System.Action action)
		{
			if (www == null || string.IsNullOrEmpty(www.text))
			{
				Log.Warning("LoadFailure textURL:{0}", textURL);
				messageDialog = MessageDialog.MakeDialog();
				messageDialog.text = "通信エラーによりデータダウンロードができません。";
				messageDialog.buttonStyle = MessageDialog.Style.Retry;
				messageDialog.Show(dialogParent, (_button) =>
				{
					wwwLoader.Load(textURL, (_www) =>
					{
						OnLoadEndWWW(_www, action);
					});
				});
			}
			else
			{
				policyText = SplitUTF8BOM(www.text);
				string hash1 = GetStringSha256Hash(policyText);
				string hash2 = UnityEngine.PlayerPrefs.GetString("user_policy_hash", string.Empty);
				// Any change in the policy text, or a hash deleted when the build date changed,
				// differs from the saved value and requires agreement.
				needShowConfirmDialog = (hash1 != hash2) ? true : false;
				if (action != null) { action(); }
			}
		}
		
		private string GetStringSha256Hash(string text)
		{
			if (string.IsNullOrEmpty(text)) { return string.Empty; }
			using(System.Security.Cryptography.SHA256Managed crypt = new System.Security.Cryptography.SHA256Managed())
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
				byte[] hash = crypt.ComputeHash(bytes);
				// Hex digits without dashes, 64 characters for the 32-byte hash; empty text gives
				// an empty string.
				return System.BitConverter.ToString(hash).Replace("-", string.Empty);
			}
		}
		
		private string SplitUTF8BOM(string text)
		{
			// Strips one U+FEFF byte-order mark so it does not change the hash.
			if ((text.Length > 0) && (text[0] == 0xfeff))
			{
				text = text.Substring(1);
			}
			return text;
		}
	}
}
