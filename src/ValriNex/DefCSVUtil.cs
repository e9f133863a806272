/*
 * Turns CSV text into lists of row objects for the definition tables. ToObject builds a fresh
 * CSVMapper on every call, registers one string converter per column type, parses, and unregisters
 * before returning, so no converter setup outlives a call. The converters share one convention:
 * the cell text NULL, matched in any case through ToUpper, stands for a default value, and in
 * several of them so does the empty string, while enum columns end in EnumParse. A failed parse is
 * caught and logged together with the table path, leaving the caller with an empty list.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using Prirerex.SimpleCSV;

namespace ValriNex
{
    //CSV読み込み用のマッパー。
    public class DefCSVUtil
    {

        #region 共通
        
        /// <summary>
        /// 文字列指定したパスのファイルを、指定した形式に変換して読み込む。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text"></param>
        /// <returns></returns>
        public static List<T> ToObject<T>(string text, string path) where T : new()
        {
            // A new mapper per call keeps one load's registrations apart from another's; text
            // holds the CSV contents themselves, and path serves only to name the table in the
            // error log.
            var mapper = new CSVMapper();

            //マッピング用のアダプターを生成。ここで、CSVの文字列型から変数型への変換を行う。
            mapper.RegisterImporter<int>(StringToInt);
            mapper.RegisterImporter<float>(StringToFloat);
            mapper.RegisterImporter<string>(StringToString);
            mapper.RegisterImporter<bool>(StringToBool);
            mapper.RegisterImporter<DateTime>(StringToDateTime);
            mapper.RegisterImporter<FighterType>(StringToPlayerType);
            mapper.RegisterImporter<AttackType>(StringToAttackType);
            mapper.RegisterImporter<MatterType>(StringToMatterType);
            mapper.RegisterImporter<RaceType>(StringToRaceType);
            mapper.RegisterImporter<LevelInterpolationType>(StringToLevelInterpolationType);
            // From RaceType on, the enum converters give no default for empty or NULL cells: they
            // log the cell as unconvertible and still hand the text to EnumParse.
            mapper.RegisterImporter<QuestType>(StringToQuestType);
            mapper.RegisterImporter<PrayerRarity>(StringToPrayerRarity);
            mapper.RegisterImporter<CrashItemType>(StringToCrashItemType);
            mapper.RegisterImporter<PrayerVoiceType>(StringToPrayerVoiceType);

            // Blank lines are skipped rather than mapped to rows; the flag has to be set before
            // ToObject parses.
            mapper.ignoreEmptyLine = true;

            // Starting with an empty list means a failed parse still returns a non-null list, so
            // callers loop over nothing instead of dereferencing null.
            var ret = new List<T>();
            try
            {
                ret = mapper.ToObject<T>(text);
            }
            catch (Exception e)
            {
                // The exception is not rethrown; after this message the method goes on to
                // unregister and returns the empty list.
                Log.Error("CSVファイルの解析に失敗しました。\npath:{0}\ne:{1}", path, e.ToString());
            }

            //マッパーの登録解除
            mapper.UnRegisterImporters();

            return ret;
        }
        #endregion

        /// <summary>
        /// 文字列をint型に変換する
        /// "NULL"が指定された場合は0を返す
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int StringToInt(string str)
        {
            // Empty and NULL both give 0, and since ToUpper is applied, "null" and "Null" count
            // too; any other text goes to Util.StringToInt.
            if (str == string.Empty || str.ToUpper() == "NULL")
            {
                return 0;
            }

            return Util.StringToInt(str, false);
        }

        /// <summary>
        /// 文字列をfloat型に変換する
        /// "NULL"が指定された場合は0.0fを返す
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static float StringToFloat(string str)
        {
            // Same rule as StringToInt: empty or NULL in any case give 0.0f, everything else goes
            // to Util.StringToFloat.
            if (str == string.Empty || str.ToUpper() == "NULL")
            {
                return 0.0f;
            }

            return Util.StringToFloat(str, false);
        }

        /// <summary>
        /// 文字列をbool型に変換する
        /// "NULL"もしくは、文字列が空の場合はfalseを返す
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool StringToBool(string str)
        {
            // The cell is read as an integer and compared with zero: "0" gives false, "1" or "5"
            // gives true. Text such as "true" is not matched by name; its result rests on what
            // StringToIntDef returns, with 0 passed as its default.
            if (str.ToUpper() == "NULL" || string.IsNullOrEmpty(str))
            {
                return false;
            }

            // 0がfalse、それ以外はtrueとしたい
            int bInt = Util.StringToIntDef(str, 0);
            return (bInt != 0);
        }

        /// <summary>
        /// 文字列をstring型に変換する
        /// "NULL"が指定された場合は、string.Emptyを返す
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string StringToString(string str)
        {
            // NULL in any case becomes the empty string; an empty cell already is one, and any
            // other text, spaces included, is returned unchanged.
            if (str.ToUpper() == "NULL")
            {
                return string.Empty;
            }
            return str;
        }

        /// <summary>
        /// 文字列をDateTime型に変換する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static DateTime StringToDateTime(string str)
        {
            DateTime ret = new DateTime();
            try {
                // Only year-month-day followed by 24-hour hours:minutes:seconds is accepted, so a
                // value without the seconds fails; the null provider means the current culture's
                // rules apply.
                ret = DateTime.ParseExact(str, "yyyy-MM-dd HH:mm:ss", null);
            } catch (Exception e) {
                Log.Error("convertStringToDateTime str:{0} Failure e:{1}", str, e);
            }
            // On failure the result is DateTime's default value rather than an exception, so a bad
            // cell shows up only in the log.
            return ret;
        }

        /// <summary>
        /// 文字列をPlayerType型に変換する
        /// "NULL"指定された場合はPlayerType.Noneを返す。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static FighterType StringToPlayerType(string str)
        {
            // Empty or NULL give FighterType.None; any other text must name a member, matched
            // without regard to case.
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                return FighterType.None;
            }
            return EnumParse<FighterType>(str);
        }

        /// <summary>
        /// 文字列をAttackType型に変換する
        /// "NULL"指定された場合はAttackType.Noneを返す。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static AttackType StringToAttackType(string str)
        {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                return AttackType.None;
            }
            return EnumParse<AttackType>(str);
        }

        /// <summary>
        /// 文字列をMatterType型に変換する
        /// "NULL"指定された場合はMatterType.Noneを返す。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static MatterType StringToMatterType(string str)
        {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                return MatterType.None;
            }
            return EnumParse<MatterType>(str);
        }

        /// <summary>
        /// 文字列をRaceType型に変換する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static RaceType StringToRaceType(string str)
        {
            //fighter and enemyどちらも使うので、特殊な場合は考慮しない。

            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                Prirerex.Log.Error("変換不能 str:\"{0}\"", str);
            }

            return EnumParse<RaceType>(str);
        }

        /// <summary>
        /// Same handling as StringToRaceType: an empty or NULL cell is logged as unconvertible and
        /// then still parsed, so these enum types get no default member here.
        /// </summary>
        public static LevelInterpolationType StringToLevelInterpolationType(string str) {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                Prirerex.Log.Error("変換不能 str:\"{0}\"", str);
            }

            return EnumParse<LevelInterpolationType>(str);
        }
        public static QuestType StringToQuestType(string str) {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                Prirerex.Log.Error("変換不能 str:\"{0}\"", str);
            }

            return EnumParse<QuestType>(str);
        }

        public static PrayerRarity StringToPrayerRarity(string str) {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                Prirerex.Log.Error("変換不能 str:\"{0}\"", str);
            }

            return EnumParse<PrayerRarity>(str);
        }

        public static CrashItemType StringToCrashItemType(string str) {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                Prirerex.Log.Error("変換不能 str:\"{0}\"", str);
            }

            return EnumParse<CrashItemType>(str);
        }
        public static PrayerVoiceType StringToPrayerVoiceType(string str) {
            if (str.ToUpper() == "NULL" || str == string.Empty)
            {
                Prirerex.Log.Error("変換不能 str:\"{0}\"", str);
            }

            return EnumParse<PrayerVoiceType>(str);
        }

        public static T EnumParse<T>(string value) where T : struct, IComparable, IFormattable, IConvertible
        {
            // The true argument makes the match case-insensitive, so "sword" and "SWORD" both
            // parse to FighterType.Sword. Enum.Parse also accepts numeric text, and raises an
            // exception for an unknown name rather than returning a default.
            return (T) Enum.Parse(typeof(T), value, true);
        }
    }
}
