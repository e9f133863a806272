/*
 * Warps a fighter to a rescue point after it has been stuck for more than RescueStuckTime seconds
 * short of the goal. A 0.5 s repeat timer polls the fighter AI's stuck time. Each warp stops the
 * timer and runs a job chain: fade out, teleport, wait, fade in. When the chain ends, polling
 * restarts at 1 s. Visited rescue points are remembered, so repeated warps cycle through them
 * before any point is reused.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex {
public class FighterRescueController {

	const float RescueStuckTime = 10.0f;

	FighterPlug fighterPlug;
	LogicRepeatTimer repeatTimer;
	WayGraph wayGraph;
	Prirerex.JobLinear jobLinear;
	List<ArticleRescue> movedRescueList;

	public FighterRescueController (FighterPlug fighterplug)
	{
		fighterPlug = fighterplug;
		repeatTimer = new LogicRepeatTimer ();
		jobLinear = new Prirerex.JobLinear ();
		movedRescueList = new List<ArticleRescue> ();
	}

	public void Start ()
	{
		// Start asserts it is not already running, so a second Start needs a Clear in between.
		Prirerex.Log.Assert (!isStarted, "すでに開始されている");
		isStarted = true;

		jobLinear.Clear ();
		repeatTimer.Clear ();
		repeatTimer.Start (0.5f, OnRepeat);
	}

	public void Clear ()
	{
		if (!isStarted) {
			return;
		}

		jobLinear.Clear ();

		isStarted = false;
		repeatTimer.Clear ();
		movedRescueList.Clear ();
	}

	public bool isStarted {
		get;
		private set;
	}

	void OnRepeat (int serial)
	{
		if (moveStuckProgressTime > RescueStuckTime && !fighterPlug.fighterInfo.isEnterGoal) {
			MoveNextRescue ();
		}
	}

	float moveStuckProgressTime {
		get {
			return fighterPlug.fighterAI.fighterAIWork.moveStuckProgressTime;
		}
	}

	/// <summary>
	/// If every candidate is already in the visited list, the list is emptied and the search runs
	/// again, so the rescue points are used in rotation.
	/// </summary>
	public void MoveNextRescue ()
	{
		ArticleRescue rescue = FindRescue (movedRescueList);
		if (rescue == null) {
			movedRescueList.Clear ();
			rescue = FindRescue (movedRescueList);
		}
		if (rescue != null) {
			movedRescueList.Add (rescue);
			MoveToRescue (rescue);
		}
	}

	/// <summary>
	/// The repeat timer is cleared first so no second warp can begin while this job chain is
	/// running.
	/// </summary>
	void MoveToRescue (ArticleRescue rescue)
	{
		repeatTimer.Clear ();

		jobLinear.Clear ();
		jobLinear.Add (FighterFadeJob (0.8f, false));
		jobLinear.Add (new Prirerex.JobAction (() => {
			fighterPlug.figure.bodyPosition = rescue.transform.position;
			fighterPlug.figure.MatchBodyPosition ();
		}));
		jobLinear.Add (new JobLogicWaitSecond (0.5f));
		jobLinear.Add (FighterFadeJob (0.8f, true));
		jobLinear.endCallback = () => {
			repeatTimer.Start (1.0f, OnRepeat);
		};
		jobLinear.Start ();
	}

	ArticleRescue FindRescue (List<ArticleRescue> movedlist)
	{
		if (Context.segment.stageWayGraph.wayGroupGoal == null) {
			return null;
		}

		ArticleRescue resultRescue = null;
		Vector3 pos = fighterPlug.figure.bodyPosition;
		// The sign of the goal's X minus the fighter's X picks the direction to search. Only
		// rescue points more than 1 unit that way, measured by GetDiffx, qualify. Among those, the
		// one with the smallest GetDistanceX wins.
		float diffx = Context.segment.stageWayGraph.wayGroupGoal.featureGoal.transform.position.x - fighterPlug.figure.bodyPosition.x;
		foreach (ArticleRescue rescue in Context.segment.articleParent.articleRescueList) {
			if (movedlist != null && movedlist.Contains (rescue)) {
				
			} else if (diffx > 0.0f) {
				if (rescue.GetDiffx (pos) > 1.0f) {
					if (resultRescue == null || rescue.GetDistanceX (pos) < resultRescue.GetDistanceX (pos)) {
						resultRescue = rescue;
					}
				}				
			} else {
				if (rescue.GetDiffx (pos) < -1.0f) {
					if (resultRescue == null || rescue.GetDistanceX (pos) < resultRescue.GetDistanceX (pos)) {
						resultRescue = rescue;
					}
				}
			}
		}

		return resultRescue;
	}

	Prirerex.Job FighterFadeJob (float duration, bool flg)
	{
		float from = 0.0f;
		float to = 0.0f;
		float starttime = 0.0f;
		Prirerex.JobLinear job = new Prirerex.JobLinear ();
		job.Add (new Prirerex.JobAction (() => {
			// From, to and start time are captured when the job runs, not when it is built, so the
			// fade starts from whatever alpha the figure has at that moment.
			to = flg ? 1.0f : 0.0f;
			from = fighterPlug.figure.alpha;
			starttime = Logic.logicTime.time;
		}));

		JobLogicRepeatAction repeat = new JobLogicRepeatAction (0.01f, duration);
		repeat.repeatAction = () => {
			// Mathf.Lerp clamps t to 0–1. For example, 0.4 s into a 0.8 s fade out from alpha 1
			// gives 0.5.
			fighterPlug.figure.alpha = Mathf.Lerp (from, to, (Logic.logicTime.time - starttime) / duration);
		};

		job.Add (repeat);

		// Sets the exact target, because the 0.01 s steps may end before t reaches 1.
		job.Add (new Prirerex.JobAction (() => {
			fighterPlug.figure.alpha = to;
		}));
		return job;
	}
}
}
