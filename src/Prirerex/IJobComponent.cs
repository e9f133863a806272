using System;

namespace Prirerex
{
	/// <summary>
	/// A component that JobComponentWork can run.
	/// </summary>
	public interface IJobComponent
	{
		/// <summary>
		/// Starts the work; calls end when done.
		/// </summary>
		void JobStart(Action end);

		/// <summary>
		/// Ends the work at once; end is not called.
		/// </summary>
		void JobSkip();
	}
}
