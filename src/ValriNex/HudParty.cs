/*
 * Party HUD that owns a row of fighter slots found as numbered children under FighterSlotGrid.
 * Awake binds each slot to the shared party position, one group-touch object shared by all slots,
 * and the slot's index, and forwards every slot's fighter touch to onTouchFighter. Show fills as
 * many slots as there are fighters and hides the rest, while selectSlot is stored by the slot
 * layout rather than here.
 */
using System;
using System.Collections.Generic;

namespace ValriNex
{
    public class HudParty : UnityEngine.MonoBehaviour
    {
        private PartyFighterSlotLayout fighterSlotLayout;
        public Action<FighterInfo> onTouchFighter;

        private void Awake()
        {
            partyPosition = Prirerex.Util.FindAndGetComponent<PartyPosition>(gameObject, "Position");
            fighterSlotLayout = Prirerex.Util.FindAndGetComponent<PartyFighterSlotLayout>(gameObject, "FighterSlotGrid");

            fighterSlots = Prirerex.Util.FindComponentsNumbering<PartyFighterSlot>(gameObject, "FighterSlotGrid/FighterSlot{0}", true);
            Hud.PrayerColliderGroupTouch groupTouch = new Hud.PrayerColliderGroupTouch();
            for (int i = 0; i < fighterSlots.Length; ++i) {
                PartyFighterSlot slot = fighterSlots[i];
                slot.Initialize(partyPosition, groupTouch, i);
                slot.onTouchFighter += OnTouchFighter;
            }
        }

        public void Hide()
        {
            for (int i = 0; i < fighterSlots.Length; ++i) {
                fighterSlots[i].gameObject.SetActive(false);
            }
        }
        
        public void Show(CharacterDataMaker maker, List<FighterInfo> fighters)
        {
            Prirerex.Log.Assert(maker != null && fighters != null);
            
            for (int i = 0; i < fighterSlots.Length; ++i) {
                // With three fighters and five slots, slots 0 to 2 are filled and shown and slots
                // 3 and 4 are hidden; fighters beyond the slot count are not shown at all.
                if (i < fighters.Count) {
                    fighterSlots[i].gameObject.SetActive(true);
                    fighterSlots[i].UpdateFirst(maker, fighters[i]);
                    fighterSlots[i].UpdateUI(fighters[i]);
                    // The argument grows by 0.5 per index, so slot 0 gets 0, slot 1 gets 0.5 and
                    // slot 2 gets 1.0, giving each later slot a larger value.
                    fighterSlots[i].ShowAnimation(i * 0.5f);
                } else {
                    fighterSlots[i].gameObject.SetActive(false);
                }
            }
        }

        public void Clear()
        {
            for (int i = 0; i < fighterSlots.Length; ++i) {
                fighterSlots[i].Clear();
            }
            // The layout's selection is reset to -1 only after every slot has been cleared.
            selectSlot = -1;
        }

        public PartyFighterSlot[] fighterSlots {
            get;
            private set;
        }

        public int selectSlot {
            get {
                return fighterSlotLayout.selectSlot;
            }
            set {
                fighterSlotLayout.selectSlot = value;
            }
        }

        public PartyPosition partyPosition {
            get;
            private set;
        }

        private void OnTouchFighter(FighterInfo fighter)
        {
            if (onTouchFighter != null) {
                onTouchFighter(fighter);
            }
        }
    }
}
