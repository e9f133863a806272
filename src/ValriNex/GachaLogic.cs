/*
 * Static holder for gacha state shared by the fleet and result screens: the status, the debug
 * options and two flags. Initialize takes effect once. Ready requires initialization and no run in
 * progress; it fills the status from the fighter and prayers and starts logic time at normal
 * speed. Clear undoes Ready only while busy, so calls pair as Ready then Clear, and a second Ready
 * before Clear fails the assertion.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// ガチャ結果表示画面
    /// </summary>
    /// <remarks>
    /// 結果表示を決定するために必要な判定する状態変数を公開している。
    /// 
    /// </remarks>
    public static class GachaLogic
    {
        static GachaLogic()
        {
            isInitialized = false;
            debugOption = new GachaDebugOption();
            status = new GachaLogicStatus();
        }
        
        /// <summary>
        /// 初期化済みかどうか
        /// </summary>
        public static bool isInitialized { get; private set; }       
        
        /// <summary>
        /// 初期化します。起動時のフローから読んでください。
        /// </summary>
        public static void Initialize()
        {
            // Repeat calls return here, so nowBusy is reset only on the first call.
            if( isInitialized )
            {
                return;
            }
            
            isInitialized = true;            
            
            nowBusy = false;
        }
        
        public static void Ready( FighterInfo fighter, List<PrayerInfo> prayers )
        {            
            Log.Info("GachaLogic:Ready");
            Log.Assert( !nowBusy&&isInitialized, "nowBusy:{0} isInitialized:{1}", nowBusy, isInitialized );            
            Log.Assert( fighter != null, "戦士情報がnull");
            
            nowBusy = true;           
            // nowBusy is set before the status is filled, so Clear will undo this run even if
            // later steps are reached in another order.
            status.Ready( fighter, prayers );
            
            // ロジックタイムを再生状態に
            Logic.logicTime.timeScale = 1.0f;
            Logic.logicTime.Start();
        }
        
        /// <summary>
        /// データを切り捨てます
        /// </summary>
        public static void Clear()
        {
            // Returns before Initialize or when no Ready is pending, so a second Clear does
            // nothing.
            if( !isInitialized||!nowBusy )
            {
                return;
            }
            
            nowBusy = false;           
            status.Clear();
            Logic.logicTime.Clear();
        }
        
        /// <summary>
        /// ガチャ関数の結果など、状態変数
        /// </summary>
        public static GachaLogicStatus status { get; private set; }
             
        /// <summary>
        /// ガチャ画面での呼び出し中はtrue, 最終結果表示(GachaResultTask)からbeginで呼ばれればfalse. 
        /// </summary>
        public static bool nowBusy { get; private set; }
        
        /// <summary>
        /// ガチャ画面をデバッグするためのオプション
        /// </summary>
        public static GachaDebugOption debugOption { get; private set; }
    }
}
