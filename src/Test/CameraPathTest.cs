/*
 * Looks up a target BoxCollider2D, the MainCamera component and two labels under this object. It
 * then takes the DebugGUI already on this object, starts the logic timer, and adds a "Start"
 * button.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
    public class CameraPathTest : MonoBehaviour
    {
        private LabelGUI labelGUI1;
        private LabelGUI labelGUI2;
        private DebugGUI debugGUI;
        private MainCamera mainCamera;

        private BoxCollider2D targetBoxCollider2D;

        void Start()
        {
            targetBoxCollider2D = Util.FindAndGetComponent<BoxCollider2D>(gameObject, "TargetObject");
            mainCamera = Util.FindAndGetComponent<MainCamera>(gameObject, "MainCamera");
            labelGUI1 = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI1");
            labelGUI2 = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI2");

            // The DebugGUI is fetched rather than added, so it has to be on this object already
            // for the AddButton call below.
            debugGUI = Util.GetComponent<DebugGUI>(gameObject);

            Logic.logicTime.Start();

            debugGUI.AddButton("Start", () =>
            {
            });

        }
        void Update()
        {
        }
    }
}
