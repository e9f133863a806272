/*
 * Runs the home screen as a task: OnReady loads the home scene additively, subscribes to its
 * events and finishes readiness only after the stage's web load completes. Each navigating stage
 * event goes through the sibling FadeTask to another sibling task, some first writing a GameData
 * parameter; two handlers are empty. OnSwitched removes a leftover gacha dialog, starts the stage
 * and triggers the tutorial step, and OnExit destroys the stage object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Prirerex;

namespace Game {
public class HomeTask : TaskNode
{
	HomeStage homeStage;

	// constructor
	public HomeTask()
	{
	}

	public HomeStage GetStage()
	{
		return homeStage;
	}


	public override void OnReady( TaskTransitionInfo info )
	{
		Prirerex.Log.Info( "HomeTask OnReady" );

		Root.Get().SceneLoad<HomeStage>( Root.SceneType.homemain, OnSceneLoadEnd, SceneLoader.LoadType.Additive );
	}

	void OnSceneLoadEnd( HomeStage homestage )
	{
		homeStage = homestage;

		homeStage.onWorldMap += OnWorldMap;
		homeStage.onAltarOfPrayer += OnAltarOfPrayer;
		homeStage.onDwellingOfWarrior += OnDwellingOfWarrior;
		homeStage.onDwellingOfPrayer += OnDwellingOfPrayer;
		homeStage.onGashapon += OnGashapon;
		homeStage.onHarem += OnHarem;
		homeStage.onShareBed += OnShareBed;
		homeStage.onTitleStage += OnTitleStage;
		homeStage.onDemo += OnDemo;
		homeStage.onPartySet += OnPartySet;

		// ReadyEnd runs only in the web load callback, so readiness waits for that data.
		homestage.WebLoad(()=> {
			ReadyEnd();
		});
	}

	public override void OnSwitched( TaskTransitionInfo info )
	{
		// ガチャの演出レイヤーがあれば削除
		GameObject newgacha = Util.FindActive( "NewGachaDialog(Clone)" );
		if( newgacha != null )
		{
			UnityEngine.Object.Destroy( newgacha );
		}
		// homeStage is set in OnSceneLoadEnd, so this relies on the scene load having finished
		// before the switch.
		homeStage.onStart();


	{
		if( TutorialManager.IsTutorial() ) 
		{
			// The start code is Start followed by the tutorial number, e.g. Start3 for tutorial 3.
			string psCode = "Start"+TutorialManager.tutorialManager.tutorial_no;
			TutorialManager.OnStart(psCode);
		}
	}

	}
	IEnumerator GetData( Action end )
	{
		WebAPI api = new WebAPI();
		yield return Root.Get().StartCoroutine(api.test());

		if( end != null ) end();

		Application.ExternalCall("test1");
	}

	public override void OnExit( TaskTransitionInfo info )
	{
		UnityEngine.Object.Destroy( homeStage.gameObject );
	}

	void OnDemo( int no )
	{
		// The demo number is stored as a string under chigiri_demo before switching to
		// ChigiriTask.
		GameData.param["chigiri_demo"] = string.Format("{0}",no);
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<ChigiriTask>(), null );
	}

	void OnTitleStage()
	{
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<TitleTask>(), null );
	}

	void OnWorldMap()
	{
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<WorldMapTask2>(), null );
	}

	void OnPartySet()
	{
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<PartySetTask2>(), null );
	}

	void OnAltarOfPrayer()
	{
	}

	void OnDwellingOfWarrior()
	{
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<WarriorListTask3>(), null );
	}

	void OnDwellingOfPrayer( int group = 0 )
	{
		GameData.param["prayer_group"] = group.ToString();
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<PrayerListTask2>(), null );
	}

	void OnGashapon()
	{
	}

	void OnHarem()
	{
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<GravidaListTask2>(), null );
	}

	void OnShareBed()
	{
		// 孕ましパーティセットから戻る際に
		// 戻り先を孕ましパーティセットにするために
		// chigiri パラメータを消す
		if( GameData.param.ContainsKey( "chigiri" ) )
		{
			GameData.param.Remove( "chigiri" );
		}
	
		// 孕ましタスクへ（パーティセットになる）
		GetSibling<FadeTask>().SetCurrentTo( GetSibling<ChigiriTask>(), null );
	}
}

}
