using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// An article's touch area. A trigger box that reports fighters coming in and going out; a
	/// fighter with several colliders counts as in until the last of them has left.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class ArticleFeature : MonoBehaviour {

		/// <summary>
		/// A fighter came into the area.
		/// </summary>
		public event System.Action<FighterFigure> onTouchFighter;

		/// <summary>
		/// A fighter came in (true) or went out (false).
		/// </summary>
		public event System.Action<FighterFigure, bool> onChangeFighter;

		private Dictionary<FighterFigure, int> enterCount;
		private BoxCollider2D boxCollider;

		void Awake(){
			enterCount = new Dictionary<FighterFigure, int>();
			boxCollider = Util.AddComponentIfNotExist<BoxCollider2D>(gameObject);
			boxCollider.isTrigger = true;
		}

		/// <summary>
		/// Turns the area on or off; turning it off sends every fighter inside out.
		/// </summary>
		public void SetEnable(bool flg){
			boxCollider.enabled = flg;
			if(flg){
				return;
			}
			List<FighterFigure> figures = new List<FighterFigure>(enterCount.Keys);
			enterCount.Clear();
			foreach(FighterFigure figure in figures){
				InvokeChange(figure, false);
			}
		}

		/// <summary>
		/// Whether figure is inside the area.
		/// </summary>
		public bool Contains(FighterFigure figure){
			return figure != null && enterCount.ContainsKey(figure);
		}

		void OnTriggerEnter2D(Collider2D c){
			FighterFigure figure = Util.GetComponentInParent<FighterFigure>(c.gameObject, false);
			if(figure == null){
				return;
			}
			int count;
			enterCount.TryGetValue(figure, out count);
			enterCount[figure] = count + 1;
			if(count > 0){
				return;
			}
			if(onTouchFighter != null){
				onTouchFighter(figure);
			}
			InvokeChange(figure, true);
		}

		void OnTriggerExit2D(Collider2D c){
			FighterFigure figure = Util.GetComponentInParent<FighterFigure>(c.gameObject, false);
			int count;
			if(figure == null || !enterCount.TryGetValue(figure, out count)){
				return;
			}
			if(count > 1){
				enterCount[figure] = count - 1;
				return;
			}
			enterCount.Remove(figure);
			InvokeChange(figure, false);
		}

		private void InvokeChange(FighterFigure figure, bool flg){
			if(onChangeFighter != null){
				onChangeFighter(figure, flg);
			}
		}
	}
}
