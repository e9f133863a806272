/*
 * Abstract base for components that keep an ordered list of StageWayPoint references and build
 * features and edge attributes from it. Awake sets up lazy state through Initialize, finds the
 * parent StageWayGraph and registers the group with each point that is set. Subclasses supply the
 * type and two checks. InvokePropertyChanged runs OnPropertyChanged and stores the result in
 * isLegalGroup. UpdateEdgeAttribute runs OnUpdateEdgeAttribute only on a legal group, so
 * InvokePropertyChanged must succeed first. MakeGameObjectIfNotExist and MakeFeatureIfNotExist
 * reuse children found by name, so repeated Awake calls do not pile up duplicates.
 */
namespace ValriNex
{
	using UnityEngine;
	using System;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// ウエイグラフ生成
	/// </summary>
	public abstract class WayGroup : MonoBehaviour
	{
		/// <summary>
		/// ウエイポイント
		/// グループに含まれているポイントリスト
		/// </summary>
		[SerializeField]
		List<StageWayPoint>					wayPoints;
		/// <summary>
		/// メインのウエイグラフへの参照
		/// </summary>
		StageWayGraph						mStageWayGraph;
		/// <summary>
		/// エッジのギズモ描画
		/// </summary>
		WayGroupGizmo						mWayGroupGizmo;

		/// <summary>
		/// ウエイグループのタイプを取得する
		/// </summary>
		public abstract WayGroupType GetWayGroupType();

		/// <summary>
		/// パラメータが変わったので再構築する
		/// </summary>
		/// <returns>構築が成功したらtrue</returns>
		protected abstract bool OnPropertyChanged();

		/// <summary>
		/// エッジの属性を更新する
		/// </summary>
		/// <returns>構築が成功したらtrue</returns>
		protected abstract bool OnUpdateEdgeAttribute();

		/// <summary>
		/// 有効なグループか
		/// </summary>
		public bool					isLegalGroup
		{
			get;
			private set;
		}

		/// <summary>
		/// Runs its body only while wayPoints is null. Once the list exists, including one restored
		/// by serialization, later calls only make sure the gizmo reference is set, then return.
		/// </summary>
		void Initialize()
		{
			// When the list already exists, only the gizmo reference is restored, and isLegalGroup
			// keeps its current value.
			if (wayPoints != null)
			{
				if (mWayGroupGizmo == null)
				{
					mWayGroupGizmo	= Prirerex.Util.AddComponentIfNotExist<WayGroupGizmo>(gameObject);
				}
				return;
			}
			wayPoints	= new List<StageWayPoint>();
			mStageWayGraph	= Prirerex.Util.GetComponentFromParent<StageWayGraph>(gameObject);
			mWayGroupGizmo	= Prirerex.Util.AddComponentIfNotExist<WayGroupGizmo>(gameObject);
			isLegalGroup	= false;
		}

		/// <summary>
		/// 起動
		/// </summary>
		public virtual void Awake()
		{
			Initialize();
			// Set again after Initialize because the early-return path there leaves mStageWayGraph
			// untouched.
			mStageWayGraph	= Prirerex.Util.GetComponentInParent<StageWayGraph>(gameObject);
			// Null slots, such as inspector entries not yet assigned, are skipped, so only points
			// already set are registered.
			stageWayPoints.ForEach(delegate(StageWayPoint _p){
				if (_p != null)
				{
					_p.RegistGroup(this);
				}
			});
		}

		public virtual void OnDestroy()
		{
		}

		public List<StageWayPoint>		stageWayPoints
		{
			get {return wayPoints;}
			set { wayPoints = value;}
		}

		/// <summary>
		/// ステージウエイポイントのゴミを掃除
		/// </summary>
		public void CleanStageWayPoints()
		{
			stageWayPoints.RemoveAll(delegate(StageWayPoint _p){
				return (_p == null);
			});
		}

		public virtual void Start()
		{
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// パラメータが変更された
		/// 気を利かせて再構築する
		/// </summary>
		public void InvokePropertyChanged()
		{
			Initialize();
			// Each call overwrites the flag, so a failed rebuild turns a legal group illegal and
			// blocks UpdateEdgeAttribute.
			isLegalGroup	= OnPropertyChanged();
			if (!isLegalGroup)
			{
				Prirerex.Log.Warning("失敗:{0}", Prirerex.Util.GetHierarchyPath(gameObject));
			}
			NGUITools.SetDirty(gameObject);
		}

		/// <summary>
		/// エッジの属性を更新する
		/// </summary>
		public void UpdateEdgeAttribute()
		{
			Initialize();
			// Edge attributes are applied only after OnPropertyChanged has passed; otherwise the
			// method warns and changes nothing.
			if (!isLegalGroup)
			{
				Prirerex.Log.Warning("無効なグループ {0}", Prirerex.Util.GetHierarchyPath(gameObject));
				return;
			}
			// The edge result replaces the legality flag, so a failed edge update also leaves the
			// group illegal until the next rebuild.
			isLegalGroup	= OnUpdateEdgeAttribute();
			if (!isLegalGroup)
			{
				Prirerex.Log.Warning("失敗:{0}", Prirerex.Util.GetHierarchyPath(gameObject));
			}
		}

		public GameObject MakeGameObjectIfNotExist(GameObject parent, string goname)
		{
			// The name is looked up from this group's object, but a new object is parented to
			// parent; subclasses pass either gameObject or its FeatureParent child.
			GameObject	go	= Prirerex.Util.Find(gameObject, goname);
			if (go == null)
			{
				go	= new GameObject();
				Prirerex.Util.AddChildIdentity(parent, go);
				go.name	= goname;
			}
			return	go;
		}

		public WayGroupGizmo		wayGroupGizmo
		{
			get
			{
				Initialize();
				return mWayGroupGizmo;
			}
		}
		/// <summary>
		/// The points the gizmo draws arrows to; subclasses may add extra ones, as WayGroupHang
		/// does.
		/// </summary>
		public virtual IEnumerable<StageWayPoint>		gizmoRelationWayPoints
		{
			get
			{
				return stageWayPoints;
			}
		}

		/// <summary>
		/// メインのウエイグラフへの参照
		/// </summary>
		public StageWayGraph	stageWayGraph
		{
			get
			{
				Initialize();
				if (mStageWayGraph == null)
				{
					mStageWayGraph	= Prirerex.Util.GetComponentInParent<StageWayGraph>(gameObject);
				}

				return	Prirerex.Util.GetComponentInParent<StageWayGraph>(gameObject);
			}
		}

		/// <summary>
		/// 指定のフィーチャーが無ければ作る
		/// </summary>
		/// <param name="sname">フィーチャー名</param>
		public T	MakeFeatureIfNotExist<T>(FeatureType type, GameObject parent, string sname = "")
			where T : Feature
		{
			// An empty name falls back to the enum name, so FeatureType.Goal gives a child named
			// Goal.
			if (string.IsNullOrEmpty(sname))
			{
				sname	= type.ToString();
			}
			T	feature = Prirerex.Util.FindAndGetComponent<T>(parent, sname);
			if (feature != null)
			{
				// A feature that already exists is bound to this group again, so each Awake leaves
				// it pointing at its owner.
				feature.wayGroup	= this;
				return	feature;
			}
			GameObject	go	= MakeGameObjectIfNotExist(parent, sname);
			feature	= ActionUtil.AddFeatureComponent(go, type) as T;
			Prirerex.Log.Assert(feature != null, "{0}を{1}にキャストできません", type, typeof(T));
			feature.wayGroup	= this;
			return	feature;
		}

		public StageWayPoint	WayPointAt(int n)
		{
			// Only indexes 0 to Count-1 pass; with three points that means 0, 1 and 2.
			Prirerex.Log.Assert(n >= 0 && n < stageWayPoints.Count, "n:{0} count:{1}", n, stageWayPoints.Count);
			return	stageWayPoints[n];
		}
	}
}
