namespace Prirerex
{
	/// <summary>
	/// Converts the request body before RequestWWWHttp sends it (for example, encryption).
	/// </summary>
	public abstract class RequestDataConvert
	{
		public abstract string Convert(string data);
	}
}
