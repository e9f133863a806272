/*
 * Holds one script command: its name and its positional string parameters, read back by index
 * through typed accessors that fall back to a default.
 */
using UnityEngine;

namespace Game
{
	// ADVコマンド
	public class ADVCommand
	{
		public ADVCommand()
		{
			name = string.Empty;
			param = new string[]{};
		}
		
		/// <summary>
		/// コマンド名
		/// </summary>
		public string name { get; set; }
		
		/// <summary>
		/// パラメータリスト
		/// </summary>
		public string[] param { get; set; }
		
		/// <summary>
		/// 文字列パラメータを文字列型で取得
		/// </summary>
		public string GetParamString( int n, string def = "" )
		{
			// An index at or past the end returns def, so callers can treat trailing parameters as
			// optional without checking the length.
			if( param.Length <= n ) { return def; }
			return param[n];
		}
		/// <summary>
		/// 文字列パラメータを整数型で取得
		/// </summary>
		public int GetParamInt( int n, int def = 0 )
		{
			// A missing index returns def, and StringToIntDef is given the same def for text that
			// does not convert.
			if( param.Length <= n ) { return def; }
			return Prirerex.Util.StringToIntDef( param[n], def );
		}
		/// <summary>
		/// 文字列パラメータを浮動小数点数型で取得
		/// </summary>
		public float GetParamFloat( int n, float def = 0 )
		{
			if( param.Length <= n ) { return def; }
			return Prirerex.Util.StringToFloatDef( param[n], def );
		}
		
		/// <summary>
		/// 文字列情報取得 デバッグ用
		/// </summary>
		public override string ToString()
		{
			string p = string.Empty;
			for( int i = 0; i < param.Length; i++ )
			{
				// A comma is added only after text has built up, so params ["", "a"] print as "a"
				// rather than ",a".
				if( !string.IsNullOrEmpty(p) ) { p += ","; }
				p += param[i];
			}
			
			return string.Format( "[name:{0} param:{1}]", name, p );
		}
	}
}
