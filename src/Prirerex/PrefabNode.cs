/*
 * Stores start depths for the panels and widgets under its GameObject and reapplies them through
 * PanelUtil whenever one changes. Each reapply shifts the hierarchy so that its lowest depth
 * equals the stored value.
 */
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Prefabのベースとして使用している場合に中間に挿むprefabです。
	/// Prefab値を変更するプロパティを持ち、その値を変更すればPrefabから
	/// 生成されたインスタンスに伝播させます。
	/// PrefabをベースとしているPrefabのリッチテキスト化に伴い追加。
	/// </summary>
	public class PrefabNode : MonoBehaviour
	{
		public GameObject gameObjectPrefab;

		public int mStartAtPanelDepth;
		public int mStartAtWidgetDepth;

		#region Properties
		/// <summary>
		/// Setting the same value does nothing; a different value renumbers every panel under the
		/// object immediately.
		/// </summary>
		public int startAtPanelDepth
		{
			get{
				return mStartAtPanelDepth;
			}
			set {
				if(mStartAtPanelDepth != value){
					mStartAtPanelDepth = value;
					UpdateStartAtPanelDepth();
				}
			}
		}

		public int startAtWidgetDepth
		{
			get{
				return mStartAtWidgetDepth;
			}
			set{
				if(mStartAtWidgetDepth != value){
					mStartAtWidgetDepth = value;
					UpdateStartAtWidgetDepth();
				}
			}
		}
		#endregion

		/// <summary>
		/// Writes the fields directly and reapplies both unconditionally, so the hierarchy is
		/// renumbered even when both values were already 0.
		/// </summary>
		public void ToZeroDepth()
		{
			mStartAtPanelDepth = 0;
			mStartAtWidgetDepth = 0;

			UpdateStartAtPanelDepth();
			UpdateStartAtWidgetDepth();
		}

		public void UpdateStartAtPanelDepth()
		{
			PanelUtil.SetStartAtPanelDepth (gameObject, mStartAtPanelDepth);
		}

		public void UpdateStartAtWidgetDepth()
		{
			PanelUtil.SetStartAtWidgetDepth (gameObject, mStartAtWidgetDepth);
		}
	}
}
