/*
 * Plays sound effects requested by name, resolving each one through a shared SoundMaker. The
 * static helpers give that SoundMaker to, or take it from, every HudAnimatorEvent under a
 * GameObject, inactive ones included.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{

public class HudAnimatorEvent : MonoBehaviour
{
	private SoundMaker soundMaker ;

	public void Initialize(SoundMaker sound)
	{
		soundMaker = sound;
	}

	public void Clear()
	{
		this.soundMaker = null;
	}

	public void SEEffect(string expr)
	{
		// Without Initialize, a request is only logged as a warning together with the object's
		// hierarchy path.
		if(this.soundMaker == null)
		{
			Log.Warning("soundMaker未設定 path:{0}" , Util.GetHierarchyPath(this.gameObject));
			return;
		}

		var seID = this.soundMaker.GetSE(expr);
		SoundUtil.PlaySE(seID, 0f);
	}



	public static void InitializeChildren(GameObject go, SoundMaker sound)
	{
		HudAnimatorEvent[] seList = go.GetComponentsInChildren<HudAnimatorEvent>(true);
		foreach(var se in seList)
		{
			se.Initialize(sound);
		}
	}

	public static void ClearChildren(GameObject go)
	{
		HudAnimatorEvent[] seList = go.GetComponentsInChildren<HudAnimatorEvent>(true);
		foreach(var se in seList)
		{
			se.Clear();
		}
	}
}

}
