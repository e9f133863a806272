/*
 * Stores level rows grouped by type. Initialize keeps the flat list and groups its rows into
 * per-type lists in input order. setDummy builds a synthetic table and passes it through the same
 * Initialize. getDataByLevel and getDataByExp both scan the list that ByType returns, so
 * Initialize or setDummy must run first, because ByType reads map without a null check.
 */
using System.Collections.Generic;
using Prirerex;

namespace GeneDB
{
    public class MasterYubaLevel
    {
        // master
        public static List<WebAPIData.MasterYubaLevelList> table;
        // type
        public static Dictionary<int, List<WebAPIData.MasterYubaLevelList>> map;

        // initialize master data
        public static void Initialize(List<WebAPIData.MasterYubaLevelList> list)
        {
            table = list;
            map = new Dictionary<int, List<WebAPIData.MasterYubaLevelList>>();
            foreach (var m in table)
            {
                // Creates the list the first time a type appears, so later rows of that type
                // append to it.
                if (!map.ContainsKey(m.type))
                {
                    map[m.type] = new List<WebAPIData.MasterYubaLevelList>();
                }
                map[m.type].Add(m);
            }
        }

        // pickup dummy
        public static void setDummy()
        {
            List<WebAPIData.MasterYubaLevelList> list = new List<WebAPIData.MasterYubaLevelList>();
            for (int level = 1; level <= 100; level++)
            {
                for (int type = 1; type <= 3; type++)
                {
                    WebAPIData.MasterYubaLevelList temp = new WebAPIData.MasterYubaLevelList();
                    temp.type = type;
                    temp.level = level;
                    // The threshold grows linearly: level 1 needs 0, level 3 needs 200, and level
                    // 100 needs 9900.
                    temp.experience = (level - 1) * 100;
                    temp.param = level;
                    list.Add(temp);
                }
            }
            Initialize(list);
        }

        // pickup type data
        public static List<WebAPIData.MasterYubaLevelList> ByType(int type)
        {
            List<WebAPIData.MasterYubaLevelList> data = null;
            if (map.ContainsKey(type))
            {
                data = map[type];
            }
            return data;
        }

        // pickup level by type
        public static WebAPIData.MasterYubaLevelList getDataByLevel(int type, int level)
        {
            WebAPIData.MasterYubaLevelList ret = null;
            List<WebAPIData.MasterYubaLevelList> list = ByType(type);
            if (list == null)
            { 
                return ret;
            }
            // Scans the whole list, so if several rows share the level, the last one wins.
            list.ForEach(data => {
                if (data.level == level)
                {
                    ret = data;
                }
            });
            return ret;
        }
        // pickup exp by type
        public static WebAPIData.MasterYubaLevelList getDataByExp(int type, int exp)
        {
            WebAPIData.MasterYubaLevelList ret = null;
            List<WebAPIData.MasterYubaLevelList> list = ByType(type);
            if (list == null)
            {
                return ret;
            }
            list.ForEach(data => {
                // Picks the highest level whose threshold does not exceed exp. With the dummy
                // table, exp 250 matches levels 1 to 3 and returns level 3. An exp below every
                // threshold returns null.
                if (data.experience <= exp)
                {
                    if (ret == null || ret.level < data.level)
                    {
                        ret = data;
                    }
                }
            });
            return ret;
        }
    }
}
