/*
 * Builds asset paths for a fighter's icon, screen image and voice files from its resource ID. Each
 * path getter looks the resource row up again through DefFighterResource and combines the row's
 * directory under "/Archive/Fighter/". A missing file name gives an empty string instead of a
 * path.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ファイターリソース情報.
	/// </summary>
	public class FighterResourceInfo
	{
		public FighterResourceInfo()
		{
		}
		
		public FighterResourceInfo(FighterResourceInfo info)
		{
			fighterResourceID = info.fighterResourceID;
		}

		/// <summary>
		/// ファイターリソースID.
		/// </summary>
		public string fighterResourceID { get; set; }

		/// <summary>
		/// ディレクトリアセットパス.
		/// </summary>
		public string directoryAssetPath
		{
			// The row's directory name is passed through AddSlashTail before it is combined under
			// the archive root.
			get { return Prirerex.Asset.PathUtil.Combine("/Archive/Fighter/", Prirerex.Util.AddSlashTail(resourceRow.directoryName)); }
		}
		
		/// <summary>
		/// アイコンファイルアセットパス.
		/// </summary>
		public string iconFileAssetPath
		{
			get 
			{ 
				// An empty icon name returns empty rather than a path that points only at the
				// directory.
				if (string.IsNullOrEmpty(resourceRow.iconFileName)) return string.Empty;
				return Prirerex.Asset.PathUtil.Combine(directoryAssetPath, resourceRow.iconFileName); 
			}
		}

		/// <summary>
		/// Imageファイル(画面表示)アセットパス.
		/// </summary>
		public string imageFileAssetPath
		{
			get 
			{ 
				if (string.IsNullOrEmpty(resourceRow.imageFileName)) return string.Empty;
				return Prirerex.Asset.PathUtil.Combine(directoryAssetPath, resourceRow.imageFileName); 
			}
		}

		/// <summary>
		/// ボイスファイルアセットパスを取得します.
		/// </summary>
		public string GetFighterVoiceAssetPath(string voiceid)
		{
			// An empty voice ID returns at once without a lookup. A missing voice row or file name
			// also yields empty, so callers must check for an empty string.
			if (string.IsNullOrEmpty(voiceid)) return string.Empty;
			
			DefFighterVoiceSet.Row voicerow = DefFighterVoiceSet.ByFighterVoiceID(resourceRow.fighterVoiceSetID, voiceid);
			if (voicerow == null || string.IsNullOrEmpty(voicerow.fileName))
			{
				return string.Empty;
			}
			
			return Prirerex.Asset.PathUtil.Combine(directoryAssetPath, voicerow.fileName);
		}

		//====================================================
		#region property
		/// <summary>
		/// リソース定義 行.
		/// </summary>
		private DefFighterResource.Row resourceRow
		{
			// Not cached: every access queries the definition table again with the current
			// fighterResourceID.
			get { return DefFighterResource.ByFighterResourceID(this.fighterResourceID); }
		}
		#endregion
	}
}
