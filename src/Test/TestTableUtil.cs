/*
 * Loads the three test tables and the skit script folder into one static asset holder. After
 * loading, it fills the tables' static data and reports completion through a callback.
 * GetSkitScript then reads script text from that holder by skit id.
 */
using System;
using Game;

namespace Test
{
	public static class TestTableUtil
	{
		public const string ScriptAssetDir = "/Archive/Table/$TestData/SkitScript/";
		static private Prirerex.AssetHolder assetHolder;
		static private bool alreadyLoaded	= false;
	
		/// <summary>
		/// The holder is created once, when the type is first used, and is kept for its lifetime.
		/// Clear only empties it.
		/// </summary>
		static TestTableUtil()
		{
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
		}
	
		static public void Clear()
		{
			alreadyLoaded = false;
			assetHolder.Clear();
		}
	
		static public void Initialize( System.Action end )
		{
			// The tables are loaded once until Clear; later calls end straight away.
			if ( alreadyLoaded )
			{
				if ( end != null )
				{
					end();
				}
				return;
			}
			assetHolder.Clear();
			assetHolder.AddLoadAsset( TestDefEpisodeList.Path );
			assetHolder.AddLoadAsset( TestDefMasterPrayer.Path );
			assetHolder.AddLoadAsset( TestDefSkitViewerList.Path );
			// The script folder stays loaded in the holder for GetSkitScript.
			assetHolder.AddLoadAsset( ScriptAssetDir );
			// The flag is set only after every table is filled, so callers never see it set with
			// tables missing.
			assetHolder.StartLoadAsset( () =>
			{
				TestDefEpisodeList.Initialize( assetHolder );
				TestDefMasterPrayer.Initialize( assetHolder );
				TestDefSkitViewerList.Initialize( assetHolder );
				alreadyLoaded = true;
				if ( end != null )
				{
					end();
				}
			} );
		}
		
		static public string GetSkitScript( int skitid )
		{
			var row = TestDefSkitViewerList.BySkitID( skitid );
			if ( row == null )
			{
				Prirerex.Log.Warning( "skitid:{0} のスクリプトがない", skitid );
				return string.Empty;
			}
			// For a scriptName of "a.txt", this reads "/Archive/Table/$TestData/SkitScript/a.txt".
			return assetHolder.GetString( ScriptAssetDir + row.scriptName );
		}
	}
}
