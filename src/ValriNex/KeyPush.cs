/*
 * Turns a held key into a one-frame push: Press may be called several times per frame, and Update
 * sets push only on the frame the key goes from released to pressed.
 */
namespace ValriNex
{
    public class KeyPush
    {
        private bool prevPress;
        private bool nextPress;
        private bool pushFlg;

        public KeyPush()
        {
        }

        public void Press(bool flg)
        {
            if (flg) {
                nextPress = true;
            }
        }

        public void Reset()
        {
            prevPress = false;
            nextPress = false;
            pushFlg = false;
        }

        public void Update()
        {
            // Pressed on frames 1, 2 and 4 gives push true on frames 1 and 4 only.
            pushFlg = (!prevPress && nextPress);
            prevPress = nextPress;
            nextPress = false;
        }

        public bool push {
            get {
                return pushFlg;
            }
        }
    }
}
