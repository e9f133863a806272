namespace Prirerex
{
	/// <summary>
	/// Name the debug test scenes use instead of UnityEngine.Debug ("using Debug = Prirerex.DebugEx;").
	/// No member of it is called yet.
	/// </summary>
	public static class DebugEx
	{
	}
}
