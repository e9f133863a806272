/*
 * Keeps a per-WayPoint colour table for gizmos: SetColor adds or replaces an entry, Remove and
 * Clear drop entries, and GetColor returns the stored colour or half-transparent yellow for points
 * never set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex
{
    public class WayPointGizmoColor
    {
        // WayPintとき色の対応マップ
        private Dictionary<WayPoint, Color> colorMap;

        public WayPointGizmoColor()
        {
            colorMap = new Dictionary<WayPoint, Color>();
        }

        //--------------------------

        public void Clear()
        {
            colorMap.Clear();
        }

        //--------------------------

        // 色を登録
        public void SetColor(WayPoint w, Color c)
        {
            // The indexer replaces any colour already stored for the point.
            colorMap[w] = c;
        }

        // 登録解除
        public void Remove(WayPoint w)
        {
            // Removing a point that was never set has no effect.
            colorMap.Remove(w);
        }

        //--------------------------

        // 登録されていなければデフォルト値を設定する
        public Color GetColor(WayPoint w)
        {
            Color ret;
            // WayPoint does not override Equals or GetHashCode, so each point is matched by
            // reference.
            if (colorMap.TryGetValue(w, out ret))
            {
                return ret;
            }
            else
            {
                Color defcolor = Color.yellow;
                defcolor.a = 0.5f;// デフォルトは半透明で
                return defcolor;
            }
        }
    }
}
