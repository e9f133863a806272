/*
 * Adds four debug buttons that each set the layout ratios of party slots 0, 1 and 2 and then start
 * the slot layout animation. The digits in a label give each slot's ratio in order, with 1 meaning
 * 1.0 and 2 meaning 1.2, so "Anim 121" gives slot 1 the ratio 1.2.
 */
using ValriNex;
using Prirerex;
using UnityEngine;

namespace Test
{
    public class HudTestPartyFighterSlotLayout : MonoBehaviour
    {
        PartyFighterSlotLayout slotLayout;
        DebugGUI debugGUI;

        void Awake()
        {
            slotLayout = Util.GetComponent<PartyFighterSlotLayout>(gameObject);
            debugGUI = gameObject.AddComponent<DebugGUI>();

            debugGUI.AddButton("Anim 111", () =>
            {
                // All three ratios are set before every animation, so no value from an earlier
                // button carries over.
                slotLayout.SetRatio(0, 1f);
                slotLayout.SetRatio(1, 1f);
                slotLayout.SetRatio(2, 1f);
                slotLayout.StartAnimation();
            });

            debugGUI.AddButton("Anim 121", () =>
            {
                slotLayout.SetRatio(0, 1f);
                slotLayout.SetRatio(1, 1.2f);
                slotLayout.SetRatio(2, 1f);
                slotLayout.StartAnimation();
            });

            debugGUI.AddButton("Anim 211", () =>
            {
                slotLayout.SetRatio(0, 1.2f);
                slotLayout.SetRatio(1, 1f);
                slotLayout.SetRatio(2, 1f);
                slotLayout.StartAnimation();
            });

            debugGUI.AddButton("Anim 112", () =>
            {
                slotLayout.SetRatio(0, 1f);
                slotLayout.SetRatio(1, 1f);
                slotLayout.SetRatio(2, 1.2f);
                slotLayout.StartAnimation();
            });
        }
    }
}
