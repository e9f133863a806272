/*
 * Writes the sibling slider's value to a label every frame as a percentage with one decimal; for
 * example, 0.456 becomes "45.6%".
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    [RequireComponent(typeof(UISlider))]
    public class ProgressPercent : MonoBehaviour {

        public UILabel progressLabel;
        private UISlider uiSlider;


        void Awake()
        {
            uiSlider = Util.GetComponent<UISlider>(gameObject, true);
        }


        void Update ()
        {
            // The label is optional; without one, the component does nothing.
            if(progressLabel == null) return;

            progressLabel.text = string.Format("{0:0.0}%", uiSlider.value * 100);
        }
    }
}
