/*
 * Shows a message box whose background and buttons are laid out around the message text. A caller
 * creates it with MakeDialog, sets text and buttonStyle, then calls Show, which lays things out in
 * a fixed order: the label is wrapped first, the background is sized to the label's bounds, and
 * the buttons are placed relative to the background's bottom edge. A button press passes the
 * matching Button value to the action given to Show, at most once, and then hides and destroys the
 * dialog.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class MessageDialog : MonoBehaviour
	{
		public enum Style
		{
			None,
			OK,
			OKCancel,
			TitleRetry,
			Retry,
		}

		/// <summary>
		/// Each value matches one button; a button can only be pressed when the chosen Style has
		/// activated it.
		/// </summary>
		public enum Button
		{
			OK,
			Cancel,
			Title,
			Retry,
		}

		//! インスペクタで調整できる値
		[Header("テキストと左右端との間隔")]
		public float paddingHorizontal = 10;
		[Header("テキストと上端との間隔")]
		public float paddingTop = 10;
		[Header("テキストと下端との間隔")]
		public float paddingBottom = 10;
		[Header("ボタン上下移動量")]
		public float buttonYOffset = 5;
		[Header("ボタン配置間隔")]
		public float buttonPitchWidth = 50;

		/// <summary>
		/// Lower limit for the background size; small text still gets a 558 by 280 background,
		/// centred on the dialog origin.
		/// </summary>
		[Header("ダイアログ最小サイズ")]
		public Vector2 minBGSize = new Vector2(558, 280);
		[Header("ラベルテキストの最大幅")]
		public int labelMessageMaxWidth = 1000;

		//! メンバー変数
		Prirerex.Dialog selfDialog;
		UISprite spriteBG;
		UILabel labelMessage;
		UIButton buttonOK;
		UIButton buttonCancel;
		UIButton buttonTitle;
		UIButton buttonRetry;

		Prirerex.TouchColliderPanel dialogTouchable; // ダイアログを入力不可能にするためのコライダー
		System.Action<Button> selectAction;


		//---------------------------------------------------
		/// <summary>
		/// #1 初期化
		/// </summary>
		void Awake()
		{
			//--------------------------
			selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);

			//--------------------------
			labelMessage = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "LabelMessage", true);
			spriteBG = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "BG", true);
			// Zeroes the button container's offset, so the positions ButtonLayout computes in the
			// dialog's own space also hold for the buttons inside it.
			Prirerex.Util.Find(this.gameObject, "Buttons", true).transform.localPosition = Vector3.zero;
			buttonOK = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonOK", true);
			buttonCancel = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonCancel", true);
			buttonTitle = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonTitle", true);
			buttonRetry = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonRetry", true);

			//--------------------------
			buttonStyle = Style.OK;

			//--------------------------
			UIEventListener.Get(buttonOK.gameObject).onClick += OnClickButtonOK;
			UIEventListener.Get(buttonCancel.gameObject).onClick += OnClickButtonCancel;
			UIEventListener.Get(buttonTitle.gameObject).onClick += OnClickButtonTitle;
			UIEventListener.Get(buttonRetry.gameObject).onClick += OnClickButtonRetry;
		}

		//---------------------------------------------------
		/// <summary>
		/// プロパティ
		/// </summary>
		public Style buttonStyle { get; set; }

		//---------------------------------------------------
		/// <summary>
		/// 表示
		/// </summary>
		public void Show(Prirerex.DialogParent dialogparent, System.Action<Button> action = null)
		{
			Prirerex.Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);

			selectAction = action;
			selfDialog.Show(dialogparent);

			// Order matters: BGLayout reads the label's bounds after wrapping, and ButtonLayout
			// reads the background's bounds after it has been resized.
			LabelMessageLayout();
			BGLayout();
			ButtonLayout();
		}

		//---------------------------------------------------
		/// <summary>
		/// ダイアログを閉じて消す
		/// </summary>
		public void HideAndDestroy()
		{
			// Clearing the action first keeps a later click from invoking it after the dialog
			// starts closing.
			selectAction = null;
			selfDialog.HideAndDestroy();
		}

		//---------------------------------------------------
		/// <summary>
		/// メッセージラベルのテキストを設定する
		/// </summary>
		public string text { get { return labelMessage.text; } set { labelMessage.text = value; } }

		//---------------------------------------------------
		/// <summary>
		/// メッセージラベルのレイアウトを整える
		/// </summary>
		void LabelMessageLayout()
		{
			// 文字列の横幅がラベルテキストの最大幅以上の場合は折り返す
			if (labelMessage.width >= labelMessageMaxWidth)
			{
				// Text at or beyond the maximum width switches to a fixed width with growing
				// height, so it wraps onto more lines; narrower text keeps its own width.
				labelMessage.overflowMethod = UILabel.Overflow.ResizeHeight;
				labelMessage.width = labelMessageMaxWidth;
			}
		}

		//---------------------------------------------------
		/// <summary>
		/// ダイアログ背景スプライトのレイアウトを整える
		/// </summary>
		void BGLayout()
		{
			// Example: label bounds of x -200..200 and y -20..20 with all paddings at 10 grow to x
			// -210..210 and y -30..30. The minimum size then widens them to x -279..279 and y
			// -140..140, giving a 558 by 280 background at (0,0).
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform, labelMessage.transform);

			// ラベルテキストの周りにパディングを設定
			bounds.Encapsulate(new Vector3(bounds.min.x - paddingHorizontal, bounds.min.y - paddingBottom));
			bounds.Encapsulate(new Vector3(bounds.max.x + paddingHorizontal, bounds.max.y + paddingTop));

			// ダイアログの最小サイズを設定
			bounds.Encapsulate(-minBGSize * 0.5f);
			// Encapsulating both corners of half the minimum size keeps the background at least
			// that large and always covering the origin.
			bounds.Encapsulate(minBGSize * 0.5f);

			spriteBG.transform.localPosition = bounds.center;
			spriteBG.width = (int)bounds.size.x;
			spriteBG.height = (int)bounds.size.y;
		}

		//---------------------------------------------------
		/// <summary>
		/// ボタンのレイアウトを整える
		/// </summary>
		void ButtonLayout()
		{
			// 使用するボタンだけアクティブ化
			List<UIButton> activeButtons = new List<UIButton>();

			switch (buttonStyle)
			{
				case Style.None:
					// ボタンなし
					break;
				case Style.OK:
					// OKボタン
					activeButtons.Add(buttonOK);
					break;
				case Style.OKCancel:
					// OKキャンセルボタン
					activeButtons.Add(buttonOK);
					activeButtons.Add(buttonCancel);
					break;
				case Style.TitleRetry:
					// タイトルへ戻るリトライボタン
					activeButtons.Add(buttonTitle);
					activeButtons.Add(buttonRetry);
					break;
				case Style.Retry:
					// リトライボタン
					activeButtons.Add(buttonRetry);
					break;
				default:
					Prirerex.Log.Error("不明なタイプ buttonStyle:{0}", buttonStyle);
					break;
			}

			// Buttons not in the list are deactivated, so only the chosen style's buttons can be
			// clicked.
			buttonOK.gameObject.SetActive(activeButtons.IndexOf(buttonOK) >= 0);
			buttonCancel.gameObject.SetActive(activeButtons.IndexOf(buttonCancel) >= 0);
			buttonTitle.gameObject.SetActive(activeButtons.IndexOf(buttonTitle) >= 0);
			buttonRetry.gameObject.SetActive(activeButtons.IndexOf(buttonRetry) >= 0);

			if (activeButtons.Count <= 0) return;

			// アクティブなボタンはダイアログ下部に配置
			float buttonSizeX = NGUIMath.CalculateRelativeWidgetBounds(this.transform, activeButtons[0].transform, true).size.x;
			// The first active button's width is used for every button, so all active buttons are
			// treated as being the same width.
			float activeButtonWidth = buttonSizeX * activeButtons.Count + buttonPitchWidth * (activeButtons.Count - 1);
			// Centres the row on x = 0: for two 200-wide buttons with a 50 pitch the row is 450
			// wide, the first centre is at -125 and the second at 125.
			float x = -activeButtonWidth * 0.5f + buttonSizeX * 0.5f;
			// Buttons sit buttonYOffset above the bottom edge of the background, which has already
			// been resized.
			float y = NGUIMath.CalculateRelativeWidgetBounds(this.transform, spriteBG.transform, true).min.y + buttonYOffset;

			foreach (UIButton button in activeButtons)
			{
				button.transform.localPosition = new Vector3(x, y);
				x += buttonSizeX + buttonPitchWidth;
			}
		}

		//---------------------------------------------------
		/// <summary>
		/// ボタンタッチ時のコールバック
		/// </summary>
		void OnClickButtonOK(GameObject go)
		{
			EndDialog(Button.OK);
		}

		//---------------------------------------------------
		/// <summary>
		/// ボタンタッチ時のコールバック
		/// </summary>
		void OnClickButtonCancel(GameObject go)
		{
			EndDialog(Button.Cancel);
		}

		//---------------------------------------------------
		/// <summary>
		/// ボタンタッチ時のコールバック
		/// </summary>
		void OnClickButtonTitle(GameObject go)
		{
			EndDialog(Button.Title);
		}

		//---------------------------------------------------
		/// <summary>
		/// ボタンタッチ時のコールバック
		/// </summary>
		void OnClickButtonRetry(GameObject go)
		{
			EndDialog(Button.Retry);
		}

		//---------------------------------------------------
		/// <summary>
		/// ボタンの処理を呼んで、ダイアログを閉じる
		/// </summary>
		void EndDialog(Button button)
		{
			if (selectAction != null) {
				// The action is cleared before it is invoked, so a second click, or a
				// HideAndDestroy call from inside the action, cannot run it again; the action runs
				// before the dialog is hidden.
				var func = selectAction;
				selectAction = null;
				func.Invoke(button);
			}
			HideAndDestroy();
		}


		//--------------------------------------------------------
		// MessageDialog
		//--------------------------------------------------------
		public static MessageDialog MakeDialog()
		{
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/MessageDialog", true);
			return Prirerex.Util.GetComponent<MessageDialog>(prefab, true);
		}
	};
}
