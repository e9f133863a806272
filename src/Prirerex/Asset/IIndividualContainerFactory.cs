using System;

namespace Prirerex.Asset
{
	/// <summary>
	/// Makes the containers of one source (AssetBundle, Resources, UnityFile, HttpFile).
	/// </summary>
	public interface IIndividualContainerFactory
	{
		/// <summary>
		/// Gets ready to load; action gets whether it succeeded.
		/// </summary>
		void Ready(Action<bool> action);

		/// <summary>
		/// Converts the path for this factory.
		/// </summary>
		string PathConvert(string path);

		/// <summary>
		/// Load size of a container (0 when unknown).
		/// </summary>
		int ContainerSize(string path);

		Container MakeContainer(string path);
	}
}
