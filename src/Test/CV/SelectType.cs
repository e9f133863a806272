namespace Test.CV
{
    /// <summary>
    /// What the character viewer has selected
    /// </summary>
    public enum SelectType
    {
        Fighter,
        Enemy,
        EnemyHead,
        StageItem
    }
}
