/*
 * Collects a user ID and password and forwards OK and Cancel presses to optional callbacks. It
 * never closes itself, so the callback decides what happens and reads the entered text through
 * UserID and Password.
 */
using UnityEngine;

namespace Game
{
	public class LoginDialog : MonoBehaviour
	{
		//! メンバー変数
		UIInput uiUserID;
		UIInput uiPassword;
		UIButton uiButtonOK;
		UIButton uiButtonCancel;


		//! カスタマイズ
		public System.Action<UIButton> onButtonOK { get; set; }
		public System.Action<UIButton> onButtonCancel { get; set; }


		//---------------------------------------------------
		/// <summary>
		/// #1 初期化
		/// </summary>
		void Awake()
		{
			uiUserID = Prirerex.Util.FindAndGetComponent<UIInput>(this.gameObject, "UserID/Label", true);
			uiPassword = Prirerex.Util.FindAndGetComponent<UIInput>(this.gameObject, "Password/Label", true);
			uiButtonOK = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonOK", true);
			uiButtonCancel = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonCancel", true);

			GeneUtil.SetButtonScale(uiButtonOK);
			GeneUtil.SetButtonScale(uiButtonCancel);

			GeneUtil.SetButtonSe(uiButtonOK, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(uiButtonCancel, GeneSound.SE.CANCEL);

			GeneUtil._EventDelegate.Set(uiButtonOK.onClick, OnButtonOK);
			GeneUtil._EventDelegate.Set(uiButtonCancel.onClick, OnButtonCancel);
		}

		//---------------------------------------------------
		void OnButtonOK()
		{
			// Passes UIButton.current, the button NGUI is dispatching the click for, so one
			// callback can serve several buttons; nothing happens when no callback is set.
			if (onButtonOK != null)
				onButtonOK(UIButton.current);
		}

		//---------------------------------------------------
		void OnButtonCancel()
		{
			if (onButtonCancel != null)
				onButtonCancel(UIButton.current);
		}


		/// <summary>
		/// Both read the input fields at call time, so they return whatever is typed when OK is
		/// handled.
		/// </summary>
		public string UserID { get { return uiUserID.value; } }
		public string Password { get { return uiPassword.value; } }


		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
