/*
 * Loads a CSV text asset from Resources and maps its rows to a list of T through CSVMapper. Custom
 * converters turn empty or "NULL" cells into 0, 0, false or an empty string. Any failure,
 * including a missing asset, is logged with the path and yields an empty list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Prirerex;
using Prirerex.SimpleCSV;

namespace Game
{
    public static class LoadCsv
    {

        //CSVを解析してリストに返す
        public static List<T> ToObject<T>(string path) where T : new()
        {
            // For a missing path the as-cast leaves csv null, and csv.text then throws inside the
            // try below, which is caught and logged.
            TextAsset csv = Resources.Load(path) as TextAsset;

            CSVMapper mapper = new CSVMapper();

            //無効な文字を 0 に変換してintに変換
            mapper.RegisterImporter<int>(StringToInt);
            mapper.RegisterImporter<float>(StringToFloat);
            mapper.RegisterImporter<string>(StringToString);
            mapper.RegisterImporter<bool>(StringToBool);
            mapper.ignoreEmptyLine = true;

            List<T> objects = new List<T>();

            try
            {
                objects = mapper.ToObject<T>(csv.text);
            }
            catch (System.Exception ex)
            {
                //デバックコンソールにエラー出力
                Log.Error("CSVファイルの解析に失敗しました。{0} {1}", path, ex.ToString());
            }

            // Runs on both outcomes because the catch does not rethrow.
            mapper.UnRegisterImporters();

            return objects;
        }


        #region string to Type

        //存在する場合、数値に変換、存在しない場合0に変換
        static int StringToInt(string str)
        {
            // "null", "Null" and "NULL" all match because of ToUpper; any other text goes to
            // Util.StringToInt.
            if (str == string.Empty || str.ToUpper() == "NULL")
            {
                return 0;
            }
            else
            {
                return Util.StringToInt(str);
            }
        }

        //存在する場合、数値に変換、存在しない場合0に変換
        static float StringToFloat(string str)
        {
            if (str == string.Empty || str.ToUpper() == "NULL")
            {
                return 0;
            }
            else
            {
                return Util.StringToFloat(str);
            }
        }

        //存在する場合、真偽値に変換、存在しない場合falseに変換
        static bool StringToBool(string str)
        {
            if (str.ToUpper() == "NULL" || string.IsNullOrEmpty(str))
            {
                return false;
            }

            int n;
            n = Util.StringToIntDef(str, 0);
            // Any nonzero integer counts as true, so "1" and "-2" give true and "0" gives false.
            return ((n != 0) ? true : false);

        }

        //Csvのnullの文字列を空文字に変換
        static string StringToString(string str)
        {
            // Only the NULL marker is replaced; empty cells pass through as empty strings.
            if (str.ToUpper() == "NULL")
            {
                return string.Empty;
            }
            else
            {
                return str;
            }
        }

        #endregion
    }
}
