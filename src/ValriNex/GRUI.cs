/*
 * Caches the gacha result UI parts found by child name in Awake (the dialog parent, the scroll
 * frame under the "Gacha" child, and the message) and exposes them read-only; Clear only clears
 * the scroll frame.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class GRUI : MonoBehaviour 
	{

		void Awake()
		{
			dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject, "DialogParentDetect");

			GameObject gacha = Util.Find(gameObject, "Gacha");

			scrollFrame = Util.FindAndGetComponent<GRScrollFrame>(gacha, "ScrollFrame");

			message = Util.FindAndGetComponent<GRMessage>(gameObject, "message");
		}
		//==================================================
		//property
		//==================================================

		public GRScrollFrame		scrollFrame { get; private set; }
		public DialogParent			dialogParent { get; private set; }

		public GRMessage				message { get; private set; }



		/// <summary>掃除用</summary>
		public void Clear()
		{
			scrollFrame.Clear();
		}
	}
}
