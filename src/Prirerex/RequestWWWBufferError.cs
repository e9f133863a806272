namespace Prirerex
{
	/// <summary>
	/// What RequestWWWBuffer.onError reports: the failed request and why it failed.
	/// </summary>
	public class RequestWWWBufferError
	{
		public enum ErrorType
		{
			Network,		// connection failed (no answer or an HTTP error)
			Timeout,		// timed out
			Verification,	// the answer failed verification
		}

		public RequestWWWBufferError(ErrorType type, string message, RequestWWWParam param)
		{
			this.errorType = type;
			this.errorMessage = message;
			this.requestParam = param;
		}

		public ErrorType errorType{get; private set;}
		public string errorMessage{get; private set;}
		public RequestWWWParam requestParam{get; private set;}
	}
}
