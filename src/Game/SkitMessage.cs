/*
 * Skit message window: it types text through a TypewriterLabel, shows an optional prayer portrait
 * and drives one next button. A press while typing completes the text and raises onEndMessage. A
 * press after typing clears the label, disables the button and raises onNextMessage, which
 * JobMessage waits on. The next indicator appears only once the text is complete.
 */
using UnityEngine;
using System;
namespace Game
{
	/// <summary>
	/// メッセージウインドウ
	/// </summary>
	public class SkitMessage : MonoBehaviour
	{
		private UIButton buttonNext;
		private TypewriterLabel typewriterLabel;
		private SkitMessagePrayer skitMessagePrayer;
        public Action onEndMessage;
        public Action onNextMessage;
		private TweenAlpha tweenAlpha;
		private GameObject nextIndicator;

		/// <summary>
		/// Captured from the label the first time the speed is set; -1 means it has not been
		/// captured yet.
		/// </summary>
		private int	defaultTypewriterSpeed = -1;
		// メッセージ横表示位置
		private UIWidget labelMessagePos1;
		private UIWidget labelMessagePos2;
		private void Awake()
		{
			tweenAlpha = Prirerex.Util.AddComponentIfNotExist<TweenAlpha>(gameObject);
			nextIndicator = Prirerex.Util.Find(this.gameObject, "NextIndicator", true);
			typewriterLabel = Prirerex.Util.FindAndGetComponent<TypewriterLabel>(this.gameObject, "LabelMessage", true);
			buttonNext = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonNext", true);
			if(Root.Get() != null)
        		GeneUtil._EventDelegate.Set(buttonNext.onClick,OnNextButton);
         	else
			EventDelegate.Set(buttonNext.onClick, this.OnNextButton);
			// The portrait and the two position markers are looked up without force, and every use
			// of them checks for null.
			skitMessagePrayer = Prirerex.Util.FindAndGetComponent<SkitMessagePrayer>(this.gameObject, "Prayer", false);

			labelMessagePos1 = Prirerex.Util.FindAndGetComponent<UIWidget>(this.gameObject, "LabelMessagePos1", false);
			labelMessagePos2 = Prirerex.Util.FindAndGetComponent<UIWidget>(this.gameObject, "LabelMessagePos2", false);
		}
		public void Clear()
		{
			// tweenAlpha is assigned in Awake, so null here means Awake has not run and the other
			// references are unset.
			if (tweenAlpha == null) {
				return;
			}
			ShowSkip();
			typewriterSpeed = -1;
			buttonNext.isEnabled = false;
			typewriterLabel.Show(string.Empty, false);
			SetMessagePrayerVisible(false);
			Prirerex.FadeSetActive.Get(nextIndicator).SetActive(false);
		}
		public void Show(string text, PRPrayerInfo prayerinfo)
		{
			SetMessagePrayerVisible(prayerinfo != null);
			if(prayerinfo != null && skitMessagePrayer != null)
			{
				skitMessagePrayer.LoadStart(prayerinfo);
			}
			// メッセージ横表示位置
			//データがNullの場合は、Labelを右側にする。
			UIWidget labelMessagePos = (prayerinfo != null) ? labelMessagePos1 : labelMessagePos2;
			// The marker's size and position are copied onto the label on every Show, so switching
			// between speaker and narration lines relays the label each time.
			if(labelMessagePos != null)
			{
				//デフォルト値を元に戻す。
				typewriterLabel.label.width = labelMessagePos.width;
				typewriterLabel.label.height = labelMessagePos.height;
				typewriterLabel.transform.localPosition = labelMessagePos.transform.localPosition;
			}
			// Kept hidden until the text is fully shown, either by OnTypewriterEnd or by a press
			// during typing.
			Prirerex.FadeSetActive.Get(nextIndicator).SetActive(false);
			buttonNext.isEnabled = true;
			typewriterLabel.Show(text, true, OnTypewriterEnd);
		}
		public void ShowSkip()
		{
			if(typewriterLabel != null)
			{
				typewriterLabel.ShowSkip();
			}
			
		}
		public bool nowTyping
		{
			get
			{
				return this.typewriterLabel.nowTyping;
			}
		}
		
		private void OnTypewriterEnd()
		{
			Prirerex.FadeSetActive.Get(nextIndicator).SetActive(true);
			if(this.onEndMessage != null)
				this.onEndMessage();	
		}

		/// <summary>
		/// Characters per second on the typewriter effect. The setter captures the original speed
		/// on first use; a positive value is applied as given, and zero or below restores the
		/// captured speed. For example, setting 40 and then -1 returns to the original speed.
		/// </summary>
		public int typewriterSpeed
		{
			get
			{
				return typewriterLabel.typewriterEffect.charsPerSecond;
			}
			set
			{
                if(typewriterLabel == null)
				{
					return;
				}

				if(defaultTypewriterSpeed <0)
				{
					defaultTypewriterSpeed = typewriterLabel.typewriterEffect.charsPerSecond;
				}
				if(value <= 0)
				{
					typewriterLabel.typewriterEffect.charsPerSecond = defaultTypewriterSpeed;
				}
				else
				{
					typewriterLabel.typewriterEffect.charsPerSecond = value;
				}
			}
		}
		public void SetVisible(bool flg,bool animation)
		{
			if(flg)
			{
				tweenAlpha.PlayForward();
			}
			else
			{
				tweenAlpha.PlayReverse();
			}
			// Without animation, the tween is stopped and sampled at once at its end: factor 0
			// after PlayReverse, 1 after PlayForward.
			if(animation == false)
			{
				tweenAlpha.enabled = false;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.tweenFactor = (tweenAlpha.amountPerDelta < 0f) ? 0f : 1f;
				tweenAlpha.Sample(tweenAlpha.tweenFactor, false);
			}
		}
		public float showDuration
		{
			get
			{
				return tweenAlpha.duration;
			}
		}
		
		public void SetMessagePrayerVisible(bool flg)
		{
			if(skitMessagePrayer != null)
			{
				Prirerex.FadeSetActive.Get(this.skitMessagePrayer.gameObject).SetActive(flg);
			}
		}
		/// <summary>
		/// A press during typing only completes the text. The next press advances, leaving the
		/// window empty until the next Show.
		/// </summary>
		private void OnNextButton()
		{
			if(typewriterLabel.nowTyping)
			{
				Prirerex.FadeSetActive.Get(nextIndicator).SetActive(true);
				typewriterLabel.ShowSkip();
				if(this.onEndMessage != null)
					this.onEndMessage();	
			}
			else
			{
				buttonNext.isEnabled = false;
				Prirerex.FadeSetActive.Get(nextIndicator).SetActive(false);
				typewriterLabel.Show(string.Empty, false);
				if(this.onNextMessage != null)
					this.onNextMessage();	
			}
		}
	}
}
