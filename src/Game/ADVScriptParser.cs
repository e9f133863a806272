/*
 * Turns script text into a list of ADVCommand objects by walking a regex match cursor one line at
 * a time. Parse resets the cursor and the list, then calls ParseCommand until input ends.
 * ParseCommand splits the current line into a name and parameters, and hands the following lines
 * to ParseText when a parameter opens a '{' block. NextLine, SkipEmptyLine and MatchLineUpdated
 * share matchLine, captureLine and lineCount. Every error goes through ParseError, whose exception
 * makes Parse return false with an empty list.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

using System.Collections.Generic;

namespace Game
{
	public class ADVScriptParser
	{
		public List<ADVCommand> commands { get; private set; }
		
		private int lineCount;
		private string captureLine;
		private Match matchLine;
		
		/// <summary>
		/// 解析例外
		/// </summary>
		private class ParseException : Exception { }
		
		public ADVScriptParser()
		{
			commands = new List<ADVCommand>();
		}
		
		/// <summary>
		/// スクリプトを解析
		/// </summary>
		public bool Parse( string text )
		{
			// Carriage returns are removed first because '.' would otherwise keep a trailing '\r'
			// on every line of CRLF text.
			text = text.Replace( "\r", string.Empty );
			// In multiline mode each match is one line without its newline; text ending in a
			// newline also yields a final empty match, which SkipEmptyLine steps over.
			Regex regex = new Regex( @"^.*(?:$)", RegexOptions.Multiline );
			matchLine = regex.Match( text );
			lineCount = 1;
			MatchLineUpdated();
			
			commands.Clear();
			SkipEmptyLine();
			
			try
			{
				while( matchLine.Success )
				{	
					commands.Add( ParseCommand() );
				}
			}
			catch( ParseException )
			{
				// A failed parse leaves no partial command list behind.
				commands.Clear();
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// コマンドを解析
		/// </summary>
		private ADVCommand ParseCommand()
		{
			// Separators include the full-width space. A line made only of separators, such as
			// ",;", trims to non-empty text and so passes SkipEmptyLine, but yields no tokens and
			// fails here.
			string[] tokens = captureLine.Split( new char[]{' ','　', ',',';','\t'}, StringSplitOptions.RemoveEmptyEntries );
			if( tokens.Length <= 0 )
			{
				ParseError( "コマンド解析エラー" );
				return null;
			}
			
			ADVCommand command = new ADVCommand();
			command.name = tokens[0].ToLower();
			
			List<string> param = new List<string>();
			bool text = false;
			for( int i = 0; i < tokens.Length-1; i++ )
			{
				// A token starting with '{' opens a text block; later tokens on that line are
				// dropped and the block becomes the last parameter. Example: "msg a {" followed by
				// lines "Hi" and "}" gives name "msg" and params ["a", "Hi"].
				if( tokens[i+1][0] == '{' )
				{
					text = true;
					break;
				}
				param.Add( tokens[i+1] );
			}
			if( text )
			{
				NextLine();
				param.Add( ParseText() );
				command.param = param.ToArray();
			}
			else
			{
				command.param = param.ToArray();
				NextLine();
				SkipEmptyLine();
			}
			
			return command;
		}
		
		/// <summary>
		/// テキスト部解析
		/// </summary>
		private string ParseText()
		{
			string text = string.Empty;
			bool newline = true;
			while( matchLine.Success )
			{
				// Block lines are kept untrimmed, '#' and blank lines included, and are joined
				// with "\n".
				if( captureLine.Trim() == "}" ) { break; }
				
				if( !newline ) { text += "\n"; }
				newline = false;
				
				text += captureLine;
				NextLine();
			}
			// At end of input captureLine is empty, so a block with no closing "}" line fails
			// here.
			if( captureLine.Trim() != "}" )
			{
				ParseError( "テキスト終了エラー \"}\"がありません" );
				return string.Empty;
			}
			NextLine();
			SkipEmptyLine();
			
			return text;
		}
		
		/// <summary>
		/// 空行読み飛ばし
		/// </summary>
		public void SkipEmptyLine()
		{
			for( ; ; ) {
				if( !matchLine.Success ) { break; }
				string text = captureLine.Trim();
				// A line whose trimmed text starts with '#' is a comment.
				if( text == string.Empty || (text.Length > 0 && text[0] == '#') ) {
					NextLine();
					continue;
				}
				break;
			}
		}
		
		/// <summary>
		/// 次の行へ
		/// </summary>
		public void NextLine()
		{
			matchLine = matchLine.NextMatch();
			if( matchLine.Success )
			{
				// lineCount advances only on a real line, so an error at end of input reports the
				// last line's number.
				lineCount++;
			}
			MatchLineUpdated();
		}
		
		/// <summary>
		/// 次の行処理表示更新処理
		/// </summary>
		public void MatchLineUpdated()
		{
			if( matchLine.Success )
			{
				captureLine = matchLine.Captures[0].ToString();
			}
			else
			{
				captureLine = string.Empty;
			}
		}
		
		/// <summary>
		/// 解析エラー
		/// </summary>
		private void ParseError( string message )
		{
			Prirerex.Log.Warning( "ParseError line:{0} text:\"{1}\" message:{2} ", lineCount, (matchLine.Success) ? captureLine : "[EOF]", message );
			throw new ParseException();
		}
		
	}
}
