// Stand-in for the Unity engine (UnityEngine.TextAsset): a plain replacement so the game's scripts run outside Unity.
using System.Text;

namespace UnityEngine
{
	// The contents of a text or binary file from the resources folder or a bundle.
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.m_Bytes = bytes ?? new byte[0];
		}

		public byte[] bytes
		{
			get { return (byte[])this.m_Bytes.Clone(); }
		}

		// UTF-8, a byte order mark kept as the engine keeps it.
		public string text
		{
			get { return new UTF8Encoding(false).GetString(this.m_Bytes); }
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}
