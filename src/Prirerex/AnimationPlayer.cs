/*
 * Plays a clip of the legacy Animation component by setting the AnimationState times itself each
 * frame and sampling them, while the Animation component stays disabled. Play picks the clip (an
 * explicit name, then a case-insensitive regex, then the first state), sets the speed sign and
 * start time from playDirection and playStartTime, and enables this component so that Update runs.
 * Update scales the delta by playbackSpeed and clamps each playing state at its end. When no state
 * is still moving, Update either restarts the loop or stops and raises onFinished. Pause and
 * Resume keep a nested count that freezes time without ending playback.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace Prirerex
{
    /// <summary>
    ///アニメーションの再生クラス
    /// </summary>
    [AddComponentMenu("Talvevio/AnimationPlayer")]
    public class AnimationPlayer : MonoBehaviour
    {
        /// <summary>
        /// 再生方向
        /// </summary>
        public enum Direction
        {
            Reverse = -1,
            Forward = 1,
        }
        /// <summary>
        /// 再生終了イベント
        /// </summary>
        public event Action<AnimationPlayer> onFinished;

        /// <summary>
        /// 再生方向
        /// </summary>
        public Direction playDirection
        {
            get;
            set;
        }

        /// <summary>
        /// 再生するクリップ名
        /// </summary>
        private string playClipName;

        /// <summary>
        /// 繰り返し再生するかどうか
        /// </summary>
        public bool playLoop
        {
            get;
            set;
        }

        /// <summary>
        /// 再生するクリップ名
        /// 無指定の場合はアニメーションから自動決定
        /// </summary>
        private string mClipName;
        /// <summary>
        /// Setting clipName clears clipNamePattern and the reverse, so at most one of them selects
        /// the clip. An empty value falls through to the next rule in PlayInternal.
        /// </summary>
        public string clipName
        {
            get
            {
                return mClipName;
            }
            set 
            { 
                mClipNamePattern = string.Empty;                             
                mClipName = value; 
            }
        }
        /// <summary>
        /// クリップ名の正規表現パターン
        /// </summary>
        private string mClipNamePattern;
        public string clipNamePattern
        {
            get
            {
                return mClipNamePattern;
            }
            set 
            { 
                mClipName = string.Empty;
                mClipNamePattern = value; 
            }
        }

        /// <summary>
        /// ポーズカウント
        /// </summary>
        private int pauseCount;
        /// <summary>
        /// ポーズする
        /// </summary>
        public void Pause()
        {
            // Calls nest: two Pause calls need two Resume calls before time moves again.
            pauseCount++;
        }
        /// <summary>
        /// 再開する
        /// </summary>
        public void Resume()
        {
            // Extra Resume calls are ignored, so the count never goes below zero.
            if (pauseCount <= 0)
            {
                return;
            }
            pauseCount--;
        }

        /// <summary>
        /// 使用する時間アクセサ
        /// </summary>
        public IDeltaTime deltaTime
        {
            get;
            set;
        }

        /// <summary>
        /// A deltaTime assigned before Awake is kept. Otherwise Awake creates a DeltaTime.
        /// </summary>
        public AnimationPlayer()
        {
            deltaTime = null;
            pauseCount = 0;
            playbackSpeed = 1.0f;
        }
        void Awake()
        {
            nowPlaying = false;
            // The component starts disabled so Unity calls Update only after PlayInternal enables
            // it. The Animation component is also disabled, so only this class moves the clip
            // times.
            enabled = false;
            playLoop = false;
            if (deltaTime == null)
            {
                deltaTime = new DeltaTime();
            }
            playDirection = Direction.Forward;
            Log.Assert(animation != null, "animationがみつからない hierarchy:{0}", Util.GetHierarchyPath(gameObject));
            if (animation.playAutomatically)
            {
                animation.playAutomatically = false;
            }
            animation.enabled = false;
            playClipName = string.Empty;
            clipName = string.Empty;
            clipNamePattern = string.Empty;
        }
        void Update()
        {
            if (nowPlaying == false)
            {
                return;
            }
            float dt = deltaTime.UpdateDelta() * playbackSpeed;
            if (dt == 0.0f)
            {
                return;
            }
            // While paused, the frame still runs with zero delta, so the pose is resampled and the
            // end check still runs.
            if (pauseCount > 0)
            {
                dt = 0.0f;
            }
            // Set when any playing state has not yet reached its limit: 0 in reverse, its length
            // forward. Times past the limit are clamped to it.
            Boolean anyPlaying = false;
            foreach (AnimationState astate in animation)
            {
                if (animation.IsPlaying(astate.name) == false)
                {
                    continue;
                }
                // astate.speed carries the direction sign set in PlayInternal. For example, speed
                // -1 with dt 0.02 moves the time back by 0.02.
                float dspeed = astate.speed * dt;
                astate.time += dspeed;
                if (dspeed < 0.0f)
                {
                    //逆再生
                    if(astate.time > 0.0f)
                    {
                        anyPlaying = true;
                    }
                    else
                    {
                        astate.time = 0.0f;
                    }
                     
                }
                else
                {
                    //順再生
                    if (astate.time < astate.length)
                    {
                        anyPlaying = true;
                    }
                    else
                    {
                        astate.time = astate.length;
                    }
                }
            }
            // Sample applies the manually set times, because the disabled Animation component does
            // not apply them itself.
            animation.Sample();
            if (!anyPlaying)
            {
                PlayEndInternal();
            }
        }
        /// <summary>
        /// 再生を開始する
        /// </summary>
        public void Play()
        {
            if (nowPlaying)
            {
                Log.Warning("すでに再生中です hierarchy:{0}", Util.GetHierarchyPath(gameObject));
                return;
            }
            // Play is refused with only a warning while already playing or while the GameObject is
            // inactive, so call Stop first to restart.
            if (!gameObject.activeInHierarchy)
            {
                Log.Warning("{0}はactiveでないため再生できません。\n", Util.GetHierarchyPath(gameObject));
                return;
            }
            PlayInternal(playStartTime);
            return;
        }
        /// <summary>
        /// 再生を中断
        /// </summary>
        public void Stop()
        {
            // Stop leaves clip times where they are and does not raise onFinished.
            if (nowPlaying == false)
            {
                return;
            }
            nowPlaying = false;
            enabled = false;
        }
        /// <summary>
        /// 再生を最後まで進める
        /// </summary>
        public void Skip()
        {
            if (nowPlaying == false)
            {
                return;
            }
            // Moves each playing state to its end for the current direction, samples once, and
            // stops without looping or raising onFinished.
            foreach (AnimationState astate in animation)
            {
                if (animation.IsPlaying(astate.name) == false)
                {
                    continue;
                }
                if (playDirection == Direction.Forward)
                {
                    astate.time = astate.length;
                }
                else if (playDirection == Direction.Reverse)
                {
                    astate.time = 0.0f;
                }
                else
                {
                    Log.Error();
                }
            }
            animation.Sample();
            nowPlaying = false;
            enabled = false;
        }
        /// <summary>
        /// 再生中かどうか
        /// </summary>
        public bool nowPlaying
        {
            get;
            private set;
        }
        /// <summary>
        /// 再生速度
        /// </summary>
        public float playbackSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// 再生開始時間をセットする
        /// </summary>
        public float playStartTime { get; set; }

        /// <summary>
        /// 再生する
        /// </summary>
        private void PlayInternal(float starttime)
        {
            deltaTime.Clear();
            playClipName = string.Empty;
            if (!String.IsNullOrEmpty(clipName))
            {
                //すでにクリップ名が指定されていれば
                //なにもしない
                playClipName = clipName;
            }
            else if (!String.IsNullOrEmpty(clipNamePattern))
            {
                //名前パターンが指定されていれば、探す
                Regex r = new Regex(clipNamePattern.ToLower());
                // Both the pattern and the state names are lowercased, so matching ignores case.
                // The first matching state in enumeration order wins, and no match leaves
                // playClipName empty and trips the assert.
                foreach (AnimationState astate in animation)
                {
                    if (r.IsMatch(astate.name.ToLower()))
                    {
                        playClipName = astate.name;
                        break;
                    }
                }
                Log.Assert(playClipName != string.Empty, "再生クリップを決定できない。clipPattern:{0} path:{1}", clipNamePattern, Util.GetHierarchyPath(gameObject));
            }
            else
            {
                //無指定の場合は、先頭
                foreach (AnimationState astate in animation)
                {
                    playClipName = astate.name;
                    break;
                }
                Log.Assert(playClipName != string.Empty, "クリップが無い。animationPlayer:{0}", Util.GetHierarchyPath(gameObject));
            }
            //再生開始
            animation.Play(playClipName);
            //速度を合わせる
            foreach (AnimationState astate in animation)
            {
                if (astate.name != playClipName)
                {
                    //同じクリップでなければ
                    continue;
                }
                // Wraps starttime into 0 up to the clip length. With length 2, starttime 5 gives
                // ceil(-2.5) = -2, so 5 - 4 = 1. Starttime -1 gives ceil(0.5) = 1, so -1 + 2 = 1.
                // Starttime 2 gives 0.
                float offsettime = starttime + astate.length * Mathf.CeilToInt(-starttime / astate.length);
                // Only the sign of speed changes. Its magnitude still scales playback together
                // with playbackSpeed.
                if (playDirection == Direction.Forward)
                {
                    //順再生
                    astate.speed = Mathf.Abs(astate.speed);
                    astate.time = offsettime;
                }
                else if (playDirection == Direction.Reverse)
                {
                    //逆再生
                    astate.speed = -Mathf.Abs(astate.speed);
                    // Reverse play measures the offset back from the end: offset 0 on a 2-second
                    // clip starts at 2, and offset 0.5 starts at 1.5.
                    astate.time = astate.length - offsettime;
                }
                else
                {
                    Log.Error("クリップを開始できません");
                }
            }
            // Sampling here shows the starting pose at once instead of waiting for the first
            // Update.
            animation.Sample();
            nowPlaying = true;
            enabled = true;
        }

        /// <summary>
        /// 再生終了時
        /// </summary>
        private void PlayEndInternal()
        {
            // A looping player restarts from time zero, not from playStartTime, and onFinished is
            // not raised between loops.
            if (playLoop)
            {
                PlayInternal(0.0f);
            }
            else
            {
                //アニメーション終了
                nowPlaying = false;
                enabled = false;
                // nowPlaying and enabled are cleared before the event is raised, so a handler can
                // call Play again.
                if (onFinished != null)
                {
                    onFinished(this);
                }
            }
        }


        /// <summary>
        /// 何れかがプレイ中かどうか
        /// </summary>
        public static Boolean AnyNowPlaying(AnimationPlayer[] players)
        {
            // Returns at the first playing entry. An empty array gives false.
            foreach (AnimationPlayer aplay in players)
            {
                if (aplay.nowPlaying)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
