/*
 * Shows a text label while the asset bundle table or asset containers are loading, and shows their
 * load errors. Awake adds a LabelGUI and subscribes four handlers to the static AssetResource
 * loaders. Each handler writes or removes one messageMap entry under the key "Table" or
 * "Container" and then calls UpdateText. UpdateText rebuilds the label from the map, or hides it
 * shortly after the map empties. OnDestroy unsubscribes the same four handlers.
 */
using UnityEngine;
using System.Collections.Generic;

using Prirerex;
using Prirerex.Asset;

namespace ValriNex
{
    /// <summary>
    /// AssetBundleのロード中メッセージを表示する
    /// </summary>
    public class AssetResourceLoadMessage : MonoBehaviour
    {
        private void Awake()
        {
            messageMap = new Dictionary<string, string>();

            hideTimer = new WaitTimerSecond();

            labelGUI = gameObject.AddComponent<LabelGUI>();
            // The label starts hidden; UpdateText enables it only when at least one message
            // exists.
            labelGUI.enabled = false;

            AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.onLoadStart += OnAssetBundleTableLoadStart;
            AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.onLoadEnd += OnAssetBundleTableLoadEnd;

            AssetResource.containerLoader.onLoadStart += OnLoadStart;
            AssetResource.containerLoader.onLoadEnd += OnLoadEnd;

            initializedFlg = true;
        }

        private void OnDestroy()
        {
            // The flag is set at the end of Awake, so this teardown runs at most once and only
            // after the subscriptions were made.
            if(initializedFlg == false) { return; }
            initializedFlg = false;

            hideTimer.Clear();
            hideTimer = null;

            AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.onLoadStart -= OnAssetBundleTableLoadStart;
            AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.onLoadEnd -= OnAssetBundleTableLoadEnd;

            AssetResource.containerLoader.onLoadStart -= OnLoadStart;
            AssetResource.containerLoader.onLoadEnd -= OnLoadEnd;
        }

        private void OnLoadStart(string assetpath)
        {
            // The remaining count is read at the moment loading starts, giving text such as
            // Loading remain:3 followed by the quoted path.
            messageMap["Container"] = string.Format("Loading remain:{0} \"{1}\"..",
                AssetResource.containerLoader.loadRemainCount, assetpath);

            UpdateText();
        }

        private void OnLoadEnd(ContainerLoader.LoadEndState state, string assetpath, string message)
        {
            // Success and Cancel clear the container line. Any other state replaces it with the
            // error text, which stays until the next container event overwrites or removes it.
            if(state == ContainerLoader.LoadEndState.Success ||
               state == ContainerLoader.LoadEndState.Cancel)
            {
                messageMap.Remove("Container");

                UpdateText();
            }
            else
            {
                messageMap["Container"] = string.Format("Loading Error:{0}", message);

                UpdateText();
            }
        }

        private void OnAssetBundleTableLoadStart()
        {
            messageMap["Table"] = "AssetBundleTable Loading..";

            UpdateText();
        }

        private void OnAssetBundleTableLoadEnd(bool success)
        {
            if(success)
            {
                messageMap.Remove("Table");
            }
            else
            {
                messageMap["Table"] = string.Format("AssetBundleTable Load Failure {0}", 
                    AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.errorMessage);
            }

            UpdateText();
        }

        private void UpdateText()
        {
            // Any pending hide is cancelled first, so a message that arrives within the 0.1 s
            // delay keeps the label visible.
            hideTimer.Clear();

            if(messageMap.Count == 0)
            {
                // The label is hidden 0.1 s after the map becomes empty, not at once.
                hideTimer.Start(0.1f, (int _n)=>
                {
                    labelGUI.enabled = false;
                });
            }
            else
            {
                labelGUI.drawRect = LabelRect();
                labelGUI.enabled = true;
                labelGUI.text = string.Empty;

                // Builds one line per map entry, joined with newlines in dictionary enumeration
                // order; with both keys set, the label has two lines.
                foreach(KeyValuePair<string, string> item in messageMap)
                {
                    if(string.IsNullOrEmpty(labelGUI.text) == false)
                    {
                        labelGUI.text += "\n";
                    }

                    labelGUI.text += item.Value;
                }
            }
        }

        private Rect LabelRect()
        {
            float height = 80;

            // An 80-pixel strip across the full screen width at y = Screen.height - 80, for
            // example y 1000 on a screen 1080 pixels high.
            return new Rect(0, Screen.height - height, Screen.width, height);
        }

        LabelGUI labelGUI;
        WaitTimerSecond hideTimer;

        bool initializedFlg = false;

        Dictionary<string, string> messageMap;
    }
}
