namespace Test.CV
{
    /// <summary>
    /// キャラクタービューアで選択している対象の種類
    /// </summary>
    public enum SelectType
    {
        Fighter,
        Enemy,
        EnemyHead,
        StageItem
    }
}
