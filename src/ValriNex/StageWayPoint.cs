/*
 * Represents one stage node whose editor-set links live in mOriginalLinks; in play mode
 * ConnectUseOriginalLinks turns them into directed edges. Each outgoing link is recorded in
 * mNextPoints, mirrored in the target's mReferencePoints, and stored as a StageEdge both locally
 * and in the owning StageWayGraph's wayGraph, so the three stay in step.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

namespace ValriNex {
	[ExecuteInEditMode]
	public class StageWayPoint : MonoBehaviour {
		
		StageWayGraph mWayPointParent;
		
		Transform mTransform;

		
		/// <summary>
		/// 入力された接続を格納
		/// </summary>
		[SerializeField]
		List<StageWayPoint> mOriginalLinks = new List<StageWayPoint> ();
		
		
		public List<StageWayPoint> originalLinks {
			get{ return mOriginalLinks; }
		}

		public WayPoint wayPoint{ get; private set; }
		
		public void CleanOriginalLinks () {
			// Drops self-links and null or destroyed entries, then keeps the first of each
			// duplicate; for example [A, this, null, A, B] becomes [A, B].
			mOriginalLinks.RemoveAll((_p) => _p == this || _p == null);
			
			var uniq = mOriginalLinks.Distinct();
			mOriginalLinks = uniq.ToList();
		}
		
		/// <summary>
		/// このゲームオブジェクトもOriginalLinksも接続されていないことが前提.
		/// </summary>
		public void ConnectUseOriginalLinks() {
			CleanOriginalLinks();
			foreach (var p in mOriginalLinks) {
				AddNextPoint(p);
			}
		}
		
		
		public void ClearConnection () {
			// Each RemoveNextPoint shrinks mNextPoints, and each call on a referencing point
			// removes it from mReferencePoints through RemoveReferencePoint, so both loops end.
			while (mNextPoints.Count > 0) {
				RemoveNextPoint(mNextPoints[0]);
			}
			
			while (mReferencePoints.Count > 0) {
				mReferencePoints[0].RemoveNextPoint(this);
			}
		}
		
		/// <summary>
		/// 接続中のWayPoint.
		/// 入力された値からわざわざ計算されるものでもない.
		/// 数が少ないのでListでいいかな
		/// </summary>
		List<StageWayPoint> mNextPoints = new List<StageWayPoint>();
		
		/// <summary>
		/// このstage waypointを参照しているstage waypoint.
		/// </summary>
		List<StageWayPoint> mReferencePoints = new List<StageWayPoint>();
		
		/// <summary>
		/// わざわざMapに入れるほどの情報量でもないのでOwner()で使うLinkedListに変更
		/// </summary>
		List<WayGroup> mGroupList = new List<WayGroup>();
		
		StageEdgeList mStageEdgeList = new StageEdgeList();
		                              
			
		public void AddNextPoint (StageWayPoint w) {
			Prirerex.Log.Assert(w != null, "waypoint is null");
			Prirerex.Log.Assert(UnityEngine.Application.isPlaying);
			
			// A repeated link only warns, so one pair of points never gets two edges in the same
			// direction.
			if (mNextPoints.Exists((_p) => _p == w)) {
				Prirerex.Log.Warning("waypointはすでに追加済み");
				return;
			}

			mNextPoints.Add(w);
			w.AddReferencePoint(this);

			var edge = new StageEdge(this, w, new EdgeAttribute());
			mStageEdgeList.Add(edge);
			// wayGraph asserts both ends are already registered, so points must be added before
			// any links are made.
			stageWayGraph.wayGraph.AddStageEdge(edge);	
		}
		
		public void RemoveNextPoint (StageWayPoint w) {
			Prirerex.Log.Assert(w != null, "waypoint is null");
			Prirerex.Log.Assert(UnityEngine.Application.isPlaying);

			if (!mNextPoints.Exists((_w) => _w == w)) {
				Prirerex.Log.Warning("すでに削除済み");
				return;
			}

			mNextPoints.Remove(w);
			w.RemoveReferencePoint(this);

			
			var edge = mStageEdgeList.GetEdge(this, w, true);
			edge.SetInvalidEdge();

			mStageEdgeList.Remove(edge);
			stageWayGraph.wayGraph.RemoveStageEdge(edge);	
		}
		
		void AddReferencePoint (StageWayPoint w) {
			if (mReferencePoints.Exists((_w) => _w == w)) {
				Prirerex.Log.Warning("すでに追加済み");
				return;
			}
			mReferencePoints.Add(w);
		}
		
		void RemoveReferencePoint (StageWayPoint w) {
			if (!mReferencePoints.Exists((_w) => _w == w)) {
				Prirerex.Log.Warning("すでに削除済み");
				return;
			}
			mReferencePoints.Remove(w);
		}
		
		public StageEdge GetEdge (StageWayPoint w, bool force = true) {
			return mStageEdgeList.GetEdge(this, w, force);
		}
		
		public List<StageWayPoint> nextPoints{
			get{ return mNextPoints; }
		}

		public List<StageWayPoint> referencePoints {
			get{ return mReferencePoints; }
		}
		
		public List<WayGroup> groupList {
			get{ return mGroupList; }
		}
		
		public Vector2 position {
			get{
				if (mTransform == null) {
					mTransform = gameObject.GetComponent<Transform>();
				}
				// Caches the Transform and returns its world position with z dropped.
				return mTransform.position;
			}
		}
		
		public StageEdgeList edgeList {
			get { return mStageEdgeList; }
		}

		public StageWayGraph stageWayGraph {
			get{
				// Looks up the owning StageWayGraph among the parents once and caches it; the
				// result stays null when the lookup finds none.
				if (mWayPointParent == null) {
					mWayPointParent = Prirerex.Util.GetComponentFromParent<StageWayGraph>(gameObject, false);
				}
				
				return mWayPointParent;
			}
		}
		
		public void RegistGroup (WayGroup group) {
			if (!mGroupList.Exists((_g) => _g == group)) {
				mGroupList.Add(group);
			}
		}
		
		public void SetWayPoint (WayPoint w) {
			// Each point gets one WayPoint from WayGraph.AddStageWayPoint; ClearWayPoint must run
			// before another can be set.
			Prirerex.Log.Assert(wayPoint == null);
			wayPoint = w;
		}
		
		public void ClearWayPoint () {
			wayPoint = null;
		}
		
		public override string ToString () {
			return string.Format("[name:{0} position:{1}]", name, position);
		}

		public void SetDestroyReserve (float sec = 0f) {
			// Uses Unity's delayed Destroy; with the default of zero the object goes at the end of
			// the current frame.
			Destroy (gameObject, sec);
		}
	}
}
