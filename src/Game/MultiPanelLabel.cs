/*
 * Shows long text as a stack of cloned label items, up to ten lines each, one below another.
 * Setting text rebuilds all items. Update re-stacks them every frame using each label's current
 * height.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// UILabelを複数に分割.
	/// </summary>
	[ RequireComponent( typeof( Prirerex.CloneChildItem ) ) ]
	public class MultiPanelLabel : MonoBehaviour
	{
		private const int SplitLineNum = 10;	//	分割するテキストの改行量
		private Prirerex.CloneChildItem cloneChildItem;	//	テキスト複製
		private List< Prirerex.UILabelKinsokuText > kinsokuTextList;	//	禁則テキストリスト
		private string mText;
		
		//	ゲームオブジェクト切り替え時
		void Awake()
		{
			mText = string.Empty;
			kinsokuTextList = new List< Prirerex.UILabelKinsokuText >();
			this.cloneChildItem = Prirerex.Util.GetComponent< Prirerex.CloneChildItem >( gameObject );
			this.cloneChildItem.Initialize();
		}

		void Update()
		{
			RepositionItems();
		}

		public string text
		{
			get
			{
				return mText;
			}
			// A null value is stored as empty. Empty text still builds one item holding an empty
			// string.
			set
			{
				if ( string.IsNullOrEmpty( value ) )
				{
					mText = string.Empty;
				}
				else
				{
					mText = value;
				}
				UpdateText( mText );
			}
		}

		private void UpdateText( string newtext )
		{
			string[] lines	= newtext.Split( '\n' );
			int i			= 0;		//	ループごとの改行量
			kinsokuTextList.Clear();
			cloneChildItem.Clear();
			while ( i < lines.Length )
			{
				string				buffer	= string.Empty;
				
				// For example, 23 lines give chunks of 10, 10 and 3. Each chunk is joined with
				// '\n' but has no trailing newline.
				for ( int j = 0 ; i < lines.Length && j < SplitLineNum ; i++, j++ )
				{
					// j == 9 marks the tenth line of a chunk, matching SplitLineNum of 10.
					if ( i == lines.Length - 1 || j == 9 )
					{
						buffer	+= lines[ i ];
					}
					else
					{
						buffer	+= ( lines[ i ] + '\n' );
					}
					
				}
				GameObject			item	= cloneChildItem.CloneSourceItem();
				Prirerex.Util.AddChildKeepLocalParam( this.gameObject, item );
				Prirerex.UILabelKinsokuText	ukt		= Prirerex.Util.GetCompontInChildren< Prirerex.UILabelKinsokuText >( item );
				ukt.text				= buffer;
				kinsokuTextList.Add( ukt );
			}
			RepositionItems();
		}

		/// <summary>
		/// Moves each clone, the label's parent, so the first sits at y = 0 and each next one sits
		/// below by the previous label heights. For heights 100 and 40, the y values are 0, -100
		/// and -140.
		/// </summary>
		private void RepositionItems()
		{
			int current	= 0;
			foreach( var child in kinsokuTextList )
			{
				Vector3 localPosition		= child.transform.parent.localPosition;
				localPosition.y				= current;
				child.transform.parent.localPosition	= localPosition;
				current						-= child.label.height;
			}
		}
	}
}
