/*
 * Status dialog listing the party's fighters, with Continue and Retreat buttons. Show stores the
 * callback and fills each numbered Fighter slot, blanking slots past the end of the array. Either
 * button reports its choice through the callback and then hides and destroys the dialog.
 * MakeDialog instantiates the prefab and returns this component from it.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class HudFighterStatusDialog : MonoBehaviour
    {
        Prirerex.Dialog dialog;
        System.Action<Button> endAction;

        void Awake()
        {
            this.dialog = Util.GetComponent<Prirerex.Dialog>(gameObject);
            var button1 = Util.FindAndGetComponent<UIButton>(gameObject, "EyeButton");
            // The EyeButton is the Continue choice.
            button1.onClick.Add(new EventDelegate(OnContinueButton));
            var button2 = Util.FindAndGetComponent<UIButton>(gameObject, "Button_retreat");
            button2.onClick.Add(new EventDelegate(OnRetreatButton));
        }

        public void Show(Prirerex.DialogParent dialogparent, CharacterDataMaker maker, FighterInfo[] fighters, System.Action<Button> button)
        {
            this.endAction = button;
            var huds = Prirerex.Util.FindComponentsNumbering<HudFighterParam>(this.gameObject, "Fighters/Fighter{0}");
            // Slots and fighters are paired by index; with 4 slots and 2 fighters, slots 2 and 3
            // get SetFighter(null, null) and show placeholders.
            for (var i = 0; i < huds.Length; i++)
            {
                if (i < fighters.Length)
                {
                    huds[i].SetFighter(maker, fighters[i]);
                }
                else
                {
                    huds[i].SetFighter(null, null);
                }
            }

            this.dialog.Show(dialogparent);
        }

        public void Hide()
        {
            this.dialog.HideAndDestroy();
            // Clearing the callback keeps a later button press on the closing dialog from
            // reporting a second choice.
            this.endAction = null;
        }

        void OnContinueButton()
        {
            if (this.endAction != null)
                this.endAction(Button.Continue);
            Hide();
        }

        void OnRetreatButton()
        {
            if (this.endAction != null)
                this.endAction(Button.Retreat);
            Hide();
        }

        public static HudFighterStatusDialog MakeDialog()
        {
            var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Quest/FighterStatusDialog");
            return Prirerex.Util.GetComponent<HudFighterStatusDialog>(prefab);
        }

        public enum Button
        {
            Retreat,
            Continue,
        }
    }
}
