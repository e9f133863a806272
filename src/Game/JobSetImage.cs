/*
 * Puts a loaded prayer's picture on a skit image, creating the image under its lowercased name if
 * needed. A prayer name that is not loaded only logs a warning and leaves the image as it was.
 */
using UnityEngine;
namespace Game
{
	/// <summary>
	/// イメージ差し替え
	/// </summary>
	public class JobSetImage : JobSkitCommand
	{
		public JobSetImage() : base()
		{
		}
		public override void Start()
		{
			string name = command.GetParamString(0, string.Empty).ToLower();
			string prayerName = command.GetParamString(1, string.Empty);
			SkitImage skit = GetSkitImage(name);
			if(skitRoot.loadPrayer.ContainsKey(prayerName))
			{
				PRPrayerInfo prayer = skitRoot.loadPrayer[prayerName];
				skit.SetPrayerImage(prayer);
			}
			else
			{
				Prirerex.Log.Warning("name:{0}の祈り人はロードされていません", prayerName);
			}

			InvokeEndCallback();
		}
		public override void Skip()
		{
		}
	}
}
