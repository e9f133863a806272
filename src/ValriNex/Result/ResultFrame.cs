/*
 * A result panel showing either a Next or an OK button, both routed to one public onClickButton
 * callback. Awake finds both buttons and their parent objects, wires the clicks, and starts in the
 * Next state with the OK parent hidden. Start then hides the whole panel until Show is called.
 * SetButtonType swaps which parent is visible through FadeSetActive, and SetButtonEnabled toggles
 * both buttons together.
 */
using System;
using Prirerex;
using UnityEngine;

namespace ValriNex.Result {
    public class ResultFrame : MonoBehaviour {
        public enum ButtonType {
            None,

            Next,
            OK,
        }

        public Action onClickButton;

        private ButtonType buttonType;
        private GameObject buttonNextParent;
        private GameObject buttonOKParent;

        private UIButton buttonNext;
        private UIButton buttonOK;


        void Awake() {
            this.buttonNext = Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonNext", true);
            this.buttonNext.onClick.Add(new EventDelegate(this.OnClickButton));
            this.buttonOK = Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonOK", true);
            this.buttonOK.onClick.Add(new EventDelegate(this.OnClickButton));
            // This must agree with the visibility set below, because SetButtonType ignores any
            // call whose type equals the stored one.
            this.buttonType = ButtonType.Next;

            this.buttonNextParent = Util.Find(this.gameObject, "ButtonNextParent", true);
            this.buttonOKParent = Util.Find(this.gameObject, "ButtonOKParent", true);
            this.buttonOKParent.SetActive(false);
        }

        void Start() {
            this.gameObject.SetActive(false);
        }


        public void Show(bool flg) {
            this.gameObject.SetActive(flg);
        }


        public void SetButtonType(ButtonType type) {
            if (this.buttonType == type) {
                return;
            }

            this.buttonType = type;

            // With None both comparisons are false, so both parents get hidden.
            FadeSetActive.Get(this.buttonNextParent).SetActive(type == ButtonType.Next);
            FadeSetActive.Get(this.buttonOKParent).SetActive(type == ButtonType.OK);
        }

        public void SetButtonEnabled(bool flg) {
            this.buttonNext.isEnabled = flg;
            this.buttonOK.isEnabled = flg;
        }


        private void OnClickButton() {
            if(this.onClickButton != null) {
                this.onClickButton();
            }
        }
    }
}
