/*
 * Implements a MonoBehaviour that shows one WayPoint in the scene. ShowStart binds a point and
 * refreshes it, and ShowEnd unbinds it. Changes appear only when UpdateState is called, because
 * Update is empty. The arrow drawers, one per next point, are rebuilt only when the gizmo scale,
 * the point's label icon or its list of next points changed since the last rebuild. Otherwise only
 * the object's position, its name and the arrow endpoints are refreshed.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public class WayPointGizmo : MonoBehaviour
    {
        private List<ArrowDrawerPosition> arrowDrawers;
        private List<WayPoint> lastNextPoints;
        private IconManager.LabelIcon lastLabelIcon;

        //------------------------------

        #region Update

        void Awake()
        {
            GizmoUtil.SetEnable(this);

            wayPoint = null;
            lastScale = 0;
            arrowDrawers = new List<ArrowDrawerPosition>();
            lastNextPoints = new List<WayPoint>();
            // lastScale 0 and an icon cast from -1 make the first NeedUpdate report a change
            // unless the current values equal these.
            lastLabelIcon = (IconManager.LabelIcon)(-1);

            gameObject.layer = ActionLayer.actionLayer;
        }

        public void ShowStart(WayPoint w)
        {
            wayPoint = w;

            UpdateState();
        }

        public void ShowEnd()
        {
            wayPoint = null;
        }

		public WayPoint wayPoint { get; private set; }

        public void UpdateState()
        {
            // With no bound point nothing is updated, including position and name.
            if (wayPoint == null)
                return;

            if (NeedUpdate())
            {
                UpdateArrowDrawers();
                // The icon is recorded here, while scale and next points are recorded inside
                // UpdateArrowDrawers.
                lastLabelIcon = wayPoint.gizmoLabelIcon;
            }

            transform.position = wayPoint.position;
            name = wayPoint.name;

            UpdateArrowPosition();
        }

        void Update()
        {
        }

        #endregion

        //==================================================

        #region PrivateFunction

        private float lastScale;

		private bool NeedUpdate()
        {

            if (this.lastScale != GizmoUtil.scale)
                return true;

			if (lastLabelIcon != wayPoint.gizmoLabelIcon)
				return true;


            // Counts are compared first, so the indexed loop below never reads past
            // lastNextPoints; a change in order also triggers a rebuild.
            if (wayPoint.nextPoints.Count() != this.lastNextPoints.Count)
                return true;

            int i = 0;
            foreach (var next in wayPoint.nextPoints)
            {
                if (next != this.lastNextPoints[i])
                    return true;
                ++i;
            };

            return false;
        }

        private void UpdateArrowDrawers()
        {
            // Both lists are refilled together so index i of arrowDrawers matches index i of
            // lastNextPoints, which UpdateArrowPosition relies on.
            arrowDrawers.Clear();
            lastNextPoints.Clear();

            this.lastScale = GizmoUtil.scale;

            foreach (var next in wayPoint.nextPoints)
            {
                var drawer = new ArrowDrawerPosition(this.gameObject);
                drawer.color = GizmoUtil.wayPointGizmoColor;
                // Arrows are drawn at half the shared gizmo scale.
                drawer.scale = GizmoUtil.scale * 0.5f;
                drawer.SetStartEndPosition(wayPoint.position, next.position);


                arrowDrawers.Add(drawer);
                this.lastNextPoints.Add(next);
            }
        }

        private void UpdateArrowPosition()
        {
            for (int i = 0; i < this.arrowDrawers.Count; ++i)
            {
                // Uses the cached next points, so endpoints follow moved points even when no
                // rebuild happened.
                this.arrowDrawers[i].SetStartEndPosition(wayPoint.position, this.lastNextPoints[i].position);
            }
        }

        #endregion

    }
}
