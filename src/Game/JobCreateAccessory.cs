/*
 * Creates a skit accessory from the first parameter. The name is lowercased, as JobSetAccessory
 * also lowercases the name it looks up.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 小物作成
	/// </summary>
	public class JobCreateAccessory : JobSkitCommand
	{
		public JobCreateAccessory() : base()
		{
		}
		public override void Start()
		{
			string name = command.GetParamString(0, string.Empty).ToLower();
			skitRoot.skitObjectParent.CreateSkitAccessory(name);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
