/*
 * Keeps one instance of an error-message layer that holds a DialogParent. Get creates it on
 * demand, and it destroys itself shortly after its last dialog is removed.
 */
using UnityEngine;

namespace Game
{
	public class ErrorMessageUI : MonoBehaviour
	{
		public Prirerex.DialogParent dialogParent { get; private set; }


		//! メンバー変数
		static ErrorMessageUI instance;
		Prirerex.WaitTimerSecond destroyTimer;

		//----------------------------------------------------------
		// Awake
		//----------------------------------------------------------
		void Awake()
		{
			// A second copy destroys itself, so instance keeps pointing at the first.
			if (instance != null)
			{
				Destroy(this.gameObject);
				return;
			}
			instance = this;
			destroyTimer = new Prirerex.WaitTimerSecond();

			//-------------------------
			dialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(this.gameObject, "DialogParent");
			dialogParent.onDialogAdded += OnDialogAdded;
			dialogParent.onDialogRemoved += OnDialogRemoved;

		}

		//----------------------------------------------------------
		void OnDialogAdded(Prirerex.DialogParent parent, Prirerex.Dialog dlg)
		{
			// Clears the destroy timer started in OnDialogRemoved, since a dialog is open again.
			destroyTimer.Clear();
		}

		//----------------------------------------------------------
		void OnDialogRemoved(Prirerex.DialogParent parent, Prirerex.Dialog dlg)
		{
			if (dialogParent.dialogCount <= 0)
			{
				destroyTimer.Clear();
				destroyTimer.Start(1, (_n) => {
					Destroy(this.gameObject);
					// Resetting instance lets the next Get create a fresh copy.
					instance = null;
				});
			}
		}

		//----------------------------------------------------------
		public static ErrorMessageUI Get()
		{
			if (instance != null)
				return instance;

			// Instantiating the prefab runs its Awake, which sets instance; the assert checks
			// that.
			Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/ErrorMessageUI", true);
			Prirerex.Log.Assert(instance != null);
			return instance;
		}
	};
}
