/*
 * Shows one confirmation dialog at a time under the DialogCamera object, with two or three
 * buttons, and routes each button press to an action set by the caller. The static ShowDialog
 * creates the dialog from a prefab, runs Init to find its labels and buttons and wire their
 * clicks, then shows it. Callers set the text and actions on the returned instance afterwards,
 * which works because the click handlers read the action fields only when a button is pressed.
 * Calling ShowDialog with flag false hides an open instance instead.
 */
using UnityEngine;

public class CommonDialog : Prirerex.Dialog
{
	#region Enum
	//---------------------------------------------------
	public enum BUTTON
	{
		/// <summary>
		/// Values passed to the close action; YES, CANCEL and NO match the OK, Cancel and No
		/// buttons.
		/// </summary>
		YES = 1,
		CANCEL = 2,
		NO = 3,
	}
	#endregion

	#region Variables
	//---------------------------------------------------
	UILabel m_Title;
	UILabel m_Message;
	UIButton m_ButtonOK;
	UIButton m_ButtonCancel;
	UIButton m_ButtonNo;
	UILabel m_LabelOK;
	UILabel m_LabelCancel;
	UILabel m_LabelNo;

	/// <summary>
	/// Per-button actions; when one is set it replaces the close action for that button, and the
	/// dialog is not closed automatically.
	/// </summary>
	System.Action action_ok;
	System.Action action_cancel;
	System.Action action_no;
	/// <summary>
	/// Fallback for any button whose own action is null: it receives the pressed button, and then
	/// the dialog is hidden and destroyed.
	/// </summary>
	System.Action<BUTTON> action_close;
	#endregion


	#region MonoBehaviour function
	//---------------------------------------------------
	void Start()
	{
	}

	//---------------------------------------------------
	void Update()
	{
	}
	#endregion


	#region Static function
	//---------------------------------------------------
	public static CommonDialog ShowDialog(bool flag = true, int no = 2)
	{
		// Stays null, and is returned as null, when an instance already exists or when flag is
		// false.
		CommonDialog dlg = null;

		SingleObject singleObj = SingleObject.getObject("DialogCamera");
		if (flag)
		{
			//! 多重起動を回避
			Prirerex.Dialog tmpDlg = Prirerex.Util.FindAndGetComponent<Prirerex.Dialog>(singleObj.gameObject, "CommonDialog", false);
			// A dialog found under the name CommonDialog, which new instances are given below,
			// stops a second one from being created.
			if (!tmpDlg)
			{
				//! 型に合わせたダイアログを生成する
				GameObject obj;
				// Values above 2 pick the three-button prefab; the default 2, and any smaller
				// value, pick the two-button one.
				if (no > 2)
					obj = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/CommonDialog3", true);
				else
					obj = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/CommonDialog2", true);
				obj.name = "CommonDialog";
				dlg = Prirerex.Util.AddComponentIfNotExist<CommonDialog>(obj);
				Prirerex.DialogParent dlgParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(singleObj.gameObject, "DialogParent", true);

				// 初期化
				dlg.Init();
				// Init has already filled in the references that the property setters and click
				// handlers use, so the caller can configure the returned dialog right after this.
				dlg.Show(dlgParent);
			}
		}
		else
		{
			CommonDialog dlg2 = Prirerex.Util.FindAndGetComponent<CommonDialog>(singleObj.gameObject, "CommonDialog", false);
			if (dlg2)
				dlg2.Hide(true);
		}
		return dlg;
	}
	#endregion


	#region Local function
	//---------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	void Init()
	{
		//! パーツ参照
		m_Title = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "Title");
		m_Message = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "Message");
		m_ButtonOK = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonOK");
		m_ButtonCancel = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonCancel");
		// The No button is treated as optional: its label and click handler below are set up only
		// when it was found.
		m_ButtonNo = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonNo", false);
		Game.GeneUtil.SetButtonScale(m_ButtonOK);
		Game.GeneUtil.SetButtonScale(m_ButtonCancel);
		Game.GeneUtil.SetButtonScale(m_ButtonNo);
		Game.GeneUtil.SetButtonSe(m_ButtonOK, GeneSound.SE.CLICK);
		Game.GeneUtil.SetButtonSe(m_ButtonCancel, GeneSound.SE.CANCEL);
		Game.GeneUtil.SetButtonSe(m_ButtonNo, GeneSound.SE.CLICK);
		m_LabelOK = Prirerex.Util.FindAndGetComponent<UILabel>(m_ButtonOK.gameObject, "Label");
		m_LabelCancel = Prirerex.Util.FindAndGetComponent<UILabel>(m_ButtonCancel.gameObject, "Label");

		if (m_ButtonNo != null)
		{
			m_LabelNo = Prirerex.Util.FindAndGetComponent<UILabel>(m_ButtonNo.gameObject, "Label");
			Game.GeneUtil._EventDelegate.Set(m_ButtonNo.onClick, () => {
				if (action_no != null)
					action_no();
				else if (action_close != null)
				{
					action_close(BUTTON.NO);
					HideAndDestroy();
				}
			});
		}

		Game.GeneUtil._EventDelegate.Set(m_ButtonOK.onClick, () => {
			if (action_ok != null)
				action_ok();
			else if (action_close != null)
			{
				action_close(BUTTON.YES);
				HideAndDestroy();
			}
		});
		Game.GeneUtil._EventDelegate.Set(m_ButtonCancel.onClick, () => {
			if (action_cancel != null)
				action_cancel();
			else if (action_close != null)
			{
				action_close(BUTTON.CANCEL);
				HideAndDestroy();
			}
		});
	}
	#endregion


	#region Public function
	//---------------------------------------------------
	public string title { get { return m_Title.text; } set { m_Title.text = value; } }
	public string message { get { return m_Message.text; } set { m_Message.text = value; } }
	public string LabelOK { get { return m_LabelOK.text; } set { m_LabelOK.text = value; } }
	public string LabelCancel { get { return m_LabelCancel.text; } set { m_LabelCancel.text = value; } }

	public string LabelNO
	{
		// Returns an empty string instead of failing when there is no No label.
		get { return (m_LabelNo != null) ? m_LabelNo.text : string.Empty; }
		set { if (m_LabelNo != null) m_LabelNo.text = value; }
	}

	public void ButtonOKEnable(bool flag) { m_ButtonOK.isEnabled = flag; }
	public void ButtonNOEnable(bool flag) { m_ButtonNo.isEnabled = flag; }
	public void ButtonCancelEnable(bool flag) { m_ButtonCancel.isEnabled = flag; }

	public void SetButtonOK(System.Action action) { action_ok = action; }
	public void SetButtonCancel(System.Action action) { action_cancel = action; }
	public void SetButtonNO(System.Action action) { action_no = action; }
	public void SetCloseAction(System.Action<BUTTON> action) { action_close = action; }
	#endregion
}
