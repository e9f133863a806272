/*
 * Wraps a list-item prefab whose child labels, button caption and button sprite can be set through
 * plain string properties, and which reports clicks on its two buttons as events. Awake caches the
 * child widgets and starts every cached string as empty. Each setter stores the value and also
 * writes it to the widget. The getters return only the stored copy, so the prefab's own text is
 * not read back. MakeItem is the way to create one from resources.
 */
using UnityEngine;

namespace Game {
	public class BtnTest : MonoBehaviour
	{
		private UILabel uiText1;
		private UILabel uiText2;
		private UILabel uiBtn;
		private UISprite uiSprite;
		private string mText1Text;
		private string mText2Text;
		private string mBtnText;
		private string mSpriteName;
		
		public event System.Action onClickCharacter;
		public event System.Action< BtnTest > onClickZoom;
	
		/// <summary>
		/// Awake runs before any setter can be used, because every setter writes through a widget
		/// reference that stays null until these lookups have run.
		/// </summary>
		void Awake () {
			mText1Text = string.Empty;
			mText2Text = string.Empty;
			mBtnText = string.Empty;
			mSpriteName = string.Empty;
			this.uiText1 = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "text1");
			this.uiText2 = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "text2");
			this.uiBtn = Prirerex.Util.FindAndGetComponent<UILabel>( Prirerex.Util.Find( this.gameObject, "btn_ok" ), "label" );
			this.uiSprite = Prirerex.Util.FindAndGetComponent<UISprite>( Prirerex.Util.Find( this.gameObject, "btn_char" ), "Background" );


			// Each button is wired once here. Every click is routed through a private handler that
			// checks for subscribers before raising the public event.
			UIEventListener.Get( Prirerex.Util.Find( this.gameObject, "btn_char" ) ).onClick += OnClickCharacter;
			UIEventListener.Get( Prirerex.Util.Find( this.gameObject, "btn_ok" ) ).onClick += OnClickZoom;
		}
	
		private void OnClickCharacter( GameObject go )
		{
			if ( this.onClickCharacter != null )
			{
				this.onClickCharacter();
			}
		}

		/// <summary>
		/// The zoom event passes this item, so one handler can serve many items and still know
		/// which one was clicked.
		/// </summary>
		private void OnClickZoom( GameObject go )
		{
			if ( this.onClickZoom != null )
			{
				this.onClickZoom( this );
			}
		}
		
		public string text1Text
		{
			get
			{
				return mText1Text;
			}
			set
			{
				mText1Text = value;
				uiText1.text = value;
			}
		}
		public string text2Text
		{
			get
			{
				return mText2Text;
			}
			set
			{
				mText2Text = value;
				uiText2.text = value;
			}
		}
		
		public string btnText
		{
			get
			{
				return mBtnText;
			}
			set
			{
				mBtnText = value;
				uiBtn.text = value;
			}
		}

		public string spriteName
		{
			get
			{
				return mSpriteName;
			}
			set
			{
				mSpriteName = value;
				uiSprite.spriteName = value;
			}
		}
		
		/// <summary>
		/// Unlike the string properties, this has no cached copy and reads and writes the sprite's
		/// atlas directly.
		/// </summary>
		public UIAtlas spriteAtlas
		{
			get
			{
				return uiSprite.atlas;
			}
			set
			{
				uiSprite.atlas = value;
			}
		}

		/// <summary>
		/// Unity runs Awake during instantiation when the prefab is active, so the returned item's
		/// widget references are already set.
		/// </summary>
		static public BtnTest MakeItem()
		{
			GameObject obj = Prirerex.Util.ResourceInstantiate< GameObject >( "Test/btn_test" );
			return Prirerex.Util.GetComponent< BtnTest >( obj );
		}
	}
}
