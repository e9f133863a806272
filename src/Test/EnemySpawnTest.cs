/*
 * Loads the asset settings and the asset bundle table, then initializes the action tables. The
 * logic clock starts only once that initialization calls back.
 */
using UnityEngine;
using Prirerex;
using ValriNex;


namespace Test{
	/// <summary>
	/// 敵出現テスト
	/// </summary>
	public class EnemySpawnTest : MonoBehaviour
	{

		private DebugGUI debugGUI;

		/// <summary>
		/// アウェイク
		/// </summary>
		void Awake()
		{
			this.debugGUI = gameObject.AddComponent<DebugGUI>();

			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"), null);
			
			// アセットバンドルロード
			AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load(_flg => {
				// The flag passed by Load is ignored; table initialization starts inside the load
				// callback.
				ActionTableUtil.Initialize(OnResourceInitialized);	// アセットバンドルを読み込んだら今すぐリソース初期化。
			});
		}

		/// <summary>
		/// リソース初期化完了したら
		/// </summary>
		void OnResourceInitialized()
		{
			Logic.logicTime.Start();

		}
	}
}
