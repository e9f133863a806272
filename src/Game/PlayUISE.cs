/*
 * Plays the UI sound effect picked by seType when the event chosen by trigger happens: the
 * component being enabled or disabled, an OnClick or OnPress message, or an OnEvent call whose
 * name equals _name. Each handler returns early unless trigger matches, then gets the clip from
 * SoundUISE and plays it through SoundUtil.PlaySE with 0f as the second argument.
 */
using UnityEngine;

namespace Game
{
	public class PlayUISE : MonoBehaviour
	{
		public enum Trigger
		{
			OnClick,
			OnHover,
			OnPress,
			OnRelease,
			OnEnable,
			OnDisable,
			OnEvent,
		}

		[Header("音を鳴らすタイミング")]
		public PlayUISE.Trigger trigger;

		[Header("鳴らす音のタイプ")]
		public SoundUISE.SE seType;

		[Header("受け付けるイベント名")]
		public string _name;

		public void OnEvent(string name)
		{
			// OnEvent is public and can be called directly, so it checks enabled itself before
			// playing.
			if (!base.enabled)
			{
				return;
			}
			if (this.trigger != PlayUISE.Trigger.OnEvent)
			{
				return;
			}
			if (this._name != name)
			{
				return;
			}
			Prirerex.SoundUtil.PlaySE(SoundUISE.Get(null).GetSE(this.seType), 0f);
		}

		private void OnEnable()
		{
			if (this.trigger != PlayUISE.Trigger.OnEnable)
			{
				return;
			}
			Prirerex.SoundUtil.PlaySE(SoundUISE.Get(null).GetSE(this.seType), 0f);
		}

		private void OnDisable()
		{
			if (this.trigger != PlayUISE.Trigger.OnDisable)
			{
				return;
			}
			Prirerex.SoundUtil.PlaySE(SoundUISE.Get(null).GetSE(this.seType), 0f);
		}

		private void OnClick()
		{
			if (this.trigger != PlayUISE.Trigger.OnClick)
			{
				return;
			}
			Prirerex.SoundUtil.PlaySE(SoundUISE.Get(null).GetSE(this.seType), 0f);
		}

		private void OnPress(bool isPressed)
		{
			// A press (isPressed true) plays only for trigger OnPress, and a release only for
			// OnRelease; for example, a release with trigger OnPress makes both inner clauses
			// true, so nothing plays.
			if (!((!isPressed || this.trigger != PlayUISE.Trigger.OnPress) && (isPressed || this.trigger != PlayUISE.Trigger.OnRelease)))
			{
				Prirerex.SoundUtil.PlaySE(SoundUISE.Get(null).GetSE(this.seType), 0f);
			}
		}
	}
}
