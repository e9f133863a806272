namespace Prirerex
{
	/// <summary>
	/// A job that runs several jobs (JobLinear, JobParallel).
	/// </summary>
	public interface IJobSet
	{
	}
}
