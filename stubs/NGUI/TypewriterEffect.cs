// Stand-in for NGUI (TypewriterEffect): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Reveals the text of the label on its object a few characters at a time (markup tags at once),
/// then runs onFinished.</summary>
[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mOffset = 0;
	float mNext = 0f;
	bool mActive = false;

	/// <summary>Starts revealing the label's current text from its first character.</summary>
	public void ResetToBeginning()
	{
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		mFullText = mLabel != null ? mLabel.text : "";
		mOffset = 0;
		mNext = 0f;
		mActive = true;
		if (mLabel != null) mLabel.text = "";
	}

	/// <summary>Shows the whole text at once and runs onFinished (when a reveal is running).</summary>
	public void Finish()
	{
		if (!mActive) return;
		mOffset = mFullText.Length;
		if (mLabel != null) mLabel.text = mFullText;
		Done();
	}

	void Update()
	{
		if (!mActive) return;
		mNext += Time.unscaledDeltaTime * Mathf.Max(1, charsPerSecond);
		while (mNext >= 1f && mOffset < mFullText.Length)
		{
			mNext -= 1f;
			int tag;
			// A markup tag is shown whole, together with the character after it.
			while ((tag = NGUIText.GetSymbolLength(mFullText, mOffset)) > 0) mOffset += tag;
			if (mOffset < mFullText.Length) ++mOffset;
		}
		if (mLabel != null) mLabel.text = mFullText.Substring(0, mOffset);
		if (mOffset >= mFullText.Length) Done();
	}

	void Done()
	{
		mActive = false;
		EventDelegate.Execute(onFinished);
	}
}
