/*
 * Fades every Uni2DSprite below this object by scaling the alpha of vertex colors that are
 * captured on first use. Disabling sets all sprites to fully transparent black. Enabling restores
 * the captured colors times the current alpha through the timer callback, so a newly shown side
 * appears only after that wait.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public class AccessoryAlphaChange : MonoBehaviour {
        
        private Uni2DSprite[]           uni2DSprites;
        private List<Color>             vertexColors;
        private WaitTimerSecond         waitTimer;
        private bool                    isInitialized;
        private float                   mAlpha;

        private void Initialize() {
            // This runs only once: colors are captured on the first OnEnable or OnDisable, and
            // every later restore writes those saved values back over the sprites.
            if (isInitialized) return;
            waitTimer = new WaitTimerSecond();
            isInitialized = true;
            vertexColors = new List<Color>();
            mAlpha = 1.0f;
            SaveColors();
        }

        void OnEnable() {
            Initialize();
            waitTimer.Start(0.1f, (_n) => {
                RestoreColors();
            });
        }

        void OnDisable() {
            Initialize();
            ZeroColors();
            waitTimer.Clear();
        }

        public float alpha {
            get { return mAlpha; }
            set {
                // While inactive, the value is only stored, and the restore scheduled in OnEnable
                // uses it.
                if (isActiveAndEnabled) {
                    mAlpha = value;
                    RestoreColors();

                } else {
                    mAlpha = value;
                }
            }
        }

        private void SaveColors() {
            uni2DSprites = gameObject.GetComponentsInChildren<Uni2DSprite>(true);
            vertexColors.Clear();
            foreach (var sprite in uni2DSprites) {
                vertexColors.Add(sprite.VertexColor);
            }
        }

        private void ZeroColors() {
            foreach (var sprite in uni2DSprites) {
                sprite.VertexColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            }
        }

        private void RestoreColors() {
            int i = 0;
            foreach (var sprite in uni2DSprites) {
                // Index i relies on vertexColors having been filled from the same uni2DSprites
                // array in SaveColors. For example, a saved alpha of 0.8 with mAlpha 0.5 gives
                // 0.4, and RGB is left unchanged.
                var c = vertexColors[i];
                c.a = c.a * mAlpha;
                sprite.VertexColor = c;
                ++i;
            }
        }
    }
}
