namespace Prirerex
{
	/// <summary>
	/// What RequestWWWBuffer.onError reports: the failed request and why it failed.
	/// </summary>
	public class RequestWWWBufferError
	{
		public enum ErrorType
		{
			Network,		// 通信エラー(応答なし・HTTPエラー)
			Timeout,		// タイムアウト
			Verification,	// 応答の検証に失敗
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
