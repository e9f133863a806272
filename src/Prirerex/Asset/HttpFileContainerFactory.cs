using System;

namespace Prirerex.Asset
{
	/// <summary>
	/// Makes containers that read from httpFileDirectoryURL of the setting; "/HttpFile/a/b/" is its "a/b/".
	/// Strings and bytes are read from file:// URLs (directories on disk).
	/// </summary>
	public class HttpFileContainerFactory : DirectoryContainerFactory
	{
		public HttpFileContainerFactory(ContainerFactory f) : base("/HttpFile/", "HttpFile")
		{
		}

		public void Initialize()
		{
			// Only file URLs can be read while a caller waits for the bytes.
			Uri uri;
			if(Uri.TryCreate(AssetResource.setting.httpFileDirectoryURL, UriKind.Absolute, out uri) && uri.IsFile){
				directory = uri.LocalPath;
			}
			else{
				directory = AssetResource.setting.httpFileDirectoryURL;
			}
		}
	}
}
