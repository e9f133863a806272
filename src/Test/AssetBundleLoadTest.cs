/*
 * Loads two animator controllers through AssetResource when a debug button is pressed. Awake
 * initializes AssetResource with null settings, takes its asset bundle container factory and loads
 * the bundle table, then adds a DebugGUI with one button. The button handler registers both paths
 * on a new AssetHolder and starts loading. Its completion callback reads each path back as a
 * RuntimeAnimatorController.
 */
using UnityEngine;
using Prirerex;
using Prirerex.Asset;

namespace Test
{
    public class AssetBundleLoadTest : MonoBehaviour
    {
        WaitTimerFrame waitTimerFrame;
        DebugGUI debugGUI;
        AssetHolder assetHolder1;
        AssetBundleContainerFactory assetBundleContainerFactory;

        void Awake()
        {
            AssetResource.Initialize(null, null);
            assetBundleContainerFactory=AssetResource.containerFactory.assetBundleContainerFactory;
            assetBundleContainerFactory.assetBundleTable.Load(null);

            waitTimerFrame=new WaitTimerFrame();
            debugGUI=gameObject.AddComponent<DebugGUI>();
            debugGUI.AddButton("AssetHolderAnimatorTest", OnAssetHolderAnimatorTest);
        }

        private void OnAssetHolderAnimatorTest()
        {
            string p1="/Archive/ActionPart/Fighter/FSW/Controllers/FSW_BD01_HR01_AC01_SK01";
            string p2="/Archive/ActionPart/Fighter/FSW/Controllers/FSW_SAMPLE";
            // Each press creates a new holder and overwrites the field.
            assetHolder1 = AssetResource.MakeAssetHolder();
            assetHolder1.AddLoadAsset(p1);
            assetHolder1.AddLoadAsset(p2);
            // The objects are read inside the callback that StartLoadAsset receives, rather than
            // right after the call.
            assetHolder1.StartLoadAsset(()=>{
                RuntimeAnimatorController c1 = assetHolder1.GetObject<RuntimeAnimatorController>(p2);

                c1 = assetHolder1.GetObject<RuntimeAnimatorController>(p1);
            });
        }

        void Update()
        {

        }
    }
}
