/*
 * Parses small effect expressions passed from animation events and raises C# events with the
 * results. The Parse methods call EvalEventExpression, which resets and then fills static fields
 * shared by every instance, and they read those fields right away to choose an event. An
 * expression is either a plain effect ID, NULL for none, or a call to RANDOM, ANCHOR or RANGE,
 * which ParseExpression evaluates recursively.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex {
    /// <summary>
    /// AnimationのEvent経由で送られてくる行動要求パースクラス
    /// </summary>
    public class ActionAnimatorEvent : MonoBehaviour {

        // ----------------------------------------
        #region Define		

        public class EffectRangeParam {
            public string		effectID;
            public Transform	transform;
            public float		time;
            public float		rangeX;
            public float		rangeY;
            public int			count;
        }

		public event Action<string> onEtcEffect;
		public event Action<string, Transform> onEtcEffectAnchor;
		public event Action<EffectRangeParam> onEtcEffectRange;
		public event Action<string> onSEEffect;
		public event Action<string> onCameraEffect;
 
        #endregion


        //---------------------------------------
        #region Segment

        /// <summary>
        /// エフェクトの定義
        /// </summary>
        /// <param name="expr">文字列</param>
        protected void ParseEtcEffect(string expr) {
            EvalEventExpression(expr);
            
            // No anchor means a plain effect. With an anchor, a positive count set by RANGE
            // selects the range event; ANCHOR leaves count at 0 and selects the anchor event.
            if (string.IsNullOrEmpty(anchorNameValue)) {
                if (onEtcEffect != null) onEtcEffect(effectIDValue);
            } else {
                if (countValue > 0) {
                    if (onEtcEffectRange != null) {
                        EffectRangeParam param = new EffectRangeParam();
                        // The anchor is searched under this object, with Util.Find given true, the
                        // same as in the anchor branch below.
                        param.transform		= Util.Find(gameObject, anchorNameValue, true).transform;
                        param.effectID		= effectIDValue;
                        param.time			= timeValue;
                        param.rangeX		= rangeXValue;
                        param.rangeY		= rangeYValue;
                        param.count			= countValue;
                        onEtcEffectRange(param);
                    }
                } else {
                    if (onEtcEffectAnchor != null) {
                        GameObject anchor = Util.Find(gameObject, anchorNameValue, true);
                        onEtcEffectAnchor(effectIDValue, anchor.transform);
                    }
                }
            }
        }

        /// <summary>
        /// SEの定義
        /// </summary>
        /// <param name="expr">文字列</param>
        protected void ParseSEEffect(string expr) {
            if (onSEEffect != null) {
                // The expression is evaluated only when the event has a listener; otherwise the
                // static fields keep the values from the previous parse.
                EvalEventExpression(expr);
                onSEEffect(effectIDValue);
            }
        }

        /// <summary>
        /// カメラエフェクトの定義
        /// </summary>
        /// <param name="str">文字列</param>
        protected void ParseCameraEffect(string str) {
            // The camera string is passed through without parsing.
            if (onCameraEffect != null) onCameraEffect(str);
        }

        #endregion






        // ----------------------------------------
        #region Eval対応、変数

		public static string effectIDValue = string.Empty;
		/// <summary>
		/// These fields hold the results of the last evaluation. Because they are static, any
		/// instance's next parse overwrites them, so they must be read before another parse.
		/// </summary>
		public static string anchorNameValue = string.Empty;
		public static int    countValue = 0;
		public static float  timeValue = 0.0f;
		public static float  rangeXValue = 0.0f;
		public static float  rangeYValue = 0.0f;
        
        #endregion

        #region Eval対応

		/// <summary>
		/// Matches the first name(...) in the string; the argument text ends at the first closing
		/// parenthesis.
		/// </summary>
		private static Regex RegFuncName = new Regex(@"(\w+)\s*\(([^\)]*)\)");
		/// <summary>
		/// Captures each comma-terminated argument made of word characters and dots, skipping the
		/// spaces around it.
		/// </summary>
		private static Regex RegFuncParam = new Regex(@"\s*([\w\.]+)\s*,");

        public static void EvalEventExpression(string expr) {
            // Everything is reset first, so fields this expression does not set read as empty or
            // zero.
            effectIDValue = string.Empty;
            anchorNameValue = string.Empty;
            countValue = 0;
            timeValue = 0.0f;
            rangeXValue = 0.0f;
            rangeYValue = 0.0f;

            ParseExpression(expr);
		}
		
		public static void ParseExpression(string expr) {
			expr = expr.Trim();
            string funcname;
			List<string> funcparam;
			if (ParseFunc(expr, out funcname, out funcparam)) {
				funcname = funcname.ToUpper();
				if (funcname == "RANDOM") {
					Log.Assert(funcparam.Count > 0, "式 str:{0}の評価ができません" , expr);
					// RANDOM picks one of its arguments with ActionUtil.RandomRangeInt and
					// evaluates it as an expression of its own.
					int r = ActionUtil.RandomRangeInt(0, funcparam.Count - 1);
					ParseExpression(funcparam[r]);
				} else if (funcname == "ANCHOR") {
					Log.Assert(funcparam.Count == 2, "式 str:{0}の評価ができません" , expr);
					// ANCHOR(name, expr) records the anchor and then evaluates expr. For example,
					// ANCHOR(hand, fx01) gives anchor hand and effect fx01.
					anchorNameValue = funcparam[0];
					ParseExpression(funcparam[1]);
				} else if (funcname == "RANGE") {
					Log.Assert(funcparam.Count == 6, "式 str:{0}の評価ができません" , expr);
					// RANGE takes anchor, count, time, rangeX, rangeY and effect ID, in that
					// order.
					anchorNameValue = funcparam[0];
					countValue		= Util.StringToInt(funcparam[1], true);
					timeValue		= Util.StringToFloat(funcparam[2], true);
					rangeXValue		= Util.StringToFloat(funcparam[3], true);
					rangeYValue		= Util.StringToFloat(funcparam[4], true);
					effectIDValue	= funcparam[5];
				} else {
					Log.Warning("評価できない式 str:{0}", expr);
				}
			} else {
                // When the text is not a call, it is the effect ID itself, and NULL in any letter
                // case means no effect.
                if (expr.ToUpper() == "NULL") expr = string.Empty;
				effectIDValue = expr;
			}
		}

		public static bool ParseFunc(string str, out string funcname, out List<string> funcparam) {
			str = str.Trim();
			Match m = RegFuncName.Match(str);
            if (!m.Success) {
                funcname = null;
                funcparam = null;
                return false;
            }
			funcname = m.Groups[1].Value;
			funcparam = new List<string>();
			// The appended comma lets the last argument match too: for ANCHOR(hand, fx01) the text
			// "hand, fx01," yields hand and fx01.
			m = RegFuncParam.Match(m.Groups[2].Value + ",");
			while (m.Success) {
				funcparam.Add(m.Groups[1].Value);
				m = m.NextMatch();
			}
			return true;
        }

        #endregion

    }
}
