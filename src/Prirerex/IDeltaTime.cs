namespace Prirerex
{
	/// <summary>
	/// A clock that returns the time since it was last read.
	/// </summary>
	public interface IDeltaTime
	{
		/// <summary>
		/// Returns the time since the last call (or Clear) and restarts from now.
		/// </summary>
		float UpdateDelta();

		/// <summary>
		/// Restarts from now.
		/// </summary>
		void Clear();
	}
}
