/*
 * Shows a Dialog while two looping sound effects play, a wind damage sound and a blowing sound.
 * Their handles are kept in damageSE and blowSE, with -1 meaning none is held. PlayBlowSoundOnly
 * stops just the damage loop. HideAndDestroy and OnDestroy stop both, so the loops end even if the
 * object is destroyed without HideAndDestroy.
 */
using Prirerex;
using UnityEngine;
using Game;

namespace ValriNex
{
[RequireComponent(typeof(Dialog))]
public class HudDeathWindDialog : MonoBehaviour
{
	[SoundSEID, Header("カウントダウン時のダメージ音")]
	public string windDamageSE = string.Empty;
	[SoundSEID, Header("風の音")]
	public string blowSEID = string.Empty;

	private Dialog dialog;

	private int damageSE;
	private int blowSE;

	private void Awake()
	{
		damageSE = -1;
		blowSE = - 1;

		dialog = Util.GetComponent<Dialog>(this.gameObject);
	}

	private void OnDestroy()
	{
		SoundUtil.Stop(damageSE);
		SoundUtil.Stop(blowSE);
		damageSE = - 1;
		blowSE = - 1;
	}

	public void Show(DialogParent dialogparent , SoundMaker sound)
	{
		Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
		dialog.Show(dialogparent);
		
		damageSE = SoundUtil.PlayLoopSE(sound.GetSE(windDamageSE), 0.1f);
		blowSE = SoundUtil.PlayLoopSE(sound.GetSE(blowSEID), 0.1f);
	}

	public void PlayBlowSoundOnly()
	{
		SoundUtil.Stop(damageSE);
		
		damageSE = -1;
	}

	public void HideAndDestroy()
	{
		SoundUtil.Stop(damageSE);
		SoundUtil.Stop(blowSE);

		damageSE = -1;
		blowSE = -1;
		dialog.HideAndDestroy();
	}

	public static HudDeathWindDialog MakeDialog()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Quest/DeathWindDialog");
		return Util.GetComponent<HudDeathWindDialog>(go);
	}
}
}
