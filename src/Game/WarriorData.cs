/*
 * Plain data holders for warrior and prayer characters with public fields; only PrayerData does
 * any work, rolling random share-bed counts when it is constructed.
 */
using System;
using Prirerex;
using Prirerex.SimpleCSV;

namespace Game
{
    /*******************************************************
     * 戦国ゲームで使用する暫定の武将データ
     *******************************************************/
    public class WarriorData
    {
        public int id;
        public int level;
        public int exp;
        public int attr;
        public int sex;
        public int talent;
        public string name;
        public int icon;
        public int hpNow;
        public int hpMax;
        public int attack;
        public int defense;
        public int natural;
        public int skill1;
        public int skill2;
        public int skill3;
        public int skill4;
        public long genpuku_time;//2016/09/17 元服した時間
    }

    public class PrayerData
    {
        public int id;
        public int level;
        public int exp;
        public int attr;
        public int sex;
        public int talent;
        public string name;
        public int icon;
        public int bedHp;
        public int skill;
        public int effect;

        public int left_sharebed;//同衾
        public int max_sharebed;//同衾

        public PrayerData()
        {
            // Unity's int Random.Range excludes its maximum, so this gives 2 to 5. The next line
            // gives 0 up to max_sharebed inclusive, so with a max of 3, left is 0, 1, 2 or 3.
            max_sharebed = UnityEngine.Random.Range(2, 6);

            left_sharebed = UnityEngine.Random.Range(0, max_sharebed + 1);
        }
    }

}
