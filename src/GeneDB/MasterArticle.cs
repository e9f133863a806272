/*
 * Static store of the article master table. Initialize keeps the list as given, builds a map from
 * charge_article_id to row, and takes environment_type from the leading digit of the first id that
 * yields a nonzero digit. ByArticleID looks ids up in that map and asserts when nothing is found.
 */
using System.Collections.Generic;
using Prirerex;

namespace GeneDB
{
    public class MasterArticle
    {
        //-----------------------------------------------
        // member
        //-----------------------------------------------
        static public List<WebAPIData.MasterArticleList>           table;
        static public Dictionary<int, WebAPIData.MasterArticleList> map;

        /// <summary>
        /// Reset to 0 and derived again on each Initialize call.
        /// </summary>
        public static int environment_type; // 環境テーブルをロードしたときの環境タイプ情報を保持する。　環境が切り替わっても保持し続ける

        //-----------------------------------------------
        // constructor
        //-----------------------------------------------
        public MasterArticle() {}


        //----------------------------------------------
        // functon
        //-----------------------------------------------
        /// 商品ID情報のネストテーブルが渡されたら、それを保存する
        static public void Initialize(List<WebAPIData.MasterArticleList> list)
        {
            // 環境切り替えに利用するために環境種別情報を取得しておく。
            environment_type = 0;
            
            // The caller's list is stored without copying, so later changes to it show up in
            // table.
            table = list;
            map   = new Dictionary<int, WebAPIData.MasterArticleList>();

            foreach(var row in table)
            {
                // With duplicate ids, the later row wins in map while table keeps both.
                map[row.charge_article_id] = row;
                
                if( environment_type == 0 )
                {
                    // The first decimal digit of the id; for example, 31001 gives "3", which
                    // parses to 3. An empty list leaves the value at 0.
                    environment_type = int.Parse( row.charge_article_id.ToString().Substring(0, 1) );
                }
            }
        }

        static public WebAPIData.MasterArticleList ByArticleID( int id ) {
            WebAPIData.MasterArticleList row = null;
            
            // Before Initialize, map is null, so row stays null and the assert fires.
            if(map != null)
            {
                map.TryGetValue( id, out row );
            }       

            Log.Assert(row != null, "NotFound id:{0}", id);
            
            // Returns null when the id is missing, so callers must handle null.
            return row;
        }
    }
}
