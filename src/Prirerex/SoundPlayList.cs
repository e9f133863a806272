/*
 * Plays one of four clips assigned in the inspector as a sound effect, chosen by name. Names are
 * lowercased before matching, and unknown names or unassigned clips are logged and skipped.
 */
using UnityEngine;

namespace Prirerex
{
/// <summary>
/// ゲームサウンド再生一覧です。
/// 楽曲・データのロードは行いません。
/// </summary>

public class SoundPlayList : MonoBehaviour
{
	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	public AudioClip sound4;

	/// <summary>
	/// サウンドを再生します。
	/// Resourcesはロードしません。
	/// データをロードした後に再生してください。
	/// </summary>
	/// <param name="soundname">soundname</param>
	public void PlaySE(string soundname)
	{
		AudioClip clip = null;
		// Lowercasing lets "Sound1" match the "sound1" case.
		soundname = soundname.ToLower();
		switch(soundname){
		case "sound1": clip = sound1; break;
		case "sound2": clip = sound2; break;
		case "sound3": clip = sound3; break;
		case "sound4": clip = sound4; break;
		default:
			Log.Warning("不明なサウンド soundname:{0}", soundname);
			break;
		}
		// This catches unknown names and known names whose field is unassigned; an unknown name
		// therefore logs two warnings.
		if (clip == null) {
			Log.Warning("サウンドが指定されていません。soundname:{0} path:{1}", 
				soundname,
				Util.GetHierarchyPath(gameObject)
			);
			return;
		}
		SoundUtil.PlaySE(clip, 0f);
	}
}
} // namespace Prirerex
