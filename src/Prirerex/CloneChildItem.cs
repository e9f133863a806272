/*
 * At Awake, turns the first child into a hidden template: it is moved next to this object under
 * the parent, renamed with a _copy suffix and deactivated, and the remaining children are
 * destroyed. CloneSourceItem returns active copies of the template. OnDestroy destroys the
 * template because it is no longer a child.
 */
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Scroll view 複製元
	/// </summary>
	public class CloneChildItem : MonoBehaviour
	{
		public GameObject sourceItem { get;private set; }

		private bool isInitialized;

		/// <summary>
		/// Awake中に呼ばないといけないので新たに作った
		/// 直接呼んだほうがわかりやすい気がする
		/// </summary>
		public void Initialize()
		{
			// The flag turns any later call into a no-op, so other scripts may call Initialize
			// before this object's Awake.
			if (isInitialized)
				return;
			
			isInitialized = true;

			if (enabled) {
				sourceItem = transform.GetChild (0).gameObject;
				Util.AddChildKeepLocalParam (transform.parent.gameObject, sourceItem);
				Util.DestroyAllChildrenAndMoveRoot (gameObject);
				sourceItem.name = sourceItem.name + "_copy";
				sourceItem.SetActive (false);
			}
        }
        
        void Awake()
        {
            Initialize();
        }

        void Start()
        {
        }
        
        void OnDestroy()
        {
	        // evoluteitem生成時にシーンの子として作成されてしまうのでここで削除する
	        if( sourceItem != null )
	        {
				Object.Destroy( sourceItem );
				sourceItem = null;
	        }
        }

		/// <summary>
		/// 複製元アイテムのクローンを作る
		/// </summary>
		public GameObject CloneSourceItem()
		{
			Log.Assert ( sourceItem != null, "複製元が存在しない");
			GameObject item = (GameObject)Object.Instantiate (sourceItem);
			item.SetActive (true);
			return item;
		}

		/// <summary>
		/// 生成したitemを削除
		/// </summary>
        public void Clear()
		{
			Util.DestroyAllChildrenAndMoveRoot (gameObject);
		}
	}
}
