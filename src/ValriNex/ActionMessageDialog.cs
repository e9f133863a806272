/*
 * Builds a message box from a prefab, shows only the buttons that match its style laid out under
 * the text, and reports the clicked button through a callback before destroying itself. Callers
 * get an instance from MakeDialog, set text and buttonStyle, then call Show, because layout runs
 * only inside Show. Each click goes through EndDialog, which runs the callback at most once and
 * then tears the dialog down.
 */
using Prirerex;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ValriNex{
	[RequireComponent(typeof(Dialog))]
	public class ActionMessageDialog : MonoBehaviour {

		public enum Style{
			OK,
			OKCancel,
			TitleRetry,
			Retry,
		}

		public enum Button{
			OK,
			Cancel,
			Title,
			Retry,
		}
		Dialog selfDialog;
		
		UISprite spriteBG;

		GameObject goItem;
		UILabel labelMessage;

		GameObject goButton;
		UIButton buttonOK;
		UIButton buttonCancel;
		UIButton buttonTitle;
		UIButton buttonRetry;

		TouchColliderPanel dialogTouchable;

		/// <summary>
		/// Set by Show; it is null again after a click or HideAndDestroy, so any later click before
		/// destruction only tears the dialog down.
		/// </summary>
		Action<Button> selectAction;

		void Awake () {
			selfDialog = Util.GetComponent<Dialog>(gameObject);

			goItem = Util.Find(gameObject,"Item");
			labelMessage = Util.FindAndGetComponent<UILabel>(gameObject,"LabelMessage");

			spriteBG = Util.FindAndGetComponent<UISprite>(gameObject,"SpriteBG");


			goButton = Util.Find(gameObject,"Button");
			buttonOK = Util.FindAndGetComponent<UIButton>(goButton,"ButtonOK");
			buttonCancel = Util.FindAndGetComponent<UIButton>(goButton,"ButtonCancel");
			buttonTitle = Util.FindAndGetComponent<UIButton>(goButton,"ButtonTitle");
			buttonRetry = Util.FindAndGetComponent<UIButton>(goButton,"ButtonRetry");

			buttonStyle = Style.OK;

			UIEventListener.Get(buttonOK.gameObject).onClick += OnClickButtonOK;
			UIEventListener.Get(buttonCancel.gameObject).onClick += OnClickButtonCancel;
			UIEventListener.Get(buttonTitle.gameObject).onClick += OnClickButtonTitle;
			UIEventListener.Get(buttonRetry.gameObject).onClick += OnClickButtonRetry;
		}

		public static ActionMessageDialog MakeDialog(){
			GameObject goResource = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/System/ActionMessageDialog");
			ActionMessageDialog dialog = Util.GetComponent<ActionMessageDialog>(goResource);
			return dialog;
		}

		public Style buttonStyle { get; set; }

		public void Show(DialogParent dialogparent,Action<Button> action){
			gameObject.SetLayerRecursive(dialogparent.gameObject.layer);
			selectAction = action;
			selfDialog.Show(dialogparent);

			// Layout runs after Dialog.Show and only here, so text or buttonStyle changed after
			// Show keep the old layout.
			ButtonLayout();
			BGLayout();
		}

		public void HideAndDestroy(){
			selectAction = null;
			selfDialog.HideAndDestroy();
		}

		public string text{
			get{ return labelMessage.text; }
			set{ labelMessage.text = value; }
		}
		
		void ButtonLayout(){
			List<UIButton> buttons = new List<UIButton>();

			switch(buttonStyle){
				case Style.OK:
				{
					buttons.Add(buttonOK);
					break;
				}
				case Style.OKCancel:
				{
					buttons.Add(buttonOK);
					buttons.Add(buttonCancel);
					break;
				}
				case Style.TitleRetry:
				{
					buttons.Add(buttonTitle);
					buttons.Add(buttonRetry);
					break;
				}
				case Style.Retry:
				{
					buttons.Add(buttonRetry);
					break;
				}
				default:
				{
					Log.Error("不明なタイプ buttonStyle:{0}",buttonStyle);
					break;
				}
			}

			// A button is active only if the chosen style listed it; on an unknown style every
			// button is hidden.
			buttonOK.gameObject.SetActive( buttons.IndexOf(buttonOK) >= 0 );
			buttonCancel.gameObject.SetActive( buttons.IndexOf(buttonCancel) >= 0 );
			buttonTitle.gameObject.SetActive( buttons.IndexOf(buttonTitle) >= 0 );
			buttonRetry.gameObject.SetActive( buttons.IndexOf(buttonRetry) >= 0 );

			// ボタン位置の計算(左から右に並べる)
			Vector3 pos = Vector3.zero;
			// Lines listed buttons up left to right, 10 units apart, by their own widths: widths
			// 100 and 60 put the centres at x=50 and x=140.
			foreach(UIButton b in buttons){
				Bounds boundsB = NGUIMath.CalculateRelativeWidgetBounds(transform,b.transform,true,true);

				pos.x += boundsB.size.x * 0.5f;
				b.transform.localPosition = pos;
				pos.x += boundsB.size.x * 0.5f + 10;
			}

			// テキストの下にボタン(中央揃え)
			Bounds boundsMesg = NGUIMath.CalculateRelativeWidgetBounds(transform,labelMessage.transform,false,true);
			// Measured after the buttons are placed, so its size covers the whole active row.
			Bounds boundsButton = NGUIMath.CalculateRelativeWidgetBounds(transform,goButton.transform,false,true);
			pos = labelMessage.transform.localPosition;
			// Centres the row under the message: a message spanning x -100..100 and a 180-wide row
			// give x = 0 - 90 = -90, and goButton's origin sits one row height below the message's
			// bottom edge.
			pos.x = (boundsMesg.min.x + boundsMesg.max.x)*0.5f - boundsButton.size.x * 0.5f;
			pos.y = boundsMesg.min.y - boundsButton.size.y;
			goButton.transform.localPosition = pos;
		}

		void BGLayout(){
			// テキストのみの大きさで計算
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform,goItem.transform,false,true);
			// Bounds.Expand grows the size by the full vector, adding 120 units of width (60 per
			// side) and 80 of height (40 per side).
			bounds.Expand(new Vector3(32*3.75f,80f));
			spriteBG.transform.localPosition = bounds.center;
			spriteBG.width  = (int)bounds.size.x;
			spriteBG.height = (int)bounds.size.y;
		}

		void OnClickButtonOK(GameObject go){
			EndDialog(Button.OK);
		}

		void OnClickButtonCancel(GameObject go){
			EndDialog(Button.Cancel);
		}

		void OnClickButtonTitle(GameObject go){
			EndDialog(Button.Title);
		}

		void OnClickButtonRetry(GameObject go){
			EndDialog(Button.Retry);
		}

		/// <summary>
		/// Copies and clears the callback before calling it, so a click or HideAndDestroy made
		/// inside the callback cannot run it again; the dialog is destroyed afterwards whether or
		/// not a callback was set.
		/// </summary>
		void EndDialog(Button button){
			if(selectAction != null){
				Action<Button> tempAction = selectAction;
				selectAction = null;
				tempAction(button);
			}
			HideAndDestroy();
		}
	}
}
