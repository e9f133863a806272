/*
 * Static store of the prayer master table. Initialize keeps the given list and builds a map from
 * master_prayer_id to row, and ByPrayerID reads from that map. Calling Initialize again replaces
 * both table and map.
 */
using System.Collections.Generic;
using Prirerex;

namespace GeneDB
{
    public class MasterPrayer
    {
        //-----------------------------------------------
        // member
        //-----------------------------------------------
        static public List<WebAPIData.MasterPrayerList>           table;
        static public Dictionary<int, WebAPIData.MasterPrayerList> map;

        //-----------------------------------------------
        // constructor
        //-----------------------------------------------
        public MasterPrayer() {}

        //----------------------------------------------
        // functon
        //-----------------------------------------------
        /// 祈り人情報のネストテーブルが渡されたら、それを保存する
        static public void Initialize(List<WebAPIData.MasterPrayerList> list)
        {
            // Stored by reference; the map is rebuilt from scratch on each call.
            table = list;
            map   = new Dictionary<int, WebAPIData.MasterPrayerList>();

            foreach(var row in table)
            {
                // With duplicate ids, the last row wins in map, while table still holds every row.
                map[row.master_prayer_id] = row;
            }
        }

        static public WebAPIData.MasterPrayerList ByPrayerID( int id ) {
            WebAPIData.MasterPrayerList row = null;
            
            // A lookup before Initialize leaves row null, which makes the assert fire.
            if(map != null)
            {
                map.TryGetValue( id, out row );
            }       

            Log.Assert(row != null, "NotFound id:{0}", id);
            
            // A miss returns null after the assert, so callers must check for null.
            return row;
        }
    }
}
