/*
 * Keeps a figure's AI working data fresh. A repeat timer calls UpdateWork every UpdateInterval
 * seconds; each call predicts the body position and picks the nearest waypoint of the matching
 * where-type as the pin. It then searches the neighborhood reachable from that pin and runs the
 * UpdateWorkSub hook. Start must follow construction and may run only once before End, and End
 * stops the timer and drops any locks. LockUpdate and UnLockUpdate nest as a counter: refreshes
 * pause while any lock is held, and one refresh runs as soon as the last lock is released.
 */
using UnityEngine;
using Prirerex;
using ValriNex;
using ValriNex.AI2;

namespace ValriNex.AI2 {
	public class AIWork
	{
		public const float UpdateInterval = 0.1f;
		public const float UpdatePerSec = 10.0f;
		public const int UpdatePerSecInt = 10;
		public const float PrecisionInterval = 0.05f;
		public const float PinWayPointMaxMagnitude = 3.0f;

		/// <summary>
		/// fig.pos + vel * UpdateInterval として最終的な予測移動先位置を計算するといい（だたし予測位置を計算する都合上
		/// 移動とかがある所では補正を行わない）
		/// </summary>
		public Vector2 wrkEstimateBodyPosition { get; private set; }
		public WayPoint wrkPinWayPoint { get; private set; }
		public FigureNeighborhood wrkNeighborhood { get; private set; }

		public FigurePlug figurePlug { get; private set; }
		public Figure figure { get; private set; }
		public FigureActionController figureActionController { get; private set; }
		public StageWayGraph stageWayGraph { get; private set; }
		public WayGraph wayGraph { get; private set; }
		public ActionParamInfo actionParamInfo { get; private set; }

		public FigureWhereType wrkFigureWhereType { get; private set; }
		public FigureActionStateType wrkFigureActionStateType { get; private set; }

		private int lockWorkUpdateCount;
		public float neighborhoodSearchCost { get; set; }

		private LogicRepeatTimer repeatTimer;

		public AIWork(FigurePlug figureplug, StageWayGraph swg)
		{
			Prirerex.Log.Assert(figureplug != null);
			Prirerex.Log.Assert(figureplug.figure != null);
			Prirerex.Log.Assert(swg != null);
			Prirerex.Log.Assert(swg.wayGraph != null);

			PinWayPointGizmo.AddWayPointGizmo(figureplug);

			repeatTimer = new LogicRepeatTimer();
			wrkNeighborhood = new FigureNeighborhood();
			figurePlug = figureplug;
			figure = figureplug.figure;
			figureActionController = figure.figureActionController;
			actionParamInfo = figure.figureActionController.actionParamInfo;
			stageWayGraph = swg;
			wayGraph = swg.wayGraph;
			neighborhoodSearchCost = DefActionSetting.neighborhoodSearchCost;
		}

		public virtual void Start()
		{
			// Calling Start twice without an End in between trips this assert.
			Prirerex.Log.Assert(repeatTimer.Count == 0);
			repeatTimer.Start(UpdateInterval, (_n) => {
				UpdateWork();
			});
			// Runs one refresh immediately so the work fields are filled before the first timer
			// tick.
			UpdateWork();
		}

		public virtual void End()
		{
			repeatTimer.Clear();
			lockWorkUpdateCount = 0;
			wrkNeighborhood.Clear();
		}

		void UpdateWork()
		{
			if(isLockUpdate) return;

			// Example: a body at (1, 2) with velocity (4, 0) gives (1 + 0.4, 2) = (1.4, 2).
			wrkEstimateBodyPosition = figure.bodyPosition + figure.figureRigidbody2D.velocity * UpdateInterval;
			wrkFigureWhereType = figureActionController.figureWhereType;
			wrkFigureActionStateType = figureActionController.figureActionStateType;

			//限界距離より近い場合は前回ピンをそのまま利用する
			WayPoint savePin = wrkPinWayPoint;

			//検索の現在値
			var limitDistance = 3.0f * 3.0f;
			wrkPinWayPoint = null;

			foreach(var w in wayGraph.wayPointList) {

				//形態で候補から外す
				if(!w.HitFigureWhereType(wrkFigureWhereType)) continue;

				var wdis = (w.position - wrkEstimateBodyPosition).sqrMagnitude;
				if(wdis < limitDistance) {
					limitDistance = wdis;
					wrkPinWayPoint = w;
				}
			}

			// The scan would already have found an old pin that still passes the where-type
			// filter, so this fallback mostly keeps the old pin after the where-type changes,
			// while the pin stays within 3 units.
			if(wrkPinWayPoint == null && savePin != null) {
				if((wrkEstimateBodyPosition - savePin.position).sqrMagnitude < (PinWayPointMaxMagnitude * PinWayPointMaxMagnitude)) {
					wrkPinWayPoint = savePin;
				}
			}

			// With a null pin, the search clears the neighborhood and leaves it empty.
			wrkNeighborhood.Search(
				figurePlug.figureInfo.edgePassInfo, wrkPinWayPoint, neighborhoodSearchCost
			);

			UpdateWorkSub();
		}

		public virtual void UpdateWorkSub() { }

		public void LockUpdate()
		{
			lockWorkUpdateCount++;
		}

		public void UnLockUpdate()
		{
			Prirerex.Log.Assert(lockWorkUpdateCount > 0, "figurePinsLockCount:{0}", lockWorkUpdateCount);
			lockWorkUpdateCount--;
			if(lockWorkUpdateCount == 0) {
				UpdateWork();
			}
		}

		public bool isLockUpdate { get { return lockWorkUpdateCount > 0; } }
	}
}
