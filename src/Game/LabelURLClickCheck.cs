/*
 * Opens the link under the pointer when a label with URL markup is clicked, using the last world
 * position of the click.
 */
using UnityEngine;


using Prirerex;


namespace Game
{
	public class LabelURLClickCheck : MonoBehaviour
	{
		private void OnClick()
		{
			UILabel label = this.GetComponent< UILabel >();
			string posInURL = label.GetUrlAtPosition( UICamera.lastWorldPosition );
			if( string.IsNullOrEmpty( posInURL ) == false )
			{
				Application.OpenURL( posInURL );
			}
		}
		
	}
}
