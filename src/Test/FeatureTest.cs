/*
 * Shows which features the FeatureReceivers component has entered. On every onChange it rebuilds a
 * text listing each entered feature's name and type, the entered count, and whether a WallCling or
 * WallClimbUp feature is among them. The text goes to the first label.
 */
using UnityEngine;
using ValriNex;


namespace Test 
{
	public class FeatureTest : MonoBehaviour 
	{
	 	private FeatureReceivers		featureReceivers;
		private Prirerex.LabelGUI 		labelGUI1;
		private Prirerex.LabelGUI 		labelGUI2;
    
    	void Start()
		{
			Logic.logicTime.Start();
		
			this.labelGUI1 = Prirerex.Util.FindAndGetComponent<Prirerex.LabelGUI>(this.gameObject, "LabelGUI1", true);
			this.labelGUI2 = Prirerex.Util.FindAndGetComponent<Prirerex.LabelGUI>(this.gameObject, "LabelGUI2", true);
			this.featureReceivers =	Prirerex.Util.GetComponent<FeatureReceivers>(gameObject, true);
			
			// The handler is attached before Initialize, so any onChange raised by Initialize
			// already reaches it.
			this.featureReceivers.onChange += OnChange;
		    this.featureReceivers.Initialize();
		}
		
		private void OnChange(FeatureReceivers receivers)
		{
	 		string s = string.Empty;
			s += string.Empty;
			
			foreach(Feature feature in this.featureReceivers.enterFeatures)
			{
				s += string.Format("name:{0} type:{1}\n", feature.name, feature.GetFeatureType());
			}

			s += string.Format("count:{0}\n", this.featureReceivers.enterFeatureCount);
			s += string.Format("cling:{0}\n", this.featureReceivers.FindEnterFeatureFromType(FeatureType.WallCling) != null);
			s += string.Format("climbup:{0}\n", this.featureReceivers.FindEnterFeatureFromType(FeatureType.WallClimbUp) != null);
		
			this.labelGUI1.text = s;
		}
	}
}
