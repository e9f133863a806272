/*
 * Draws an arrow from one stored position to another with a LineDrawer in world coordinates: a
 * shaft plus a triangular head at the second point. SetStartEndPosition only records the points.
 * Update redraws the shaft and head when their x or y, or the scale, differ from the copies taken
 * at the last rebuild. On every call it applies the color and updates the LineDrawer. Until
 * SetStartEndPosition is called, both endpoints are zero.
 */
namespace ValriNex
{
	using UnityEngine;

	public class ArrowDrawerPosition
	{
        public ArrowDrawerPosition(GameObject go)
		{
			this.lineDrawer             = new LineDrawer(go);
			this.lineDrawer.worldCoordinate = true;

			this.color      = Color.white;
			this.scale      = 1.0f;
		}

		/*
		 * private
		 */

		private LineDrawer   lineDrawer;
		/// <summary>
		/// Head outline with the tip at the origin, pointing along +x; the tip repeats at the end
		/// to close the triangle.
		/// </summary>
		private static readonly Vector3[] TrianglePoints = new Vector3[]
		{
			Vector3.zero,
			new Vector3(-1.0f,  0.7f),
			new Vector3(-1.0f, -0.7f),
			Vector3.zero,
		};

		private Vector3 allowPosition1;
		private Vector3 allowPosition2;
		private Vector3 oldAllowPosition1;
		private Vector3 oldAllowPosition2;
		private float allowScale;

		/// <summary>
		/// Only stores the points; the drawing changes on the next Update.
		/// </summary>
		public void SetStartEndPosition(Vector3 t1, Vector3 t2)
		{
            this.allowPosition1 = t1;
            this.allowPosition2 = t2;
		}

		public void Update()
		{
            // The old copies start at zero and the cached scale at 0. The first Update therefore
            // rebuilds even if no positions were set, and draws a zero-length arrow at the origin.
            if(this.allowPosition1.x != oldAllowPosition1.x              ||
               this.allowPosition1.y != oldAllowPosition1.y              ||
               this.allowPosition2.x != oldAllowPosition2.x              ||
               this.allowPosition2.y != oldAllowPosition2.y              ||
                allowScale           != this.scale)
            {
                this.UpdateLineDrawer();
            }

            this.lineDrawer.color = this.color;
			this.lineDrawer.Update();
		}

		private void UpdateLineDrawer()
		{
			this.lineDrawer.Clear();

            this.allowScale        = this.scale;
            this.oldAllowPosition1 = this.allowPosition1;
            this.oldAllowPosition2 = this.allowPosition2;

            Vector3 dir = this.oldAllowPosition2 - this.oldAllowPosition1;
			// Atan2 of the shaft direction; a shaft along -x gives π, which turns the head 180
			// degrees.
			float rad = Mathf.Atan2(dir.y, dir.x);

            this.lineDrawer.AddLine(this.oldAllowPosition1, this.oldAllowPosition2);
            this.AddTriangle(this.oldAllowPosition2, rad, this.allowScale);

			this.lineDrawer.UpdateProperty();
		}

		private void AddTriangle(Vector3 origin, float rad, float tscale)
		{
			Vector3 prev = origin;

			Quaternion q = Quaternion.Euler(0, 0, rad * Mathf.Rad2Deg);

			foreach(Vector3 point in TrianglePoints)
			{
				// Corners are scaled by tscale, rotated to the shaft angle and moved to the tip.
				// Because prev starts at the tip, the first segment has zero length.
				Vector3 dst = origin + q * (point * tscale);
				this.lineDrawer.AddLine(prev, dst);
				prev = dst;
			}
		}

        /// <summary>
        /// 矢印の色
        /// </summary>
        public Color color
        {
            get;
            set;
        }

        /// <summary>
        /// 矢印の大きさ
        /// </summary>
        public float scale
        {
            get;
            set;
        }
    }
}
