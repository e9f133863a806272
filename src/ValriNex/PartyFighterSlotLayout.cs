/*
 * Lays out the fighter slots side by side and animates their size when the selected slot changes.
 * Each slot's size ratio is normalized so the ratios sum to the slot count. Each slot is then
 * scaled by its ratio and placed so that every slot starts where the previous one ends.
 * AnimationCoroutine waits for slot entrance animations, then eases from the last applied ratios
 * to the targets and writes every frame back into lastSlotRatio. Because of that write-back, a
 * restarted animation continues from where the slots are now.
 */
using UnityEngine;
using System.Collections;
using System;


namespace ValriNex
{
	public class PartyFighterSlotLayout : MonoBehaviour
	{
        const float AnimationTime = 0.2f;   //複数パーティからパーティに切り替えた際の移動アニメーションにかかる時間

        const int MaxSlotCount = 3;

        /// <summary>
        /// Number of slots found in Awake; loops use this count even though the arrays hold
        /// MaxSlotCount entries.
        /// </summary>
        int slotCount = 0;

        public float slotW = 374.0f;       //!< スロット１つの横幅

        public float slotX = 0.0f;          //!< スロットの開始横始点

        public float slotY = 0.0f;          //!< スロットの一番下の縦始点

        public PartyFighterSlot[] fighterSlots; //!< FighterSlotの配列

        /// <summary>
        /// Target ratios before normalization, set through SetRatio.
        /// </summary>
        public float[] nextSlotRatio;          //!< 次の位置

        /// <summary>
        /// Normalized ratios most recently applied to the transforms; they start at 1 for each
        /// slot.
        /// </summary>
        public float[] lastSlotRatio;           //!< 終了時のRatio
        
        Prirerex.FrameCoroutine frameCoroutine;
        
        float[] startratio = new float[MaxSlotCount];		
        float[] nextratio = new float[MaxSlotCount];		
        float[] tmpratio = new float[MaxSlotCount];
        
		/// <summary>
		/// Selected slot, or -1 for none.
		/// </summary>
		int mSelectSlot;
        
		public PartyFighterSlotLayout()        {
        }
		
		void Awake()        {
            fighterSlots = Prirerex.Util.FindComponentsNumbering<PartyFighterSlot>(gameObject, "FighterSlot{0}", true);
            slotCount = fighterSlots.Length;
            nextSlotRatio = new float[MaxSlotCount];
            lastSlotRatio = new float[MaxSlotCount];
            for (int i = 0; i < slotCount; ++i)
            {
                lastSlotRatio[i] = 1.0f;
                nextSlotRatio[i] = 1.0f;
            }

            frameCoroutine = new Prirerex.FrameCoroutine();

            mSelectSlot = -1;
        }
        
		void OnDisable()        {
			if (frameCoroutine != null)			{
				frameCoroutine.Clear();
			}
        }
        
		public int selectSlot        {
            get { return mSelectSlot; }
            set
            {
                // Setting the same value again does not restart the animation.
                if (mSelectSlot == value)
                {
                    return;
                }

                mSelectSlot = value;

                // Unselected slots get 0.9 and the selected slot gets 1.2. Example with three
                // slots and slot 1 selected: the ratios are 0.9, 1.2 and 0.9, their total is 3, so
                // they stay the same after normalizing. With slotW 374 the slots start at x
                // offsets 0, 336.6 and 785.4.
                SetRatio(0, 0.9f);
                SetRatio(1, 0.9f);
                SetRatio(2, 0.9f);

                if (mSelectSlot < 0)
                {
                    // Any negative value is stored as -1, and every slot keeps 0.9, which
                    // normalizes to 1.
                    mSelectSlot = -1;
                }
                else
                {
                    SetRatio(mSelectSlot, 1.2f);
                }

                StartAnimation();
            }
        }

		public void SetRatio(int index, float ratio)		{
			Prirerex.Log.Assert(0 <= index && index < nextSlotRatio.Length, "index:{0}", index);
			nextSlotRatio[index] = ratio;
        }
        
		public void StartAnimation()        {
            // Stops any running animation, so only one coroutine writes the layout at a time.
            frameCoroutine.Clear();
            frameCoroutine.Start(AnimationCoroutine());
        }

        IEnumerator AnimationCoroutine()
        {
            // Waits until no slot is still playing its entrance animation.
            while(AnySlotShowAnimation())
            {
                yield return 0;
            }

            lastSlotRatio.CopyTo(startratio, 0);
            nextSlotRatio.CopyTo(nextratio, 0);

            ConvertNormalizedRatio(startratio);
            ConvertNormalizedRatio(nextratio);

            float progress_time = 0.0f; 

            while (progress_time < AnimationTime)
            {
                progress_time += Time.deltaTime;

                for (int i = 0; i < slotCount; ++i)
                {
                    // The progress fraction passes 1 on the last frame; the result is normalized
                    // again on the next line.
                    tmpratio[i] = Prirerex.LerpEaseIn.Calc(startratio[i], nextratio[i], progress_time / AnimationTime);
                }

                ConvertNormalizedRatio(tmpratio);

                tmpratio.CopyTo(lastSlotRatio, 0);

                UpdateLayout(tmpratio);
                
                yield return 0;
            }
		}

        bool AnySlotShowAnimation()
        {
            for (int i = 0; i < slotCount; ++i)
            {
                if (fighterSlots[i].nowShowAnimation)
                {
                    return true;
                }
            }

            return false;
        }

        void UpdateLayout(float[] normalizedratio)
        {
            var cur = new Vector3(slotX, slotY, 0.0f);

            for (int i = 0; i < slotCount; ++i)
			{				
                Transform trans = fighterSlots[i].transform;

                trans.localPosition = cur;
                trans.localScale = Vector3.one * normalizedratio[i];

                // Moves the cursor by the slot's scaled width, so slots stay packed edge to edge
                // whatever their scales.
                cur.x += slotW * normalizedratio[i];
            }
        }

        void ConvertNormalizedRatio(float[] slotratio) // 正規化
        {
            float total = 0.0f;
            // Sums only the entries in use; arrays are sized to MaxSlotCount.
            for (int i = 0; i < slotCount; ++i)
            {
                total += slotratio[i];
            }

            for (int i = 0; i < slotCount; ++i)
            {
                // Scales the entries so their sum equals slotCount. Example: 1, 1, 2 with three
                // slots has a total of 4 and becomes 0.75, 0.75, 1.5.
                slotratio[i] = slotCount * slotratio[i] / total;
            }
        }
    }
}
