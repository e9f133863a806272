using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// Text balloon of a prayer's voice. It follows its location and removes itself after showTime
	/// seconds of logic time.
	/// </summary>
	public class VoiceTextBalloon : MonoBehaviour
	{
		public enum BalloonType
		{
			Normal,
			Glad,
			Alert,
		}

		/// <summary>
		/// Seconds shown
		/// </summary>
		public float showTime = 3f;

		UILabel label;
		LogicWaitTimer hideTimer;

		void Awake()
		{
			label = Util.GetCompontInChildren<UILabel>(gameObject, true);
			hideTimer = new LogicWaitTimer();
		}

		void OnDestroy()
		{
			hideTimer.Clear();
		}

		void LateUpdate()
		{
			if (location != null) {
				transform.position = location.position;
			}
		}

		/// <summary>
		/// Where the balloon is attached
		/// </summary>
		public Transform location { get; private set; }

		/// <summary>
		/// Shows text in the frame of btype above location; the frames are the children named
		/// after the balloon types.
		/// </summary>
		public void Show(string text, BalloonType btype, Transform loc)
		{
			location = loc;
			LateUpdate();
			label.text = text;
			foreach (BalloonType t in System.Enum.GetValues(typeof(BalloonType))) {
				GameObject frame = Util.Find(gameObject, t.ToString(), false);
				if (frame != null) {
					frame.SetActive(t == btype);
				}
			}

			hideTimer.Clear();
			hideTimer.Start(showTime, _n => {
				Hide();
			});
		}

		/// <summary>
		/// Removes it
		/// </summary>
		public void Hide()
		{
			hideTimer.Clear();
			location = null;
			Object.Destroy(gameObject);
		}

		/// <summary>
		/// Makes a text balloon
		/// </summary>
		public static VoiceTextBalloon Make()
		{
			GameObject obj = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/VoiceTextBalloon", true);
			return Util.GetComponent<VoiceTextBalloon>(obj, true);
		}
	}
}
