using UnityEngine;

namespace ValriNex {
/// <summary>
/// 敵キャラを読み込むための情報
/// </summary>
public class EnemyResourceInfo {
	public EnemyResourceInfo() {
		enemyResourceID = string.Empty;
	}

	public EnemyResourceInfo( EnemyResourceInfo info ) {
		enemyResourceID = info.enemyResourceID;
	}

	public string enemyResourceID { get; set; }

	/// <summary>
	/// キャラクターのディレクトリのパス
	/// </summary>
	/// <value>The directory asset path.</value>
	public string directoryAssetPath {
		get {
			// An empty string means unresolved: no ID, or no matching row.
			if( null == resourceRow ) { return string.Empty; }
			// The directory name gets a trailing slash before it is joined to the enemy archive
			// root.
			return Prirerex.Asset.PathUtil.Combine( new string[]{ "/Archive/Enemy/", Prirerex.Util.AddSlashTail( resourceRow.directoryName ) } );
		}
	}

	/// <summary>
	/// Gets the image file asset path.
	/// </summary>
	/// <value>The image file asset path.</value>
	public string imageFileAssetPath {
		get {
			// Returns empty rather than a bare directory when the row has no image name.
			if( null == resourceRow || string.IsNullOrEmpty( resourceRow.imageFileName ) ) { return string.Empty; }
			return Prirerex.Asset.PathUtil.Combine( new string[]{ directoryAssetPath, resourceRow.imageFileName } );
		}
	}

	DefEnemyResource.Row resourceRow {
		get {
			// The row is looked up on every read, and nothing is cached.
			if( string.IsNullOrEmpty( enemyResourceID ) ) { return null; }
			return DefEnemyResource.ByEnemyResourceID( enemyResourceID );
		}
	}
}}
