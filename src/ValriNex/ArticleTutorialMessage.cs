using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// Where a tutorial message shows. The message shows when a fighter touches the area.
	/// </summary>
	[RequireComponent(typeof(ArticleFeature))]
	public class ArticleTutorialMessage : Article, IPlugConnectable {
		/// <summary>
		/// Tutorial message ID
		/// </summary>
		[TutorialMessageID]
		public string tutorialMessageID = string.Empty;

		/// <summary>
		/// Seconds from the touch until the message shows
		/// </summary>
		public float waitTime = 0f;

		void Awake(){
			articleFeature = Util.AddComponentIfNotExist<ArticleFeature>(gameObject);
		}

		public ArticleFeature articleFeature { get; private set; }

		public PlugConnection plugConnection { get; set; }
	}
}
