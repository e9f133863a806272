/*
 * Keeps field effects under a UIPanel as inactive children, ready for use. AddReadyList parents an
 * effect, gives it and its descendants this object's layer, and starts its panel depths at this
 * panel's depth before turning it off. startAtDepth reads or writes the panel's depth. If no panel
 * is found, it reads 0 and ignores writes.
 */
using UnityEngine;

using Prirerex;

namespace ValriNex
{
    [RequireComponent(typeof(UIPanel))]
    public class EffectParent2D : MonoBehaviour
    {
        private UIPanel uiPanel;
        void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Looks up the panel lazily, so startAtDepth works even when it is used before Awake has
        /// run.
        /// </summary>
        private void Initialize()
        {
            if (uiPanel == null)
            {
                uiPanel = Util.GetComponent<UIPanel>(gameObject);
            }
        }

        public void Clear()
        {
            Util.DestroyAllChildren(gameObject);
        }

        public void AddReadyList(FieldEffect effect)
        {
            Util.AddChildKeepLocalParam(gameObject, effect.gameObject);
            // Layer and panel depth are applied while the effect is still active, and it is
            // deactivated last.
            Util.SetLayerRecursive(effect.gameObject, gameObject.layer);
            PanelUtil.SetStartAtPanelDepth(effect.gameObject, startAtDepth);

            effect.gameObject.SetActive(false);
        }

        public int startAtDepth
        {
            get
            {
                Initialize();
                // Without a panel the getter falls back to 0 and the setter does nothing.
                if (uiPanel == null)
                {
                    return 0;
                }
                return uiPanel.depth;
            }
            set
            {
                Initialize();
                if (uiPanel == null)
                {
                    return;
                }
                uiPanel.depth = value;
            }
        }
    }
}
