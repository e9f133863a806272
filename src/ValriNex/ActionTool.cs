using UnityEngine;
using System;
using Prirerex;

namespace ValriNex
{
/// <summary>
/// Holds the three loaders and reports once, when all of them have finished.
/// </summary>
public class ActionTool
{
	Action			endAction;

	// コンストラクタ
	public ActionTool()
	{
		endAction					= null;

		effectMaker 				= new EffectMaker();
		soundMaker 				= new Game.SoundMaker();
		characterDataMaker 			= new CharacterDataMaker();
	}

	// エフェクトの親を設定する
	public void SetEffectParent( EffectParent effparent3d, EffectParent2D effparent2d )
	{
		effectMaker.SetEffectParent( effparent3d, effparent2d );
	}
	
	// カメラを設定する
	public void SetActionToolCamera( ActionToolCamera c )
	{
		actionToolCamera = c;
	}
	
	// 初期化
	public void Clear()
	{
		// Clearing endAction drops any pending load callback.
		endAction				= null;
		actionToolCamera		= null;
		
		effectMaker.Clear();
		soundMaker.Clear();
		characterDataMaker.Clear();
	}
	
	public EffectParent effectParent3D	{ get { return effectMaker.effectParent3D; } } // 3D エフェクトの親
	public EffectParent2D effectParent2D	{ get { return effectMaker.effectParent2D; } } // 2D エフェクトの親
	public EffectMaker effectMaker			{ get; private set; } // Load 担当者です
	public CharacterDataMaker	characterDataMaker	{ get; private set; } // Load 担当者です
	public Game.SoundMaker		soundMaker			{ get; private set; } // Load 担当者です
	public ActionToolCamera	actionToolCamera	{ get; private set; }
	
	// 読み込み開始
	public void StartLoad( Action end )
	{
		effectMaker.StartLoad( OnLoadEnd );
		
		soundMaker.StartLoad( OnLoadEnd );
		
		characterDataMaker.StartLoad( OnLoadEnd );

		// endAction is stored after every load has started: a loader with nothing to load ends at
		// once, and must not end the whole load before the others have begun.
		endAction = end;
		OnLoadEnd();
	}

	// 読み込み中か
	public bool nowLoading
	{
		get {
			return effectMaker.nowLoading 
				|| soundMaker.nowLoading
				|| characterDataMaker.nowLoading;
		}
	}

	// 読み込みが終わったら呼ばれる
	private void OnLoadEnd()
	{
		// Every loader calls this method. Only the call made when none is still loading fires the
		// callback, and clearing it first keeps that to one call.
		if ( nowLoading )	return;

		if ( endAction != null )
		{
			Action	a = endAction;
			endAction = null;
			a();
		}
	}
	
}

} // namespace ValriNex
