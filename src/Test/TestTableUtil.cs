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
		/// One asset holder is created for the lifetime of the type.
		/// </summary>
		static TestTableUtil()
		{
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
		}
	
		static public void Clear()
		{
			Prirerex.Log.Error();
		}
	
		static public void Initialize( System.Action end )
		{
			Prirerex.Log.Error();
		}
		
		static public string GetSkitScript( int skitid )
		{
			Prirerex.Log.Error();
			return string.Empty;
		}
	}
}
