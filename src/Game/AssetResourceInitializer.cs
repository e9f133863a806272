/*
 * Starts asset initialization and reports completion: if assets are already initialized the
 * callback runs at once, otherwise it is kept until OnEndInitialize reports success, and a failure
 * shows a retry dialog that starts initialization again with a freshly built setting. The
 * setting's bundle directory URL comes from a text resource with the platform name substituted in.
 */
using System;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
	/// <summary>
	/// アセットロード初期化クラス
	/// </summary>
	public class AssetResourceInitializer
	{
		Action endAction;	// アセットロード終了通知

		public AssetResourceInitializer()
		{
			
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Clear()
		{
			endAction = null;
		}

		/// <summary>
		/// 初期化開始
		/// </summary>
		public void Start( Action end )
		{
			if(AssetResource.isInitialized)
			{
				if( end != null ) end();
				return;
			}

			endAction = end;

			AssetResource.Initialize( MakeAssetResourceSetting() , OnEndInitialize );
		}
		
		// アセットダウンロード終了通知
		void OnEndInitialize( bool success )
		{
			if( success )
			{
				if( endAction != null )
				{
					// Clearing the field before the call means the stored callback runs once per
					// successful initialization.
					var cb = endAction;
					endAction = null;
					cb();
				}
			}
			else
			{
				var messagedialog = MessageDialog.MakeDialog();

				messagedialog.buttonStyle = MessageDialog.Style.Retry;
				messagedialog.text = "通信エラーによりデータダウンロードができません。";
				// Whatever button is pressed, initialization is retried, and endAction stays
				// stored for the next success.
				messagedialog.Show( ErrorMessageUI.Get().dialogParent , (_button)=>{
					AssetResource.Initialize( MakeAssetResourceSetting() , OnEndInitialize );
				} );
			}
		}
		
		// アセットダウンロード設定を作成する
		AssetResourceSetting MakeAssetResourceSetting()
		{
			var setting = new AssetResourceSetting();
			
			var mappingparam = new AssetResourceSetting.MappingParam();
			
			mappingparam.assetBundleDirectoryURL = GetAssetBundleDirectoryURL( setting.GetTargetPlatformName() );
			mappingparam.mapping = "AssetBundle";
			
			setting.LoadMappingParam( mappingparam );
			
			return setting;
		}

		/// <summary>
		/// Gets the asset bundle directory URL.
		/// </summary>
		/// <returns>The asset bundle directory URL.</returns>
		/// <param name="platform">Platform.</param>
		public string GetAssetBundleDirectoryURL( string platform )
		{
			string url = string.Empty;
			string all = Util.ResourceLoadString("AssetBundleDirectoryURL");
			string[] lines = all.Split(new char[] { '\n' });
			
			foreach(string line in lines)
			{
				string value = line.Trim();
				
				// Blank lines and lines starting with # are skipped; the rest are trimmed and
				// joined with no separator, so one URL can be split across lines.
				if(string.IsNullOrEmpty(value) || value[0] == '#')
				{
					continue;
				}
				url += value;
			}
			
			Dictionary<string, string> map = new Dictionary<string, string>();
			map["Platform"] = platform;
			
			url = Util.ReplaceMapString(url, map);
			
			return url;
		}
	}
}
