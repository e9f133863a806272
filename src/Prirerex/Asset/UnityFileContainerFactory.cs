namespace Prirerex.Asset
{
	/// <summary>
	/// Makes containers that read from a directory on disk (unityFileDirectory of the setting); "/UnityFile/a/b/" is its "a/b/".
	/// Editor assets cannot be read, so only strings and bytes are.
	/// </summary>
	public class UnityFileContainerFactory : DirectoryContainerFactory
	{
		public UnityFileContainerFactory(ContainerFactory f) : base("/UnityFile/", "UnityFile")
		{
		}

		public void Initialize()
		{
			directory = AssetResource.setting.unityFileDirectory;
		}
	}
}
