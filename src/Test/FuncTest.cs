/*
 * Expression parsing test. Each debug button passes a fixed expression string to Test, which runs
 * it through ActionAnimatorEvent.ParseFunc and then EvalEventExpression. Parsed arguments go to
 * the console log, and the evaluation result is not kept.
 */
using UnityEngine;
using ValriNex;
using System.Collections.Generic;

namespace Test{
	/// <summary>
	/// {random} などの式を解析するだけのテスト
	/// </summary>
	public class FuncTest : MonoBehaviour 
	{
		private Prirerex.DebugGUI 	debugGUI;

		/// <summary>
		/// 開始時の処理です。
		/// </summary>
		void Awake ()
		{
			this.debugGUI = gameObject.AddComponent<Prirerex.DebugGUI>();
			// Several buttons share the label 1 and differ only in the expression they pass.
			this.debugGUI.AddButton ("1", () => this.Test("Random(ABC, DEF, GHI)"));
			this.debugGUI.AddButton ("1", () => this.Test("Random(ABChg)"));
			this.debugGUI.AddButton ("1", () => this.Test("Random(Hoge)"));
			this.debugGUI.AddButton ("anchor", () => this.Test("Anchor(aiueo/Hoge/Hoge,rand1)"));
			this.debugGUI.AddButton ("1", () => this.Test("Random ()"));
			this.debugGUI.AddButton ("1", () => this.Test("hogehoge( )"));
			this.debugGUI.AddButton ("RANGE", () => this.Test("RANGE(EffectPosShip1, 10, 30, 5.0, 5.0, EFSHIPBLAST)"));
		}
		
		/// <summary>
		/// テスト
		/// </summary>
		private void Test(string expr)
		{
			this.TestParseFuncExpression(expr);
			this.TestEvalEventExpression(expr);
		}
		
		/// <summary>
		/// イベント式を解析するだけのテスト
		/// </summary>
		private void TestEvalEventExpression(string expr)
		{
			ActionAnimatorEvent.EvalEventExpression(expr);
		}
		
		/// <summary>
		/// {関数名(引数1, 引数2・・・)} を解析するだけのテスト
		/// </summary>
		private void TestParseFuncExpression(string str)
		{
			string funcName;
			List<string> funcArgList;
			// Arguments are logged one per line only when ParseFunc returns true; on false this
			// method prints nothing.
			if (ActionAnimatorEvent.ParseFunc(str, out funcName, out funcArgList))
			{
				foreach(string funcArg in funcArgList)
				{
					Debug.Log(funcArg);
				}
				
			}
		}
	}
}
