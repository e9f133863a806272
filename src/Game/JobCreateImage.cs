/*
 * Creates a skit image using the first parameter exactly as given, without lowercasing it, and
 * then ends the job at once.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// イメージログ
	/// </summary>
	public class JobCreateImage : JobSkitCommand
	{
		public JobCreateImage() : base()
		{
		}
		public override void Start()
		{
			string name = command.GetParamString(0, string.Empty);
			skitRoot.skitObjectParent.CreateSkitImage(name);
			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
