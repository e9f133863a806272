/*
 * Builds asset paths for a prayer's images, voices and texts from its resource ID alone, under
 * "/Archive/Prayer/<id>/" with Image and Voice subdirectories. Voice paths take a suffix from
 * DefPrayerVoiceSuffix, and text paths use a fixed code per text type. Every path is recomputed on
 * access.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 祈りリソース情報.
	/// </summary>
	public class PrayerResourceInfo
	{
		public PrayerResourceInfo()
		{
		}
		
		public PrayerResourceInfo(PrayerResourceInfo info)
		{
			prayerResourceID = info.prayerResourceID;
		}

		/// <summary>
		/// 祈りリソースID.
		/// </summary>
		public string prayerResourceID { get; set; }

		/// <summary>
		/// Voiceディレクトリパス.
		/// </summary>
		public string voiceDirectoryAssetPath { get { return Prirerex.Asset.PathUtil.Combine("/Archive/Prayer/", prayerResourceID, "Voice/"); } }

		/// <summary>
		/// Imageディレクトリパス.
		/// </summary>
		public string imageDirectoryAssetPath { get { return Prirerex.Asset.PathUtil.Combine("/Archive/Prayer/", prayerResourceID, "Image/"); } }
	
		/// <summary>
		/// アイコンファイルアセットパス.
		/// </summary>
		public string iconFileAssetPath { get { return Prirerex.Asset.PathUtil.Combine(imageDirectoryAssetPath, "s_" + prayerResourceID ); } }
			
		/// <summary>
		/// Imageファイルアセットパス.
		/// </summary>
		public string imageFileAssetPath { get { return Prirerex.Asset.PathUtil.Combine(imageDirectoryAssetPath, prayerResourceID); } }
		
		/// <summary>
		/// 祈りのボイスファイルアセットパスを取得します.
		/// </summary>
		public string GetPrayerVoiceAssetPath(PrayerVoiceType voicetype)
		{
			// If the voice type has no suffix row, the method returns empty rather than a path
			// with no suffix.
			DefPrayerVoiceSuffix.Row row = DefPrayerVoiceSuffix.ByPrayerVoiceType(voicetype);
			if (row == null)
			{
				return string.Empty;
			}
			
			return Prirerex.Asset.PathUtil.Combine(voiceDirectoryAssetPath, prayerResourceID + "_" + row.voiceSuffix);
		}

		/// <summary>
		/// 祈りのボイスファイルアセットパスを取得します.
		/// </summary>
		public string GetPrayerVoiceTextAssetPath(PrayerVoiceType voicetype)
		{
			// Produces the same path as GetPrayerVoiceAssetPath: the same directory, ID and
			// suffix, with no extension added.
			DefPrayerVoiceSuffix.Row row = DefPrayerVoiceSuffix.ByPrayerVoiceType(voicetype);
			if (row == null)
			{
				return string.Empty;
			}
			
			return Prirerex.Asset.PathUtil.Combine(voiceDirectoryAssetPath, prayerResourceID + "_" + row.voiceSuffix);
		}
		
		/// <summary>
		/// 祈りのテキストファイルアセットパスを取得します.
		/// </summary>
		public string GetPrayerTextAssetPath(PrayerTextType texttype)
		{
			string filetype;
			
			// Only Episode and CatchCopy are mapped; any other type logs an error and returns
			// empty.
			switch (texttype)
			{
			case PrayerTextType.Episode:
				filetype = "5020";
				break;
			case PrayerTextType.CatchCopy:
				filetype = "5010";
				break;
			default:
				Log.Error("不明なタイプ texttype:{0}", texttype);
				return string.Empty;
			}
			
			// Text files sit in the Voice directory and are named id_code, so CatchCopy gives
			// "<id>_5010" there.
			return Prirerex.Asset.PathUtil.Combine(voiceDirectoryAssetPath, prayerResourceID + "_" + filetype);
		}

		//==================================
		
		
	}
}
