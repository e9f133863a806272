/*
 * Base class for fighter AI states. The constructor captures the AI, its work area, the plug and
 * the place once, so subclasses share them without looking them up again. A state must therefore
 * be constructed after FighterAI.Start has assigned fighterPlug and fighterAIWork, and it won't
 * see those values if they are replaced later.
 */
using System.Linq;
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 戦闘AIの状態の基底
    /// </summary>
    public class FighterAIState : StateNode
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_ai">戦闘AI</param>
        public FighterAIState(FighterAI _ai)
        {
            fighterAI = _ai;
            work = fighterAI.fighterAIWork;

            fighterPlug = fighterAI.fighterPlug;
            fighterPlace = fighterPlug.fighterInfo.place;
        }


        /// <summary>
        /// 戦闘機の板
        /// </summary>
        public FighterPlace fighterPlace{ get; private set; }

        /// <summary>
        /// FighterAI
        /// </summary>
        public FighterAI fighterAI { get; private set; }

        /// <summary>
        /// FighterPlug
        /// </summary>
        public FighterPlug fighterPlug { get; private set; }

        /// <summary>
        /// AIWork
        /// </summary>
        public FighterAIWork work { get; private set; }

        /// <summary>
        /// 敵AI作業領域から、ターゲットの座標を返します
        /// </summary>
        public WayPoint FigurePinInNeighborhood(FigurePlug plug)
        {
            // isActive is checked first, so an inactive plug's AI is never read. The result is
            // null unless that figure's pin is known and lies inside this fighter's neighborhood.
            if (!plug.isActive || plug.ai.work.wrkPinWayPoint == null 
                || work.wrkNeighborhood.Contains(plug.ai.work.wrkPinWayPoint) == false) {
                // pinの座標取得失敗
                // もしくは近所にいない
                return null;
            }
            return plug.ai.work.wrkPinWayPoint;
        }

    }  // FighterAIState
}
