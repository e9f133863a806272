namespace Game
{
	/// <summary>
	/// The pages of the prayer relation screen: one normal and one evolution page per group 1-6.
	/// </summary>
	public enum PRPageType
	{
		WorkPage1Normal,
		WorkPage2Normal,
		WorkPage3Normal,
		WorkPage4Normal,
		WorkPage5Normal,
		WorkPage6Normal,
		WorkPage1Evolution,
		WorkPage2Evolution,
		WorkPage3Evolution,
		WorkPage4Evolution,
		WorkPage5Evolution,
		WorkPage6Evolution,
	}
}
