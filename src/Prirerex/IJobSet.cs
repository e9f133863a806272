namespace Prirerex
{
	/// <summary>
	/// A job that runs several jobs (JobLinear, JobParallel).
	/// </summary>
	public interface IJobSet
	{
		void Add(Job job);

		void Clear();
	}
}
