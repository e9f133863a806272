/*
 * Ranks fighters by their position ratio on the main camera and answers rank queries by fighter
 * serial. Callers fill the list with Clear and Add, then UpdateOrder sorts it, rebuilds the
 * serial-to-rank map and calls InvokeUpdate. GetFighterOrder reads only that map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex
{
    /// <summary>
    /// 味方の順序計算
    /// </summary>
    public class CalcFighterOrder : FighterOrder
    {
        private Dictionary<int, int> orderMap;
        private List<FighterPlug> fighterPlugList;

        public CalcFighterOrder()
        {
            orderMap = new Dictionary<int, int>();
            fighterPlugList = new List<FighterPlug>();
        }

        /// <summary>
        /// Only the list is emptied; ranks from the last UpdateOrder stay readable until the next
        /// UpdateOrder.
        /// </summary>
        public void Clear()
        {
            fighterPlugList.Clear();
        }

        public void Add(FighterPlug plug)
        {
            fighterPlugList.Add(plug);
        }

        public void UpdateOrder()
        {
            // Sorts by ratio, highest first: ratios 0.8 and 0.3 give ranks 1 and 2. Equal ratios
            // compare as 0 and may end up in either order.
            fighterPlugList.Sort((FighterPlug p1, FighterPlug p2) =>
            {
                float f1 = Context.segment.mainCamera.GetPositionRatio(p1.figure.bodyPosition);
                float f2 = Context.segment.mainCamera.GetPositionRatio(p2.figure.bodyPosition);
                if (f1 < f2)
                {
                    return 1;
                }
                else if (f2 < f1)
                {
                    return -1;
                }

                return 0;
            });
            orderMap.Clear();
            var order = 1;
            foreach (var plug in fighterPlugList)
            {
                // A serial added twice keeps the later, larger rank.
                orderMap[plug.fighterInfo.serial] = order;
                ++order;
            }

            InvokeUpdate();
        }

        public override int GetFighterOrder(FighterInfo info)
        {
            int order;
            if (orderMap.TryGetValue(info.serial, out order))
            {
                return order;
            }

            Prirerex.Log.Warning("unknowninfo:{0}", info.name);
            // An unknown serial gets rank 1, the same rank as the leading fighter.
            return 1;
        }
    }
}
