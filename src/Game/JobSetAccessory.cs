/*
 * Sets the type of a named accessory and creates the accessory first if it does not exist. The
 * name is lowercased, while the type string is passed as given.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// 小物を設定
	/// 
	/// 小物の状態を設定
	/// 
	/// </summary>
	public class JobSetAccessory : JobSkitCommand
	{
		public JobSetAccessory() : base()
		{
		}
		public override void Start()
		{
			SkitAccessory accessory = GetSkitAccessory(command.GetParamString(0, string.Empty).ToLower());
			accessory.SetType(command.GetParamString(1, string.Empty));
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
