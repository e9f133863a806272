/*
 * Builds a dialog and the button that opens it from objects instantiated through the static asset
 * holder, which must be assigned before LoadAndShow or ButtonSet is called. ButtonSet shows the
 * button and wires its click to LoadAndShow, which attaches this component, lets the caller adjust
 * it, wires the return button and shows it. Returning runs onReturn and then hides and destroys
 * the dialog.
 */
using UnityEngine;
using System;
using Prirerex;

namespace Game
{
	[RequireComponent( typeof( Dialog ) )]
	public class KokoroeDialog : MonoBehaviour
	{
		Dialog selfDialog;

		DialogParent dialogParent;

		public Action onReturn;

		public static AssetHolder asset;

		void Awake()
		{
			// Cached because OnBtnReturn hides this Dialog; RequireComponent ensures one exists.
			selfDialog = Util.GetComponent<Dialog>(gameObject);
			
		}
		public void SetParam()
		{
			// ReturnB.
			UIButton btnbdown = Util.FindAndGetComponent<UIButton>( this.gameObject , "btn_return");
			
			GeneUtil._EventDelegate.Set( btnbdown.onClick, delegate() {
				OnBtnReturn();
			} );

		}
		void OnBtnReturn()
		{
			if( onReturn != null ) onReturn();
			
			selfDialog.HideAndDestroy();
		}
		public void Show( DialogParent dialogparent )
		{
			selfDialog.Show( dialogparent );
		}
		void OnDialogShowAnimationEnd()
		{
		}
		void Start()
		{
		}
		
		void Update()
		{
		}
		
		void OnDestroy()
		{}

		// create
		public static KokoroeDialog create()
		{
			var obj = Util.ResourceInstantiate<GameObject>( "Dialog/Kokoroe/KokoroeDialog" );
			var d = Util.AddComponentIfNotExist<KokoroeDialog>( obj.gameObject );
			
			return d;
		}

		// 生成と表示
		public static void LoadAndShow( DialogParent dialogparent ,Action<KokoroeDialog> loadend = null)
		{
			var folder = "/Archive/Data/Kokoroe/";
			var cast = "KokoroeDialog";
			var abobj = KokoroeDialog.asset.Instantiate<GameObject>( folder+ cast );
			var d = Util.AddComponentIfNotExist<KokoroeDialog>( abobj.gameObject );
			// The caller's callback runs before SetParam and Show, so it can set onReturn before
			// the dialog appears.
			if( loadend != null ) loadend( d );
			d.SetParam();
			d.Show( dialogparent );

			
		}
		// 心得ボタン生成
		public static Dialog ButtonSet(  DialogParent dialogparent )
		{
			var folder = "/Archive/Data/Kokoroe/";
			var cast = "btn_kokoroe";
			var abobj = KokoroeDialog.asset.Instantiate<GameObject>( folder+ cast );
			var d = Util.AddComponentIfNotExist<Dialog>( abobj.gameObject );

			UIButton btndown = Util.FindAndGetComponent<UIButton>( d.gameObject, "btn_kokoroe");		
			GeneUtil._EventDelegate.Set( btndown.onClick, delegate() {
				LoadAndShow(dialogparent);
			} );
			d.backgroundGrayOut = false;
			// Gives the button and all its children the same layer as the parent object.
			Util.SetLayerRecursive( d.gameObject , dialogparent.gameObject.layer );


			d.Show(dialogparent);

			return d;
		}
	}
}
