/*
 * Draws an arrow between two transforms with a LineDrawer in world coordinates: a shaft from the
 * first position to the second and a triangular head at the second. Update must be called each
 * frame. It rebuilds the line geometry only when an x or y of either transform, or the scale,
 * differs from the copies cached at the last rebuild. The color is pushed and the drawer updated
 * on every call.
 */
namespace ValriNex
{
	using UnityEngine;

	public class ArrowDrawer
	{
		public ArrowDrawer(GameObject go)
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
		/// Head outline in local space, with the tip at the origin and pointing along +x; the tip
		/// appears first and last so that the outline closes.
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
		private Transform transform1 = null;
		private Transform transform2 = null;
		private float allowScale;

		public void SetStartEndTransform(Transform t1, Transform t2)
		{
			this.transform1 = t1;
			this.transform2 = t2;
		}

		public void Update()
		{
            // Nothing is drawn or updated until SetStartEndTransform has supplied both transforms.
            if(this.transform1 == null || this.transform2 == null)
            {
                return;
		    }

            // z is not compared. The cached scale starts at 0, so with the default scale of 1 the
            // first Update always rebuilds.
            if(this.transform1.position.x != allowPosition1.x ||
               this.transform1.position.y != allowPosition1.y ||
               this.transform2.position.x != allowPosition2.x ||
               this.transform2.position.y != allowPosition2.y ||
                allowScale                 != this.scale)
            {
                this.UpdateLineDrawer();
            }

            this.lineDrawer.color = this.color;
			this.lineDrawer.Update();
		}

		private void UpdateLineDrawer()
		{
			this.lineDrawer.Clear();

            this.allowScale     = this.scale;
            this.allowPosition1 = this.transform1.position;
            this.allowPosition2 = this.transform2.position;

            Vector3 dir = this.allowPosition2 - this.allowPosition1;
			// Angle of the shaft. For a shaft pointing straight up, dir (0,1) gives π/2, which
			// turns the head 90 degrees.
			float rad = Mathf.Atan2(dir.y, dir.x);

            this.lineDrawer.AddLine(this.allowPosition1, this.allowPosition2);
            this.AddTriangle(this.allowPosition2, rad, this.allowScale);

			this.lineDrawer.UpdateProperty();
		}

		private void AddTriangle(Vector3 origin, float rad, float tscale)
		{
			Vector3 prev = origin;

			Quaternion q = Quaternion.Euler(0, 0, rad * Mathf.Rad2Deg);

			foreach(Vector3 point in TrianglePoints)
			{
				// Each corner is scaled, rotated and moved to the tip; with scale 1 and no
				// rotation the back corners land at tip+(-1,±0.7). Because prev starts at origin,
				// the first segment has zero length.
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
