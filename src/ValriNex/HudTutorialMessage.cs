/*
 * Tutorial text box that types out a message and drives a next button. Show starts typing and
 * enables the button; when typing ends, the next indicator appears and onEndMessage fires. The
 * button works in two steps: a press while typing finishes the text at once and fires
 * onEndMessage, and a press after that disables the button, hides the indicator and fires
 * onNextMessage.
 */
using System;

namespace ValriNex
{
    public class HudTutorialMessage : UnityEngine.MonoBehaviour
    {
        private UIButton buttonNext;
        private Game.TypewriterLabel typewriterLabel;
        private UnityEngine.GameObject nextIndicator;
        public Action onEndMessage;
        public Action onNextMessage;

        public HudTutorialMessage()
        {
        }

        private void Awake()
        {
            nextIndicator = Prirerex.Util.Find(gameObject, "NextIndicator");
            typewriterLabel = Prirerex.Util.FindAndGetComponent<Game.TypewriterLabel>(gameObject, "LabelMessage");
            buttonNext = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ButtonNext");
            buttonNext.onClick.Add(new EventDelegate(OnNextButton));
        }

        public void Clear()
        {
            // Completes any message still being typed before the label is emptied and the button
            // and indicator are turned off.
            ShowSkip();
            buttonNext.isEnabled = false;
            typewriterLabel.Show(string.Empty, false, null);
            Prirerex.FadeSetActive.Get(nextIndicator).SetActive(false);
        }

        public void Show(string text)
        {
            Prirerex.FadeSetActive.Get(nextIndicator).SetActive(false);
            buttonNext.isEnabled = true;
            typewriterLabel.Show(text, true, OnTypewriterEnd);
        }

        public void ShowSkip()
        {
            typewriterLabel.ShowSkip();
        }

        public bool nowTyping {
            get {
                return typewriterLabel.nowTyping;
            }
        }

        private void OnTypewriterEnd()
        {
            Prirerex.FadeSetActive.Get(nextIndicator).SetActive(true);
            if (onEndMessage != null) {
                onEndMessage();
            }
        }

        private void OnNextButton()
        {
            if (typewriterLabel.nowTyping) {
                Prirerex.FadeSetActive.Get(nextIndicator).SetActive(true);
                typewriterLabel.ShowSkip();
                if (onEndMessage != null) {
                    onEndMessage();
                }
                return;
            }

            // Disabling the button here keeps a further press from firing onNextMessage again
            // until the next Show enables it.
            buttonNext.isEnabled = false;
            Prirerex.FadeSetActive.Get(nextIndicator).SetActive(false);
            if (onNextMessage != null) {
                onNextMessage();
            }
        }
    }
}
