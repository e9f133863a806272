/*
 * Turns press and release on this object into touch events: a press raises onTouch(true) at once
 * and starts a 0.15 second timer that raises onLongTouch, and a release cancels that timer and
 * raises onTouch(false) only if a press was seen.
 */
namespace ValriNex.Hud
{
    public class FighterCollider : UnityEngine.MonoBehaviour
    {
        public event System.Action<bool> onTouch;
        public event System.Action onLongTouch;
        private Prirerex.WaitTimerSecond waitTimer;
        private bool isPress;

        private void Awake()
        {
            waitTimer = new Prirerex.WaitTimerSecond();
            isPress = false;
        }

        private void OnPress(bool flg)
        {
            if (flg) {
                isPress = true;
                InvokeTouch(true);
                
                // Clearing first drops any timer still pending from an earlier press, so only one
                // long touch can be queued at a time.
                waitTimer.Clear();
                waitTimer.Start(0.15f, (_n) => {
                    InvokeLongTouch();
                });
                
            } else {
                waitTimer.Clear();
                if (isPress) {
                    isPress = false;
                    InvokeTouch(false);
                }
            }
        }
        
        private void InvokeTouch(bool flg)
        {
            if (onTouch != null) {
                onTouch(flg);
            }
        }
        
        private void InvokeLongTouch()
        {
            if (onLongTouch != null) {
                onLongTouch();
            }
        }
    }
}
