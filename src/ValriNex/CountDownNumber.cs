/*
 * Shows one countdown number. Awake caches the "message" label and the InvokeTweeners. Play writes
 * the number, plays the tweens forward and calls the end action when they finish. MakeClone
 * instantiates a copy under the same parent, so several numbers can animate at once.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;



namespace ValriNex
{
namespace Hud
{

public class CountDownNumber : MonoBehaviour
{

	private UILabel uiLabel;
	private InvokeTweeners tweeners;

	private void Awake()
	{
		uiLabel = Util.FindAndGetComponent<UILabel>(this.gameObject , "message");
		tweeners = Util.GetComponent<InvokeTweeners>(this.gameObject);
		System.Array.ForEach(tweeners.tweeners , _t=>_t.ignoreTimeScale = false);
	}

	public int SetStartAtWidgetDepth(int depth)
	{
		return PanelUtil.SetStartAtWidgetDepth(this.gameObject , depth);
	}

	public void Play(int second , Action end)
	{
		uiLabel.text = second.ToString();
		tweeners.PlayFoward(()=>{
			if(end != null)
			{
				end.Invoke();
			}
		});
	}

	public CountDownNumber MakeClone()
	{
		GameObject go = MonoBehaviour.Instantiate(this.gameObject) as GameObject;
		Util.AddChildKeepLocalParam(this.gameObject.transform.parent.gameObject , go);
		return Util.GetComponent<CountDownNumber>(go);
	}
}

}

}
