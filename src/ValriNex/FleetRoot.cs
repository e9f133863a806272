/*
 * Root of the fleet screen. In Awake it finds its child components by fixed names, caches them,
 * and exposes them as read-only properties for other code. Every lookup goes by child name, so the
 * hierarchy has to keep these names. The three FlyingShipParent children are also gathered into an
 * array in the fixed order 1, 2, 3, so index 0 is FlyingShipParent1.
 */
namespace ValriNex
{
	using UnityEngine;
    using Prirerex;

	/// <summary>
	/// フリート画面用RootコンポーネントcsFile
	/// </summary>
	public class FleetRoot : MonoBehaviour 
	{
		[Header("開始ダイアログ表示までの待ち時間")]
		public float showStartDialogWaitTimer = 3f;					//スクロールフレーム開始演出から、ゲームスタートダイアログ出すまでの時間

		void Awake()
		{
			fleetAnim					= Util.GetComponent<FleetAnim>(gameObject);
			cameraParent				= Util.FindAndGetComponent<FleetCameraParent>(gameObject, "CameraParent");

			//先に生成したら、後に生成されたやつにかぶせることもできるため、ここで先に取っておく
			flyingShipParent1			= Util.FindAndGetComponent<FlyingShipParent>(gameObject, "FlyingShipParent1");
			flyingShipParent2			= Util.FindAndGetComponent<FlyingShipParent>(gameObject, "FlyingShipParent2");
			flyingShipParent3			= Util.FindAndGetComponent<FlyingShipParent>(gameObject, "FlyingShipParent3");
			// Built after the three single lookups, so the array elements and the numbered
			// properties refer to the same components.
			flyingShipParents			= new FlyingShipParent[]{ flyingShipParent1, flyingShipParent2, flyingShipParent3 };

			condorParent				= Util.FindAndGetComponent<CondorParent>(gameObject, "CondorParent");
			effectParent3D				= Util.FindAndGetComponent<EffectParent>(gameObject, "EffectParent");
			
		}
		//==================================================
		//property
		//==================================================

		public FleetCameraParent		cameraParent { get; private set; }

		/// <summary>ゲームの寄港先だったり、選択祈り人リスト</summary>
		public FlyingShipParent			flyingShipParent1 { get; private set; }
		public FlyingShipParent			flyingShipParent2 { get; private set; }
		public FlyingShipParent			flyingShipParent3 { get; private set; }
		public FlyingShipParent[]		flyingShipParents { get; private set; }

		public CondorParent				condorParent { get; private set; }

		/// <summary>フリートシーン独特のアニメーション用</summary>
		public FleetAnim				fleetAnim { get; private set; }
		
		/// <summary>フリート用</summary>
		public EffectParent				effectParent3D { get; private set; }

	}
}
