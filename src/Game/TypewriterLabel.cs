/*
 * Shows text on the UILabel, either at once or revealed over time by the TypewriterEffect on the
 * same object, and runs a one-shot callback when an animated reveal ends. Show formats the text
 * with kinsokuFormatter, then cuts short any reveal still running. nowTyping marks a running
 * reveal; the effect's finish event clears it and then fires endAction.
 */
using UnityEngine;
using System;
using Prirerex;

namespace Game {
[RequireComponent(typeof(TypewriterEffect))]
[RequireComponent(typeof(UILabel))]
public class TypewriterLabel : MonoBehaviour 
{
	// 演出終了時のコールバック.
	Action endAction;

	KinsokuFormatter kinsokuFormatter;
	
	void Awake () 
	{
		kinsokuFormatter = new KinsokuFormatter();
		
		label = Prirerex.Util.GetComponent<UILabel>(gameObject, true);
		label.text = string.Empty;

		typewriterEffect = Prirerex.Util.GetComponent<TypewriterEffect>(gameObject, true);
		typewriterEffect.onFinished.Add(new EventDelegate(OnTypewriterFinished));
	}

	public UILabel label
	{
		get;
		private set;
	}
	
	public void Show(string text, bool anim = false, Action endaction = null)
	{
		// 禁則処理をかけます.
		text = kinsokuFormatter.GetFormatText(label, text);
		
		ShowSkip();
		
		if(anim)
		{
			endAction = endaction;

			if(!string.IsNullOrEmpty(text))
			{
				label.text = text;
				typewriterEffect.ResetToBeginning();
				nowTyping = true;
			}
			else
			{
				label.text = text;
				// Empty text has nothing to reveal, so the callback runs at once and nowTyping
				// stays false.
				InvokeEndAction();
			}
		}
		else
		{
			label.text = text;
			typewriterEffect.Finish();
		}
	}

	public void ShowSkip()
	{
		if(!nowTyping)
		{
			return;
		}
		
		// nowTyping and endAction are cleared before Finish, so if Finish raises onFinished,
		// OnTypewriterFinished returns early and the cut-short reveal's callback never runs.
		nowTyping = false;
		endAction = null;
		typewriterEffect.Finish();
	}
	
	public bool nowTyping
	{
		get;
		private set;
	}

	public TypewriterEffect typewriterEffect
	{
		get;
		private set;
	}

	private void OnTypewriterFinished()
	{
		if(!nowTyping)
		{
			return;
		}
		
		nowTyping = false;
		InvokeEndAction();
	}

	private void InvokeEndAction()
	{
		// コールバックの呼び出し.
		if(endAction != null)
		{
			var action = endAction;
			// Clearing before the call lets the callback call Show with a new endAction without
			// that new one being wiped afterwards.
			endAction = null;
			action();
		}
	}
}
}
