namespace Prirerex
{
	/// <summary>
	/// A camera effect that AnimCameraEffect plays by name.
	/// </summary>
	public interface ICameraEffect
	{
		void PlayCameraEffect(string animname);
	}
}
