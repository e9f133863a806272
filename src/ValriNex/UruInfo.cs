/*
 * Holds the matter type, point value, serial number and catching fighter for one item.
 */
using UnityEngine;

namespace ValriNex
{
    public class UruInfo
    {
        /// <summary>
        /// Shared counter: each new UruInfo takes the current value and then increments it, so
        /// serials run 7000, 7001 and so on.
        /// </summary>
        public static int nextSerial = 7000;

        public UruInfo()
        {
            this.matterType = MatterType.Fire;
            this.serial = UruInfo.nextSerial++;
            this.point = 1;
        }

        /// <summary>
        /// The copy keeps its source's serial rather than taking a new one, and it starts uncaught
        /// even if the source was caught.
        /// </summary>
        public UruInfo(UruInfo uru)
        {
            this.matterType = uru.matterType;
            this.serial = uru.serial;
            this.uruChatchFighter = null;
            this.point = uru.point;
        }

        public MatterType matterType { get; set; }

        public int serial { get; private set; }

        public int point { get; set; }

        public void SetCatch(FighterInfo fighter)
        {
            this.uruChatchFighter = fighter;
        }

        /// <summary>
        /// True once SetCatch has been given a non-null fighter; passing null marks the item as
        /// uncaught again.
        /// </summary>
        public bool catched
        {
            get { return (this.uruChatchFighter != null); }
        }

        public FighterInfo uruChatchFighter { get; private set; }

        public override string ToString()
        {
            return string.Format("[serial:{0} matterType:{1}]", this.serial, (this.matterType.ToString()));
        }
    }
}
