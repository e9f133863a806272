/*
 * Abstract base for breakable stage obstacles: each subclass supplies its weak point, weapon and
 * plug, is initialized with an ActionTool, and decides how to react when its weapon touches a
 * fighter.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// クラッシュアイテム
    /// 岩とか、スカルタワーとかのやられる障害物のこと
    /// </summary>
    public abstract class CrashItem : StageItem
    {
        public abstract void OnAttackToFighter(FighterFigure fighter);
        public abstract void Initialize(ActionTool tool);

        public abstract StageItemWeakPoint weakPoint { get; }
        public abstract CrashItemWeapon crashItemWeapon { get; }
        public abstract CrashItemPlug crashItemPlug { get; }
    }
}
