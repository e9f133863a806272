/*
 * Finds a LabelGUI and an ArticleParent under this object, adds a DebugGUI with an "AddUru"
 * button, and shows the screen size in the label every frame.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
    public class ArticleTest : MonoBehaviour
    {
        private LabelGUI labelGUI;
        private DebugGUI debugGUI;

        private ArticleParent articleParent;

        void Start()
        {
            labelGUI = Util.FindAndGetComponent<LabelGUI>(gameObject, "LabelGUI1");
            articleParent = Util.FindAndGetComponent<ArticleParent>(gameObject, "ArticleParent");

            debugGUI = gameObject.AddComponent<DebugGUI>();

            debugGUI.AddButton("AddUru",()=>{
            
            });
        }

        void Update()
        {
            // Prints the current screen size, for example 1920x1080.
            labelGUI.text = string.Format("{0}x{1}", Screen.width, Screen.height);
        }
    }
}
