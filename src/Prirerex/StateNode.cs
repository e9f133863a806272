/*
 * Base class for nodes in a state tree. Each node holds its parent, its children and
 * activeChildNode, and the chain of activeChildNode links from the root marks the active path; the
 * deepest node on that path is the current one. SetCurrent hands a transition request to the
 * StateRootNode at the top. That root calls the virtual hooks and sets the activeChildNode links.
 * Lookups go through StateNodeList and StateNodeUtil.
 */
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// 状態を表すノード. 状態はこの物を継承して作る。
	/// </summary>
	public class StateNode
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StateNode()
		{
			// The list is created here, so childNodeList is never null for a constructed node.
			childNodeList = new StateNodeList();
		}

		/// <summary>
		/// ノードを追加する
		/// </summary>
		public void AddChildNode(StateNode node)
		{
			// A node may have only one parent. parentNode is set before the node is added to the
			// list, which itself asserts against duplicates.
			Log.Assert(
				node.parentNode == null,
				"すでに他のノードに接続済みのノードを追加しようとしている");
			
			node.parentNode = this;
			childNodeList.Add(node);
		}

		public void ClearAllChildNode()
		{
			// Only the list is emptied. The removed children keep parentNode pointing here, and
			// activeChildNode is left as it was.
			childNodeList.Clear();
		}

		/// <summary>
		/// 有効になっている子ノード
		/// </summary>
		public StateNode activeChildNode{
			// Written by StateRootNode during a transition: CallSwitched sets it and CallExit sets
			// it back to null.
			get;
			set;
		}

		/// <summary>
		/// ルートノードを取得する
		/// </summary>
		/// <value>The root node.</value>
		public StateRootNode rootNode{
			get{
				// Walks up the parentNode links and asserts that the top node is a StateRootNode.
				return StateNodeUtil.GetRoot(this);
			}
		}

		/// <summary>
		/// 親ノードを取得する。
		/// </summary>
		public StateNode parentNode{
			get;
			private set;
		}

		/// <summary>
		/// 子ノードのリスト
		/// </summary>
		public StateNodeList childNodeList{
			get;
			private set;
		}

		public bool isActive{
			get{
				// True when every ancestor's activeChildNode points down along the path to this
				// node.
				return StateNodeUtil.IsActive(this);
			}
		}

		//////////////
		// 親子

		/// <summary>
		/// 親ノードを取得する。
		/// </summary>
		public T GetParent<T>(bool force = true) where T : StateNode
		{
			T parent = parentNode as T;
			
			// force only decides whether a failed cast is logged; null is returned either way.
			if(force == true && parent == null)
			{
				Log.Error("親ノードを{0}にキャストできません", typeof(T));
			}

			return parent;
		}


		/// <summary>
		/// 子ノードを取得する｡
		/// </summary>
		public T GetChild<T>(bool force = true) where T : StateNode
		{
			return childNodeList.GetState<T>(force);
		}

		/// <summary>
		///自分の親ノードにあり、自分を除いた兄弟を取得する
		/// </summary>
		public T GetSibling<T>(bool force = true) where T : StateNode
		{
			T sibling = default(T);

			if(parentNode != null){
				sibling = parentNode.childNodeList.GetState<T>(force);
			}
			else if(force == true){
				Log.Error("parentがnull");
			}

			return sibling;
		}

		/// <summary>
		/// 自分の次世代に当たるノードから探す ない場合は何もしない
		/// </summary>
		public T FindChild<T>(bool force = true) where T : StateNode
		{
			// The search is breadth-first, so the shallowest descendant assignable to T wins. This
			// node itself is not tested.
			StateNode node = StateNodeUtil.FindChild(typeof(T), this);

			if(node == null && force == true)
			{
				Log.Error("{0}に対応するノードがみつからない", typeof(T).Name);
				return null;
			}

			return node as T;
		}

		/// <summary>
		/// 指定の種類の親ノードを探す
		/// </summary>
		public T FindParent<T>(bool force = true) where T : StateNode
		{
			// The search starts at the parent, so this node is never returned even if it matches
			// T.
			StateNode node = StateNodeUtil.FindParent(typeof(T), this);

			if(node == null && force == true)
			{
				Log.Error("{0}に対応する親ノードがみつからない", typeof(T).Name);
				return null;
			}

			return node as T;
		}

		//////////////

		public void SetCurrent(object param = null)
		{
			// The root either starts the transition at once or, if one is already running,
			// reserves this node as the next target.
			rootNode.CurrentTo(this, param);
		}

		//////////////////////////////////////////////////////////////////
		// オーバーライド用

		/// <summary>
		/// ノード次に有効にするノードを再帰的に探す
		/// この中でcurrentNodeをnull、workなどを設定するのは禁止
		/// </summary>
		public virtual StateNode OnForwardCurrentTask(StateTransitionInfo info)
		{
			// Returning null or the node given keeps the target. Returning another node makes the
			// root repeat the search from that node, up to the root's loop limit.
			return null;
		}

		public virtual void OnActive(StateTransitionInfo info)
		{}

		public virtual void OnSwitched(StateTransitionInfo info)
		{}

		public virtual void OnDeactive(StateTransitionInfo info)
		{}

		public virtual void OnExit(StateTransitionInfo info)
		{}

		public virtual void OnEnterCurrent(StateTransitionInfo info)
		{}

		public virtual void OnLeaveCurrent(StateTransitionInfo info)
		{}

		//////////////////////////////////////////////////////////////////

		public override string ToString()
		{
			return "["+GetType().ToString()+"]";
		}
	}
}
