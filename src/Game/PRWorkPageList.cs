/*
 * Indexes this object's twelve work page children by page type. Awake looks up each child by its
 * name and also tells the page its type.
 */
using System.Collections.Generic;
using Prirerex;

namespace Game
{
/// <summary>
/// PRPageをリストしているオブジェクトのスクリプトです
/// </summary>
public class PRWorkPageList : UnityEngine.MonoBehaviour {
	Dictionary<PRPageType, PRPage> pageMap;

	void Awake() {
		pageMap = new Dictionary<PRPageType, PRPage>();

		FindAndSetPageMap( PRPageType.WorkPage1Normal, "WorkPage1Normal" );
		FindAndSetPageMap( PRPageType.WorkPage2Normal, "WorkPage2Normal" );
		FindAndSetPageMap( PRPageType.WorkPage3Normal, "WorkPage3Normal" );
		FindAndSetPageMap( PRPageType.WorkPage4Normal, "WorkPage4Normal" );
		FindAndSetPageMap( PRPageType.WorkPage5Normal, "WorkPage5Normal" );
		FindAndSetPageMap( PRPageType.WorkPage6Normal, "WorkPage6Normal" );

		FindAndSetPageMap( PRPageType.WorkPage1Evolution, "WorkPage1Evolution" );
		FindAndSetPageMap( PRPageType.WorkPage2Evolution, "WorkPage2Evolution" );
		FindAndSetPageMap( PRPageType.WorkPage3Evolution, "WorkPage3Evolution" );
		FindAndSetPageMap( PRPageType.WorkPage4Evolution, "WorkPage4Evolution" );
		FindAndSetPageMap( PRPageType.WorkPage5Evolution, "WorkPage5Evolution" );
		FindAndSetPageMap( PRPageType.WorkPage6Evolution, "WorkPage6Evolution" );
	}

	void FindAndSetPageMap( PRPageType pagetype, string goname ) {
		var page = Util.FindAndGetComponent<PRPage>( this.gameObject, goname, false );
		// A missing child is only warned about and left out of the map, so a later GetPage for
		// that type fails its assertion.
		if( page == null ) {
			Log.Warning( "pagetype:{0} is null", pagetype );
			return;
		}
		pageMap[pagetype] = page;
		page.SetPageType( pagetype );
	}

	public PRPage GetPage( PRPageType type ) {
		Log.Assert(
				pageMap.ContainsKey(type)
				, "type:{0} に対応するページが存在しない", type
			);
		Log.Assert(
				pageMap[type] != null
				, "type:{0} に対応するページがnull", type
			);

		// If Log.Assert returns normally, the Dictionary indexer throws KeyNotFoundException for
		// an absent type.
		return pageMap[type];
	}

	public void ActiveAllPage(bool flg) {
		// Only pages that were found in Awake are toggled.
		foreach(var pair in pageMap) {
			pair.Value.gameObject.SetActive( flg );
		}
	}
}

} // Game
