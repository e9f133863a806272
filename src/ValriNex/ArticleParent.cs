using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// Parent of a stage's articles. The articles below it are gathered by kind in Awake.
	/// </summary>
	public class ArticleParent : MonoBehaviour {

		void Awake(){
			articleUruList = new List<ArticleUru>(GetComponentsInChildren<ArticleUru>());
			articleEventCamera = new List<ArticleEventCamera>(GetComponentsInChildren<ArticleEventCamera>());
			articleTutorialMessageList = new List<ArticleTutorialMessage>(GetComponentsInChildren<ArticleTutorialMessage>());
			articleRescueList = new List<ArticleRescue>(GetComponentsInChildren<ArticleRescue>());
		}

		public List<ArticleUru> articleUruList { get; private set; }
		public List<ArticleEventCamera> articleEventCamera { get; private set; }
		public List<ArticleTutorialMessage> articleTutorialMessageList { get; private set; }
		public List<ArticleRescue> articleRescueList { get; private set; }

		/// <summary>
		/// The first event camera whose area holds figure, or null.
		/// </summary>
		public ArticleEventCamera FindArticleEventCamera(FighterFigure figure){
			return articleEventCamera.Find((ArticleEventCamera _a) => {
				return _a.Contains(figure);
			});
		}
	}
}
