using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// チュートリアルメッセージを出す場所. The message shows when a fighter touches the area.
	/// </summary>
	[RequireComponent(typeof(ArticleFeature))]
	public class ArticleTutorialMessage : Article, IPlugConnectable {
		/// <summary>
		/// チュートリアルメッセージID
		/// </summary>
		[TutorialMessageID]
		public string tutorialMessageID = string.Empty;

		/// <summary>
		/// 接触してからメッセージを出すまでの秒数
		/// </summary>
		public float waitTime = 0f;

		void Awake(){
			articleFeature = Util.AddComponentIfNotExist<ArticleFeature>(gameObject);
		}

		public ArticleFeature articleFeature { get; private set; }

		public PlugConnection plugConnection { get; set; }
	}
}
