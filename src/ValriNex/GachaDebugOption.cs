namespace ValriNex
{
    /// <summary>
    /// ガチャをデバッグするための情報
    /// </summary>
    public class GachaDebugOption
    {
        public GachaDebugOption()
        {
        }
        
        /// <summary>
        /// 船の集合シャフルテストかどうか
        /// </summary>
        public bool useShuffleTest { get; private set; }
                        
        /// <summary>
        /// 強制シャフルテストするかどうかを設定する
        /// </summary>
        /// <param name='flg'>
        /// True:テストする。　false:テストしない
        /// </param>
        public void SetShuffleTest( bool flg )
        {
            useShuffleTest = flg;
        }
        
        /// <summary>
        /// アニメーションパターンをテスト
        /// </summary>
        public bool useAnimPatternTest { get; private set; }
        
        /// <summary>
        /// アニメーションテスト用パラメータ 旗船数        
        /// </summary>
        public int flagShipCount { get; private set; }

        /// <summary>
        /// アニメーションテスト用パラメータ 攻撃する船
        /// </summary>
        public int attackShipIndex { get; private set; }
        
        /// <summary>
        /// アニメーションテスト用パラメータ シャフルパターン
        /// </summary>
        public int shufflePatternIndex { get; private set; }
        
        /// <summary>
        /// アニメーションパターンをテストする
        /// </summary>
        /// <param name="flg">true　テストする</param>
        /// <param name="flagshipcouynt">テストする船の旗船数</param>
        /// <param name="targetshipnumber">テストする船の攻撃する人を選択 1スタート</param>
        /// <param name="shufflepatternnumber">シャフルパターンは1始まり</param>
        public void SetAnimPatternTest( bool flg, int flagshipcouynt, int targetshipnumber, int shufflepatternnumber )
        {
            useAnimPatternTest = flg;
            flagShipCount = flagshipcouynt;
            // Both are passed as 1-based and stored 0-based. For example, target 1 and pattern 3
            // become indexes 0 and 2.
            attackShipIndex = targetshipnumber - 1;
            shufflePatternIndex = shufflepatternnumber - 1;
        }
    }
}
