/*
 * Controls one fighter slot: the fighter icon, a row of numbered prayer children, a wait-then-play
 * entrance animation and a touch event. Initialize must run first; until it does, Clear returns
 * early. UpdateFirst sets the parts that do not change, and UpdateUI refreshes the fighter and
 * stores the data that the touch event passes on. PartyFighterSlotLayout reads nowShowAnimation
 * and holds its resize animation until the entrance animation is done.
 */
using UnityEngine;
using System;

namespace ValriNex
{
	/// <summary>
	/// 一つの戦闘員のスロットを制御するコンポーネント
	/// </summary>
	public class PartyFighterSlot : MonoBehaviour
	{
        /// <summary>
        /// Stores the last fighter given to UpdateUI. Clear sets it to null, so a touch after Clear
        /// reports null.
        /// </summary>
        FighterInfo fighterInfo;
        Prirerex.InvokeTweeners invokeTweeners;
        Prirerex.WaitTimerSecond waitTimer;
        Prirerex.DialogParent balloonDialogParent;

        /// <summary>
        /// Guards Clear, because OnDisable can fire before Initialize has set up the timer and
        /// children.
        /// </summary>
        bool isInitialized;

        /// <summary>
        /// 戦闘員のアイコンが押下された時のイベント
        /// </summary>
        public event Action<FighterInfo> onTouchFighter;

		
		public PartyFighterSlot()        {
        }
		
		public void Initialize(
			PartyPosition pos,
			ValriNex.Hud.PrayerColliderGroupTouch collidergroup,
			int fighter_index)        {
            isInitialized = true;

            fighterInfo = null;
            waitTimer = new Prirerex.WaitTimerSecond();
            invokeTweeners = Prirerex.Util.AddComponentIfNotExist<Prirerex.InvokeTweeners>(gameObject);
            
            //バル壁用ダイアログの位置を初期化
            balloonDialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(gameObject, "BalloonDialogParent", true);
            // Every prayer balloon on this slot opens under this parent, so its origin is reset to
            // the slot.
            balloonDialogParent.transform.localPosition = Vector3.zero;

            partyFighter = Prirerex.Util.FindAndGetComponent<PartyFighter>(gameObject, "Fighter", true);
            partyFighter.Initialize(pos);
            partyFighter.onTouchFighter += OnTouchFighter;

            // Finds children named "Prayer0", "Prayer1" and so on, and passes each its index so a
            // prayer knows its fighter and position.
            partyPrayers = Prirerex.Util.FindComponentsNumbering<PartyPrayer>(gameObject, "Prayer{0}", true);
            for (int i = 0; i < partyPrayers.Length; ++i)
            {
                partyPrayers[i].Initialize(pos, collidergroup, balloonDialogParent, fighter_index, i);
            }
        }
        
		void OnDisable()        {
            Clear();
        }
        
		public void Clear()        {
            if (isInitialized == false)
            {
                return;
            }

            fighterInfo = null;

            if (partyFighter != null)
            {
                partyFighter.Clear();
            }

            if (partyPrayers != null)
            {
                Array.ForEach(partyPrayers, (_p) => { _p.Clear(); });
            }

           if (waitTimer != null)
           {
               waitTimer.Clear();
           }

            nowShowAnimation = false;
        }

        public void ShowAnimation(float wait)
        {
            // Stays true from the call until the tween completes after the wait. The layout's
            // AnimationCoroutine polls it.
            nowShowAnimation = true;
            // Rewinds first, so a replay always starts from the first frame.
            invokeTweeners.ResetToBeginning();
            waitTimer.Start(wait, (int _n) =>
            {
                invokeTweeners.PlayFoward(() =>
                {
                    nowShowAnimation = false;                   
                });
            });
        }

        /// <summary>
        /// 変化なしの表示要素を反映を表示
        /// </summary>
        public void UpdateFirst(CharacterDataMaker iconmaker, FighterInfo fighter)
        {
            partyFighter.UpdateIcon(iconmaker, fighter);

            // Example: with four prayer children, one equipped prayer and maxPrayerCount 2, child
            // 0 shows the prayer, child 1 is an empty unlocked slot and children 2 and 3 show the
            // lock.
            for (int i = 0; i < partyPrayers.Length; ++i)
            {
                if (i < fighter.prayerInfoList.Count)
                {
                    partyPrayers[i].UpdateFirst(iconmaker, fighter.prayerInfoList[i], false);
                }
                else
                {
                    partyPrayers[i].UpdateFirst(null, null, i < fighter.maxPrayerCount);
                }
            }
        }
        
        /// <summary>
        /// 表示要素の情報を反映
        /// </summary>
        public void UpdateUI(FighterInfo fighter)
        {
            // A null fighter leaves the stored fighter and the display unchanged.
            if (fighter == null)
            {
                return;
            }

            this.fighterInfo = fighter;
            partyFighter.UpdateUI(fighter);
        }

        void OnTouchFighter()
        {
            if (onTouchFighter != null)
            {
                onTouchFighter(fighterInfo);
            }
        }

        public PartyFighter partyFighter { get; private set; }
        public PartyPrayer[] partyPrayers { get; private set; }
        public bool nowShowAnimation { get; private set; }
    }
}
