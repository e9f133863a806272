namespace Prirerex
{
	/// <summary>
	/// Values for the force argument of the Util finders.
	/// </summary>
	public static class ErrorCheck
	{
		/// <summary>
		/// Logs an error when not found.
		/// </summary>
		public const bool EXIST = true;
	}
}
