using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// Event camera. While the watched fighter is inside the area, the camera holds at the
	/// camera point instead of following the fighter.
	/// </summary>
	[RequireComponent(typeof(ArticleFeature))]
	public class ArticleEventCamera : Article {
		/// <summary>
		/// A fighter came into the area (true) or went out (false).
		/// </summary>
		public event System.Action<ArticleEventCamera, FighterFigure, bool> onTrigger;

		/// <summary>
		/// Where the camera is placed
		/// </summary>
		public Transform cameraTransform;

		/// <summary>
		/// Seconds the camera takes to move
		/// </summary>
		public float transitionDuration = 1f;

		void Awake(){
			articleFeature = Util.AddComponentIfNotExist<ArticleFeature>(gameObject);
			articleFeature.onChangeFighter += OnChangeFighter;
		}

		void OnDestroy(){
			if(articleFeature != null){
				articleFeature.onChangeFighter -= OnChangeFighter;
			}
		}

		public ArticleFeature articleFeature { get; private set; }

		public Vector3 cameraPosition{
			get{ return cameraTransform.position; }
		}

		/// <summary>
		/// Whether figure is inside the area.
		/// </summary>
		public bool Contains(FighterFigure figure){
			return articleFeature.Contains(figure);
		}

		private void OnChangeFighter(FighterFigure figure, bool flg){
			if(onTrigger != null){
				onTrigger(this, figure, flg);
			}
		}
	}
}
