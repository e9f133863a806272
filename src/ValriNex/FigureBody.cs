/*
 * Gives the body object an alpha that passes straight through to its SpriteRendererAlpha, which
 * the RequireComponent attribute keeps on the same object, and records the Figure found among its
 * parents.
 */
using UnityEngine;



namespace ValriNex {
	using Prirerex;
	
	// この子孫には見た目が描かれるものが子孫にある

	// FigureBodyはTransformだけじゃなくて、モデルをもつようになったぞ！
	[RequireComponent(typeof(SpriteRendererAlpha))]
	public class FigureBody : MonoBehaviour {

		private SpriteRendererAlpha spriteRendererAlpha;

		void Awake()
		{
			// 子孫へたどって共有しやすいSpriteRendererPropertyクラスをつかまえて
			// 	使いやすいようにして返す

			// 本物のスプライトのリソースはアセットバンドルのままだが
			// ゲーム的に使いやすくしたものを使いたいなら　スプライトプロパティ
			// が必要



			this.spriteRendererAlpha = Util.GetComponent<SpriteRendererAlpha>(this.gameObject);

			// Looked up from this object upward; Figure.Awake in turn reaches this component
			// through its Body child.
			this.figure = Util.GetComponentInParent<Figure>(this.gameObject);
		}


		public float alpha
		{
			get
			{
				return this.spriteRendererAlpha.alpha;
			}
			set
			{
				this.spriteRendererAlpha.alpha = value;
			}
		}


		public Figure figure
		{
			get;
			private set;
		}


	}
}
