// Stand-in for NGUI (EventDelegate): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;

/// <summary>A handler kept in a widget's onClick/onChange/onFinished list.</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	/// <summary>When true the delegate leaves its list once it has run.</summary>
	bool mOneShot = false;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	bool Calls(Callback call)
	{
		return mCallback != null && mCallback.Equals(call);
	}

	/// <summary>Runs every delegate of the list in order; one-shot delegates leave the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A handler may change the list while it runs, so the current entries are copied first.
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			EventDelegate del = copy[i];
			if (del == null) continue;
			if (del.mOneShot) list.Remove(del);
			if (del.mCallback != null) del.mCallback();
		}
	}

	/// <summary>Makes the callback the only handler of the list.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Adds a callback unless the list already holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>Adds a callback unless the list already holds it; a one-shot callback runs once, then leaves the list.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Calls(callback)) return list[i];
		}
		EventDelegate del = new EventDelegate(callback);
		del.mOneShot = oneShot;
		list.Add(del);
		return del;
	}
}
