/*
 * Debug buttons that drive a PlugSet. Add registers a SamplePlug without starting it, Start
 * registers one and starts it directly, and StartAll and End act on the whole set.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class PlugTest : MonoBehaviour
	{
		DebugGUI debugGUI;
		PlugSet plugSet;

		void Awake()
		{
			plugSet = new PlugSet();

			debugGUI = gameObject.AddComponent<DebugGUI>();
			debugGUI.AddButton( "Add",delegate(){
				plugSet.Add( new SamplePlug() );
			});
			debugGUI.AddButton( "Start",delegate(){
				SamplePlug plug = new SamplePlug();
				plugSet.Add( plug );
				plug.Start();
			});
			debugGUI.AddButton( "StartAll",delegate(){
				plugSet.StartAll();
			});
			debugGUI.AddButton( "End",delegate(){
				plugSet.EndAll();
			});
		}
	}

	public class SamplePlug : Plug
	{
		/// <summary>
		/// These overrides are empty, so only the base Plug behaviour runs.
		/// </summary>
		protected override void StartMain()
		{
		}

		protected override void EndMain()
		{
		}
	}
}
