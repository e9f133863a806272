using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// The game's shared helpers: button set-up (handler, press scale, sound), colliders and
	/// listeners for NGUI objects, texture download, sound wait, the URL list and screen jumps.
	/// </summary>
	public static class GeneUtil
	{
		/// <summary>
		/// The client version the server checks against.
		/// </summary>
		public const string ClientVersion = "1.03";

		/// <summary>
		/// Text resource of the URL list: columns "no" and "url".
		/// </summary>
		public const string UrlListResource = "UrlList";

		/// <summary>
		/// Handlers of the game's buttons: Set makes the callback the only handler of the list.
		/// </summary>
		public static class _EventDelegate
		{
			public static void Set(List<EventDelegate> list, EventDelegate.Callback callback)
			{
				EventDelegate.Set(list, callback);
			}
		}

		/// <summary>
		/// The button shrinks a little while pressed.
		/// </summary>
		public static void SetButtonScale(UIButton button)
		{
			// A button a prefab may lack (null) is skipped.
			if (button == null)
			{
				return;
			}
			Util.AddComponentIfNotExist<UIButtonScale>(button.gameObject);
		}

		/// <summary>
		/// The button plays the effect on click, or on press when onclick is false.
		/// </summary>
		public static void SetButtonSe(UIButton button, GeneSound.SE se = GeneSound.SE.CLICK, bool onclick = true)
		{
			if (button == null)
			{
				return;
			}
			PlayUISE play = Util.AddComponentIfNotExist<PlayUISE>(button.gameObject);
			play.trigger = onclick ? PlayUISE.Trigger.OnClick : PlayUISE.Trigger.OnPress;
			play.seType = ToSoundUISE(se);
		}

		static SoundUISE.SE ToSoundUISE(GeneSound.SE se)
		{
			switch (se)
			{
			case GeneSound.SE.OK: return SoundUISE.SE.OK;
			case GeneSound.SE.CANCEL: return SoundUISE.SE.CANCEL;
			case GeneSound.SE.UP: return SoundUISE.SE.UP;
			case GeneSound.SE.DOWN: return SoundUISE.SE.DOWN;
			case GeneSound.SE.SELECT: return SoundUISE.SE.SELECT;
			}
			return SoundUISE.SE.CLICK;
		}

		/// <summary>
		/// An existing collider is kept; a new one is sized to the NGUI widget bounds of the object.
		/// </summary>
		public static BoxCollider AddCollider(GameObject go, bool istrigger = true)
		{
			BoxCollider col = go.GetComponent<BoxCollider>();
			if (col == null)
			{
				col = go.AddComponent<BoxCollider>();
				col.isTrigger = istrigger;
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
				col.center = bounds.center;
				col.size = bounds.size;
			}
			return col;
		}

		/// <summary>
		/// The listener of the object, added when missing.
		/// </summary>
		public static UIEventListener AddListiner(GameObject go)
		{
			return UIEventListener.Get(go);
		}

		/// <summary>
		/// A shown copy of the item under the same parent, with its local transform.
		/// </summary>
		public static GameObject CloneItem(GameObject item)
		{
			GameObject clone = (GameObject)UnityEngine.Object.Instantiate(item);
			clone.transform.parent = item.transform.parent;
			clone.transform.localPosition = item.transform.localPosition;
			clone.transform.localRotation = item.transform.localRotation;
			clone.transform.localScale = item.transform.localScale;
			clone.SetActive(true);
			return clone;
		}

		/// <summary>
		/// Downloads the texture at url and hands it to end; a failed download is logged and end is
		/// not called.
		/// </summary>
		public static IEnumerator coTextureLoad(string url, Action<Texture2D> end)
		{
			WWW www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Log.Warning("texture load error url:{0} error:{1}", url, www.error);
				yield break;
			}
			if (end != null)
			{
				end(www.texture);
			}
		}

		/// <summary>
		/// Calls end once the sound of the serial has stopped.
		/// </summary>
		public static void WaitSound(int serial, Action end)
		{
			Root.Get().StartCoroutine(coWaitSound(serial, end));
		}

		static IEnumerator coWaitSound(int serial, Action end)
		{
			while (SoundUtil.IsPlaying(serial))
			{
				yield return null;
			}
			if (end != null)
			{
				end();
			}
		}

		/// <summary>
		/// Number of lines of the text; an empty text has none.
		/// </summary>
		public static int LineCount(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 0;
			}
			return text.Split('\n').Length;
		}

		public static string GetVersion()
		{
			return ClientVersion;
		}

		static Dictionary<int, string> urlList;

		/// <summary>
		/// The URL (or mail address) of the given number in the URL list: 1 terms, 2 law, 3 and 4
		/// the store review pages (Android, iOS), 6 and 7 outside pages, 100 the inquiry address,
		/// 200 the user policy text.
		/// </summary>
		public static string GetUrlList(int no)
		{
			if (urlList == null)
			{
				Dictionary<int, string> list = new Dictionary<int, string>();
				TextAsset text = Util.ResourceLoad<TextAsset>(UrlListResource, true);
				foreach (List<string> row in GeneCSV.csvparse(text != null ? text.text : string.Empty))
				{
					int n;
					if (row.Count >= 2 && int.TryParse(row[0], out n))
					{
						list[n] = row[1].Trim();
					}
				}
				urlList = list;
			}
			string url;
			if (!urlList.TryGetValue(no, out url))
			{
				Log.Warning("URLリストに{0}番がない", no);
				return string.Empty;
			}
			return url;
		}

		/// <summary>
		/// The store page where the game is reviewed.
		/// </summary>
		public static string GetReviewURL()
		{
			return GetUrlList(Application.platform == RuntimePlatform.IPhonePlayer ? 4 : 3);
		}

		/// <summary>
		/// Opens an inquiry mail to the inquiry address with the user's id; with a dialog parent
		/// the user confirms first.
		/// </summary>
		public static void Inqurify(DialogParent dialogparent)
		{
			if (dialogparent == null)
			{
				OpenInquiryMail();
				return;
			}
			MessageDialog dialog = MessageDialog.MakeDialog();
			dialog.buttonStyle = MessageDialog.Style.OKCancel;
			dialog.text = "お問い合わせのメールを作成します。\nよろしいですか？";
			dialog.Show(dialogparent, (MessageDialog.Button button) => {
				if (button == MessageDialog.Button.OK)
				{
					OpenInquiryMail();
				}
			});
		}

		static void OpenInquiryMail()
		{
			string subject = WWW.EscapeURL("問い合わせ").Replace("+", "%20");
			string body = "user_unique_name:" + WebAPI.user_unique_name + "\n" + "ここに問い合わせ内容を書いてください\n";
			body = WWW.EscapeURL(body).Replace("+", "%20");
			Application.OpenURL("mailto:" + GetUrlList(100) + "?subject=" + subject + "&body=" + body);
		}

		/// <summary>
		/// The screens a notice or banner may jump to, by jump id.
		/// </summary>
		static readonly Dictionary<int, Type> jumpTasks = new Dictionary<int, Type>()
		{
			{ 141, typeof(HomeTask) },
		};

		/// <summary>
		/// Jumps to the screen of the jump id through the fade task; a jump with a URL opens it.
		/// </summary>
		public static void SceneJump(int jump_id, string jump_url)
		{
			if (!string.IsNullOrEmpty(jump_url))
			{
				Application.OpenURL(jump_url);
				return;
			}
			Type type;
			if (!jumpTasks.TryGetValue(jump_id, out type))
			{
				Log.Warning("jump_id:{0} の遷移先がない", jump_id);
				return;
			}
			TaskRootNode root = Root.Get().taskRootNode;
			TaskNode task = TaskNodeUtil.FindChild(type, root);
			GameData.SetReturnTask(task, root.currentTask);
			root.GetChild<FadeTask>(true).SetCurrentTo(task, null);
		}
	}
}
