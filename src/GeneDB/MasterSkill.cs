/*
 * Keeps the skill master list in a static table and a map keyed by master_skill_id; Initialize
 * must run first, and BySkillID returns null for unknown ids or before then.
 */
using System.Collections.Generic;
using Game;

namespace GeneDB{
public class MasterSkill
{
    public static List<WebAPIData.MasterSkillList> table;
    public static Dictionary<int, WebAPIData.MasterSkillList> map;


    public static void Initialize( List<WebAPIData.MasterSkillList> list ){
		table = list;
		map = new Dictionary<int, WebAPIData.MasterSkillList>();
		foreach ( var m in table ){
			map[m.master_skill_id] = m;
		}
    }

    public static WebAPIData.MasterSkillList BySkillID(int id)
    {
        WebAPIData.MasterSkillList data = null;
        if (map != null)
        {
            map.TryGetValue(id, out data);
        }
        return data;
    }
}

}
