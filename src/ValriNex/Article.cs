using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// ステージに置く、アイテムではない物(うる、イベントカメラ、チュートリアルメッセージ、救出点)の共通クラス.
	/// ArticleParent gathers them by kind.
	/// </summary>
	public abstract class Article : MonoBehaviour {
	}
}
