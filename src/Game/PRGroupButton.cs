/*
 * Toggle button for a group. While selected, it is disabled and its tweeners play forward; when
 * deselected, they play in reverse. Each click flips the state and then raises onClick with this
 * button.
 */
using UnityEngine;
using System;

namespace Game {
	public class PRGroupButton : MonoBehaviour {
		public event Action<PRGroupButton> onClick;

		private UIButton button;
		private Prirerex.InvokeTweeners invokeTweeners;
		private bool isSelected;

		void Awake() {
			button = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "Button");
			invokeTweeners = Prirerex.Util.AddComponentIfNotExist<Prirerex.InvokeTweeners>(button.gameObject);
			EventDelegate.Set(
				button.onClick,
				OnButtonClick
			);
		}


		public void SetSelect(bool flg) {
			// Setting the same state again returns early, so tweens are not replayed.
			if(isSelected == flg)
				return;
			isSelected = flg;
			button.isEnabled = !flg;
			if (isSelected) {
				invokeTweeners.PlayFoward();
			}
			else {
				invokeTweeners.PlayReverse();
			}
		}

		public void SetGroup(int g) {
			group = g;
		}

		public int group {
			get;
			private set;
		}

		private void OnButtonClick() {
			SetSelect(!isSelected);
			// Listeners see the state that has already been flipped.
			if (onClick != null) {
				onClick(this);
			}
		}
	}
}
