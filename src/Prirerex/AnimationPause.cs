/*
 * Pauses and resumes a group of AnimationPlayer components together. Players are collected from a
 * GameObject hierarchy, optionally filtered, and each player is registered once. Pause and Resume
 * must alternate: Pause asserts the group is not already paused, and Resume does nothing unless it
 * is. Each player keeps its own pause count, so this group's pause adds to pauses from other
 * callers instead of overriding them.
 */
using System;
using System.Collections.Generic;

namespace Prirerex
{
   public class AnimationPause
    {
        private List<AnimationPlayer> lwfObjects = null;

        public AnimationPause()
        {
            lwfObjects = new List<AnimationPlayer>();
            nowWork = false;
        }

        /// <summary>
        /// 対象AnimationPlayer設定
        /// ただし、targettestで絞る
        /// </summary>
        public void AddTargetObjectRecursive(UnityEngine.GameObject root, Predicate<AnimationPlayer> targettest)
        {
            AnimationPlayer[] objs = root.GetComponentsInChildren<AnimationPlayer>();
            foreach (AnimationPlayer aobj in objs)
            {
                // A null targettest accepts every AnimationPlayer that GetComponentsInChildren
                // returns under root.
                if (targettest == null || targettest(aobj))
                {
                    if (lwfObjects.IndexOf(aobj) >= 0)
                    {
                        //すでに登録済み
                        continue;
                    }
                    lwfObjects.Add(aobj);
                }
            }
        }

        /// <summary>
        /// 対象AnimationPlayerから除外
        /// </summary>
        public void RemoveTargetObject(AnimationPlayer obj)
        {
            if (obj == null)
            {
                return;
            }
            // A player removed while nowWork is true keeps the pause count this group gave it.
            int fi = lwfObjects.IndexOf(obj);
            if (fi >= 0)
            {
                lwfObjects.RemoveAt(fi);
            }
            else
            {
                Log.Warning("LWFObjectを削除できなかった hierarchy:{0}", Util.GetHierarchyPath(obj.gameObject));
            }
        }

        /// <summary>
        /// 動作中フラグ
        /// </summary>
        public bool nowWork { get; private set; }

        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            // Resuming before clearing gives each player back the pause this group added.
            // Otherwise the players would stay paused, with nothing left in the list to release
            // them.
            if (nowWork)
            {
                Resume();
            }
            lwfObjects.Clear();
        }

        /// <summary>
        /// ポーズする
        /// </summary>
        public void Pause()
        {
            Log.Assert(nowWork == false, "すでに動作中");
            nowWork = true;
            foreach (AnimationPlayer aobj in lwfObjects)
            {
                if (aobj != null)
                {
                    aobj.Pause();
                }
            }
        }
        /// <summary>
        /// 再開する
        /// </summary>
        public void Resume()
        {
            if (!nowWork)
            {
                return;
            }
            foreach (AnimationPlayer aobj in lwfObjects)
            {
                aobj.Resume();
            }
            nowWork = false;
        }
    }
}
