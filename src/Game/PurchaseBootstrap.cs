/*
 * Prepares in-app purchasing through a lazily created singleton. Start fetches the master article
 * list, initializes the master table and then chains three payment steps. Each callback gates the
 * next, and any failure shows an OK dialog. A purchase-recovery callback registered during Start
 * shows a dialog asking for a restart. Clear undoes Start's state so it can run again, and only
 * one dialog is kept at a time.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PurchaseBootstrap 
	{

		/// <summary>
		/// Reboot codes are appended to RebootMessage in parentheses; code 101 ends the text with
		/// "(101)".
		/// </summary>
		public const int RebootErrorCodeRecovery = 100;
		public const int RebootErrorDmmItemListDataError = 101;
		public const int RebootErrorDmmItemListInitialize = 102;
		public const int RebootErrorDmmItemListPurchaseFailure = 103;
		public static readonly string RebootMessage = "通信エラーが発生しました。\n\nアプリを再起動して下さい。";

		//-----------------------------------------------
		public enum InitializeState {
			None,
			Initializing,
			Initialized
		}
		public InitializeState initializeState { get; private set; }
		public bool isInitialized { get { return initializeState == InitializeState.Initialized; } }
		//-----------------------------------------------
		WebAPI mWebAPI;

		/// <summary>
		/// Created on first use; Clear nulls mWebAPI so the next access builds a new one.
		/// </summary>
		WebAPI webAPI {
			get {
				if(mWebAPI == null) {
					mWebAPI = new WebAPI();
				}
				return mWebAPI;
			}
		}
		MessageDialog messageDialog;

		public void ShowRebootDialog(int code) {
			// Any shown dialog is destroyed first, so at most one exists.
			if(messageDialog != null) {
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
			messageDialog = MessageDialog.MakeDialog();
			// With no buttons the user cannot dismiss the dialog.
			messageDialog.buttonStyle = MessageDialog.Style.None;
			messageDialog.text = RebootMessage + string.Format("({0})", code);
			messageDialog.Show(ErrorMessageUI.Get().dialogParent);
		}

		void ShowMessageDialog(string text) {
			if(messageDialog != null) {
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
			messageDialog = MessageDialog.MakeDialog();
			messageDialog.buttonStyle = MessageDialog.Style.OK;
			messageDialog.text = text;
			messageDialog.Show(ErrorMessageUI.Get().dialogParent);
		}


		public void Start() {
			// Start is ignored unless the state is None. After a failed step the state stays
			// Initializing, so a retry needs Clear first.
			if(initializeState != InitializeState.None) {
				return;
			}
			// When the purchase error flag is set, the state stays None and only the reboot dialog
			// is shown.
			if(DmmItemListData.purchaseErrorFlg) {
				ShowRebootDialog(RebootErrorDmmItemListDataError);
				return;
			}
			initializeState = InitializeState.Initializing;
			// Registered before any request, so a recovery during setup already shows the code-100
			// dialog.
			PaymentMobile.GetInstance().SetPurcahseRecoveryCallback(OnPurcahseRecoveryCallback);

			webAPI.MasterArticle(0, 0, 1000);
			webAPI.RequestAllEnd(()=> {

				// Must run before SetPaymentMobileItemList, which reads
				// GeneDB.MasterArticle.table.
				GeneDB.MasterArticle.Initialize(WebAPI._MasterArticleData.master_article_list);

				InitPaymentMobilePurchase((_flg1)=> {
					if(_flg1 == false) {
						ShowMessageDialog("課金処理初期化に失敗しました。");
						return;
					}
					SetPaymentMobileItemList((_flg2)=> {
						if(_flg2 == false) {
							ShowMessageDialog("課金アイテム情報取得に失敗しました。");
							return;
						}
						CheckPaymentMobilePurchase((_flg3)=> {
							if(_flg3 == false) {
								ShowMessageDialog("課金アイテムチェックに失敗しました。");
								return;
							}
							// Reached only when all three payment steps succeed.
							initializeState = InitializeState.Initialized;
						});

					});
				});
			});

		}

		public void Clear() {
			initializeState = InitializeState.None;
			// Unregistering keeps a late recovery event from showing a dialog after the reset.
			PaymentMobile.GetInstance().SetPurcahseRecoveryCallback(null);
			webAPI.RequestAllClear();
			mWebAPI = null;
			if(messageDialog != null) {
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
		}

		void OnPurcahseRecoveryCallback(string msg) {
			ShowRebootDialog(RebootErrorCodeRecovery);
		}

		void InitPaymentMobilePurchase(System.Action< bool > end) {
			// Each payment helper reduces success to true and error to false for the chain in
			// Start; only err is logged.
			PaymentMobile.GetInstance().InitPurchase(_msg=> {
				end(true);
			}, (err, code, msg) => {
				Prirerex.Log.Warning("err:{0}", err);
				end(false);
			});
		}
		void SetPaymentMobileItemList(System.Action< bool > end) {
			PaymentMobile.GetInstance().SetItemList(GeneDB.MasterArticle.table, _msg=> {
				end(true);
			}, (err, code, msg) => {
				Prirerex.Log.Warning("err:{0}", err);
				end(false);
			});
		}
		void CheckPaymentMobilePurchase(System.Action< bool > end) {
			PaymentMobile.GetInstance().CheckPurchase(msg=> {
				end(true);
			}, (err, code, msg) => {
				Prirerex.Log.Warning("err:{0}", err);
				end(false);
			});
		}



		//-----------------------------------------------
		static PurchaseBootstrap instance;
		/// <summary>
		/// Lazily creates the shared instance on first call.
		/// </summary>
		public static PurchaseBootstrap Get() {
			if(instance == null) {
				instance = new PurchaseBootstrap();
			}
			return instance;
		}  


	}
}
