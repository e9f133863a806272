/*
 * Plays a short opening animation for a birth and closes itself when the animation signals its
 * end. SetData stores the birth data; Show then draws the prayer image from it, using default ids
 * when none was given, and hooks the animation events. The EndTiming event runs onReturn and
 * destroys the dialog, so callers start the next step through onReturn.
 */
namespace Game
{
	using System;
	using Prirerex;
	using UnityEngine;

	[RequireComponent(typeof(Dialog))]
	public class WarriorBornStartDialog : MonoBehaviour
	{
		Dialog selfDialog;
		DialogParent dialogParent;
		public Action onReturn;

		// ローカルでのテスト用
		bool isLocalTest;
		WebAPIResponse.ExecuteChildbearingData _data;
		AssetHolder asset;
		int jingleSerial;


		void Awake()
		{
			// Sound effects still playing stop as soon as the dialog wakes.
			SoundUtil.StopSEAll();
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject);

			// Same local test boot as WarriorBornDialog when Root is not yet initialized.
			if (!Root.isInitialized)
			{
				this.isLocalTest = true;
			}

			if (this.isLocalTest)
			{
				Root.Initialize();
				AssetResource.Initialize();
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load(
					delegate(bool flag) {
						GeneAsset.Initialize();
					}
				);
			}
		}

		void OnBtnReturn()
		{
			if (this.onReturn != null)
			{
				this.onReturn();
			}

			this.selfDialog.HideAndDestroy();

		}

		bool IsActiveButtonGetAll()
		{
			return false;
		}

		public void SetData(WebAPIResponse.ExecuteChildbearingData data)
		{
			// Must be called before Show, since UpdateView reads _data only during Show.
			this._data = data;
		}

		void UpdateView()
		{
			int prayerID = 4018;
			int prayerEvolution = 2;

			//　祈り
			if( this._data != null )
			{
				prayerID = this._data.master_prayer_id;
				prayerEvolution = this._data.prayer_evolution_level;
			}

			UITexture prayer = Util.FindAndGetComponent<UITexture>(this.gameObject, "PrayerImage/Image");
			GeneAsset.GetPrayerImage(prayer, prayerID, prayerEvolution);

			// アニメーションイベント
			AnimEvent animEvent = Util.FindAndGetComponent<AnimEvent>(gameObject, "Anim");
			// Without this hook EndTiming never arrives and the dialog stays open.
			animEvent.funcAnimEventRecv	= this.AnimationEventRecv;
		}

		public void Show(DialogParent dialogparent)
		{
			this.dialogParent = dialogparent;
			this.gameObject.SetActive(true);
			this.UpdateView();
			this.selfDialog.Show(dialogparent);
		}

		void AnimationEventRecv(string strTag)
		{
			if (strTag == "EndTiming")
			{
				OnBtnReturn();
			}
		}

		public static WarriorBornStartDialog create()
		{
			GameObject obj = Util.ResourceInstantiate<GameObject>("Dialog/WarriorBornStartDialog");
			return Util.GetComponent<WarriorBornStartDialog>(obj);
		}
	}
}
