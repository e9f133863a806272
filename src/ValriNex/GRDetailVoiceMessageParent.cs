/*
 * Keeps one template message and, for each new line of speech, clones it under this object and
 * shows the text. Before that, it tells every earlier live message to fade out and destroy itself.
 * Destroyed messages compare equal to null under Unity's object equality, so they are removed from
 * the list before the rest are hidden.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 親.
	/// </summary>
	public class GRDetailVoiceMessageParent : UnityEngine.MonoBehaviour
	{
		void Awake() {
			
			this.voiceMessages = new List<GRDetailVoiceMessage>();

			this.srcVoiceMessage = Util.FindAndGetComponent<GRDetailVoiceMessage>(this.gameObject,"VoiceMessage",true);
		}

		// Use this for initialization
		void Start () {
			
			// The template is hidden in Start, after Awake has found it, so only clones show text.
			this.srcVoiceMessage.gameObject.SetActive(false);
		}


		/// <summary>
		/// メッセージを表示する.
		/// </summary>
		/// <param name="text">Text.</param>
		public void ShowMessage(string text) {
			
			// 消えたものをリストから除く
			this.voiceMessages.RemoveAll ((_msg) => {
				return _msg == null;
			});

			// フェードアウトしていく
			this.voiceMessages.ForEach ((_msg)=>{
				_msg.HideAndDestroy();
			});
			
			// コピーを作って
			UnityEngine.GameObject copy = Prirerex.Util.Instantiate<UnityEngine.GameObject>(this.srcVoiceMessage.gameObject,true);
			
			// 親子を設定して
            Prirerex.Util.AddChildKeepLocalParam(this.gameObject, copy);

			// 表示
			copy.SetActive(true);

			// 新しく作ったコンポーネントをとってきて
			GRDetailVoiceMessage voiceMessage = Prirerex.Util.GetComponent<GRDetailVoiceMessage>(copy,true);
			
			// ShowMessage
			voiceMessage.Show(text);
			
			// リストに記録
			this.voiceMessages.Add(voiceMessage);
		}


		/// <summary>
		/// コピーする元のコンポーネント.
		/// </summary>
		private GRDetailVoiceMessage srcVoiceMessage;

		/// <summary>
		/// GRDetailVoiceMessage
		/// </summary>
		private List<GRDetailVoiceMessage> voiceMessages;
	}

}
