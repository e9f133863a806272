/*
 * Keeps the warrior master list as a static table plus a map keyed by master_warrior_id, where a
 * repeated id keeps the last row. ByWarriorID returns null and calls Log.Assert when an id is
 * absent.
 */
using System.Collections.Generic;
using Prirerex;
using Game;

namespace GeneDB{
public class MasterWarrior
{
    public static List<WebAPIData.MasterWarriorList> table;
    public static Dictionary<int, WebAPIData.MasterWarriorList> map;


	public static void Initialize( List<WebAPIData.MasterWarriorList> list ){
		table = list;
		map = new Dictionary<int, WebAPIData.MasterWarriorList>();
		foreach ( var m in table ){
			map[m.master_warrior_id] = m;
		}
	}

    public static WebAPIData.MasterWarriorList ByWarriorID(int id)
    {
        WebAPIData.MasterWarriorList data = null;
        if (map != null)
        {
            map.TryGetValue(id, out data);
        }
        Log.Assert( data != null, "NotFound id:{0}", id );
        return data;
    }
}

}
