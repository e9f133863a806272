/*
 * Root of a state tree that carries out every change of current node. CurrentTo builds a
 * StateTransitionInfo, letting OnForwardCurrentTask hooks redirect the target. It then runs one of
 * three hook sequences chosen by transitionType. Each sequence updates activeChildNode links and
 * currentState, raises onChangeCurrentState and onTransition, clears the info, then runs any
 * reserved request. While the info is non-null a transition is in progress, and CurrentTo calls
 * made during it are stored in a single slot, so only the last one survives.
 */
using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// 状態ツリーのルートノード
	/// </summary>
	public class StateRootNode : StateNode
	{
		/// <summary>
		/// 状態が変わるときに呼ばれるイベント
		/// </summary>
		public event Action<StateNode> onChangeCurrentState;

		/// <summary>
		/// 状態変更の開始と終了で呼ばれる処理
		/// </summary>
		public event Action<bool, StateTransitionInfo> onTransition;

		/// <summary>
		/// 次にcurrentに移動するノード
		/// currentの変更中にタスク変更が起こった場合に使う
		/// </summary>
		StateNode reserveNextCurrent;

		/// <summary>
		/// 次のcurrentに移動するときに渡されるパラメータ
		/// </summary>
		object reserveNextParam;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StateRootNode()
		{
			// The root starts as its own current node, so the first transition is computed from
			// the root.
			UpdateCurrentState(this);
		}

		/// <summary>
		/// ノードを指定してそのノードへ移動する
		/// <br />
		///  変更中だった場合、予約しておき変更終了後に移動する
		/// </summary>
		public void CurrentTo(StateNode nextcurrent, System.Object param)
		{
			Log.Assert(nextcurrent.rootNode == this, "指定されたノードは管理されていない");
			
			//まだ前回の切り替えが終わってなかったら予約する
			if(nowTransition == true)
			{
				// Overwrites any earlier reservation; only the latest request made during a
				// transition is carried out.
				ReserveTo(nextcurrent, param);
				return;
			}
			
			//遷移情報をつくる
			stateTransitionInfo = MakeStateTransitionInfo(nextcurrent, param);
			
			//切り替える必要ないならreturn
			if(stateTransitionInfo == null)
				return;
			
			//変更を開始
			InvokeTransitionEvent(true, stateTransitionInfo);

			//選んだタスクの処理を呼ぶ
			switch(stateTransitionInfo.transitionType)
			{
				// Each case runs its own order of hooks: Active only brings nodes into the path,
				// Deactive only takes them out, and ActiveDeactive does both.
				case StateTransitionInfo.TransitionType.Active:
					ActiveSubTree();
					break;
				case StateTransitionInfo.TransitionType.Deactive:
					DeactiveSubTree();
					break;
				case StateTransitionInfo.TransitionType.ActiveDeactive:
					ActiveDeactiveSubTree();
					break;
				default:
					Log.Error("不明なタイプ type:{0}", stateTransitionInfo.transitionType);
					break;
			}
		}

		/// <summary>
		/// 設定したノードのcurrentに切り替えてる途中かどうか
		/// </summary>
		public bool nowTransition{
			get{
				// The info is non-null only between its creation in CurrentTo and its clearing at
				// the end of a sequence.
				return stateTransitionInfo != null;
			}
		}

		/// <summary>
		/// state変更の遷移情報
		/// </summary>
		public StateTransitionInfo stateTransitionInfo{
			get;
			private set;
		}
		
		/// <summary>
		/// 現在のcurrentのノード
		/// </summary>
		public StateNode currentState{
			get;
			private set;
		}

		//////////////////////////////////////////////////////////////////

		/// <summary>
		/// 変更中だった場合、次のcurrentで設定するノードを預ける｡
		/// </summary>
		void ReserveTo(StateNode nextcurrent, object param)
		{
			reserveNextCurrent = nextcurrent;
			reserveNextParam = param;
		}
		
		/// <summary>
		/// 予約されたノードにcurrentを切り替える。
		/// </summary>
		void CurrentToReserve()
		{
			//CurrentToの中で再び予約されることがあるので先にクリアする
			StateNode prenextcurrent = reserveNextCurrent;
			// Copied and cleared before calling CurrentTo, because that call may itself reserve a
			// new target, which must not be wiped.
			object preparam = reserveNextParam;
			
			reserveNextCurrent = null;
			reserveNextParam = null;
			
			if(prenextcurrent != null)
			{
				CurrentTo(prenextcurrent, preparam);
			}
		}

		/// <summary>
		/// 遷移に必要な情報を作る。
		/// </summary>
		StateTransitionInfo MakeStateTransitionInfo(StateNode nextcurrent, object param)
		{
			StateNode node = null;
			int loopcount = 0;
			// One info object is reused and re-initialised on every redirect, so hooks see the
			// current target each time.
			StateTransitionInfo info = new StateTransitionInfo();
			
			while(true){

				info.Initialize(currentState, nextcurrent, param);
				node = nextcurrent.OnForwardCurrentTask(info);

				// Redirection ends when a hook returns null or the same node.
				if(nextcurrent == node || node == null)
					break;

				//継続する場合
				nextcurrent = node;

				loopcount++;
				// More than 20 redirects is treated as a loop error.
				Log.Assert(loopcount < 20,"ループ異常 loopcount:{0}",loopcount);

			}

			//nothing
			//ノードが選択されなかった場合は処理終了
			if(nextcurrent == currentState)
				return null;
			
			// A null return, when the final target equals currentState, makes CurrentTo return
			// with no hooks and no events.
			return info;
		}
		
		/// <summary>
		/// カレントノードを更新する。
		/// </summary>
		void UpdateCurrentState(StateNode node)
		{
			if(currentState == node)
				return;
			
			// currentState is only set here; the sequences pass null while OnExit runs.
			currentState = node;
		}
		
		//////////////

		/// <summary>
		/// 処理Ａ
		/// </summary>
		void ActiveSubTree()
		{
			//nothingにならないように気をつける
			Log.Assert(stateTransitionInfo.activeFirst != null);
			
			//処理Ａ
			CallLeaveCurrent();

			// Newly activated nodes get OnActive before they are linked into the path by
			// CallSwitched.
			CallActive();
			
			CallSwitched();
			
			// Updated after the links are set, so the assertion below can compare it with
			// GetCurrent.
			UpdateCurrentState(stateTransitionInfo.nextCurrent);
			
			CallEnterCurrent();

			InvokeChangeCurrentState();

			Log.Assert(
				currentState == StateNodeUtil.GetCurrent(this),
				"currentNode:{0} c:{1}",
				StateNodeUtil.GetFullPath(currentState),
				StateNodeUtil.GetCurrent(this));
			
			//遷移終了
			InvokeTransitionEvent(false, stateTransitionInfo);
			
			// Cleared before CurrentToReserve so that nowTransition is false and the reserved
			// request runs at once instead of being reserved again.
			stateTransitionInfo = null;

			CurrentToReserve();


		}

		/// <summary>
		/// 処理Ｄ
		/// </summary>
		void DeactiveSubTree()
		{
			//nothingにならないように気をつける
			Log.Assert(stateTransitionInfo.deactiveFirst != null);

			//処理Ｄ			
			CallLeaveCurrent();
			
			// OnDeactive runs while the old links still exist. currentState is then null during
			// OnExit.
			CallDeactive();
			
			UpdateCurrentState(null);
			
			CallExit();
			
			UpdateCurrentState(stateTransitionInfo.nextCurrent);

			CallEnterCurrent();

			InvokeChangeCurrentState();

			InvokeTransitionEvent(false, stateTransitionInfo);
	

			Log.Assert(
				currentState == StateNodeUtil.GetCurrent(this),
				"currentNode:{0} c:{1}",
				StateNodeUtil.GetFullPath(currentState),
				StateNodeUtil.GetCurrent(this));
			
			stateTransitionInfo = null;

			CurrentToReserve();

		}

		/// <summary>
		/// 処理ＡＤ
		/// </summary>
		void ActiveDeactiveSubTree()
		{
			//処理ＡＤ			
			CallLeaveCurrent();

			// The leaving branch is deactivated and the arriving branch activated while the links
			// are unchanged. Only after that are the old links removed (CallExit) and the new ones
			// set (CallSwitched).
			CallDeactive();

			CallActive();

			UpdateCurrentState(null);
			
			CallExit();
			
			CallSwitched();
			
			UpdateCurrentState(stateTransitionInfo.nextCurrent);

			CallEnterCurrent();

			InvokeChangeCurrentState();

			InvokeTransitionEvent(false, stateTransitionInfo);
	

			Log.Assert(
				currentState == StateNodeUtil.GetCurrent(this),
				"currentNode:{0} c:{1}",
				StateNodeUtil.GetFullPath(currentState),
				StateNodeUtil.GetCurrent(this));
			
			stateTransitionInfo = null;

			CurrentToReserve();

		}

		//////////////////////////////////////////////////////////////////

		/// <summary>
		/// 切り替え時のActive処理を呼ぶ
		/// </summary>
		void CallActive()
		{
			//最初のノードの親が有効になっているかどうかはこのプログラムを理解して
			//改造してれば保障されているはず。
			Log.Assert(StateNodeUtil.IsRoot(stateTransitionInfo.activeFirst) == false);
			// activeFirst must not already be on the active path.
			Log.Assert(StateNodeUtil.IsActive(stateTransitionInfo.activeFirst) == false);

			Log.Assert(
				stateTransitionInfo.activeFirst == stateTransitionInfo.activeLast ||
				StateNodeUtil.Contains(stateTransitionInfo.activeFirst, stateTransitionInfo.activeLast));

			//現在のcurrentから見たunactiveなノード達を最初にAciveにする
			foreach(StateNode node in stateTransitionInfo.activeList){
				// Hooks run in list order, before any link in this transition is changed.
				node.OnActive(stateTransitionInfo);
			}
		}
		
		void CallEnterCurrent()
		{
			//currentの処理を呼ぶ
			stateTransitionInfo.nextCurrent.OnEnterCurrent(stateTransitionInfo);
		}
		
		void CallLeaveCurrent()
		{
			//currentの処理を呼ぶ
			stateTransitionInfo.prevCurrent.OnLeaveCurrent(stateTransitionInfo);
		}

		void CallSwitched()
		{
			//処理
			foreach(StateNode node in stateTransitionInfo.activeList)
			{
				// Linking here is what makes IsActive true for the node during its OnSwitched.
				node.parentNode.activeChildNode = node;
				node.OnSwitched(stateTransitionInfo);
			}
		}
		
		/// <summary>
		/// 切り替え前のDeactive処理を呼ぶ
		/// </summary>
		void CallDeactive()
		{
			//リストを反転
			stateTransitionInfo.deactiveList.Reverse();
			
			// Walks deactiveList in reverse and then restores it, so CallExit and the info's later
			// readers see the original order.
			foreach(StateNode node in stateTransitionInfo.deactiveList)
			{
				node.OnDeactive(stateTransitionInfo);
			}

			//もとに戻す
			stateTransitionInfo.deactiveList.Reverse();
			
		}

		void CallExit()
		{
			//リストを反転
			stateTransitionInfo.deactiveList.Reverse();
			
			foreach(StateNode node in stateTransitionInfo.deactiveList)
			{
				// The link is removed before OnExit, so the node is already inactive inside that
				// hook.
				node.parentNode.activeChildNode = null;
				node.OnExit(stateTransitionInfo);
			}
			
			//もとに戻す
			stateTransitionInfo.deactiveList.Reverse();
		}

		//////////////

		void InvokeTransitionEvent(bool flg, StateTransitionInfo info)
		{
			if(onTransition != null){
				// true marks the start of a transition and false its end.
				onTransition(flg, info);
			}
		}

		void InvokeChangeCurrentState()
		{
			if(onChangeCurrentState != null){
				// Receives the new currentState after the links and OnEnterCurrent are done.
				onChangeCurrentState(this.currentState);
			}
		}

	}
}
