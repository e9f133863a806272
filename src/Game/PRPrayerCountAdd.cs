/*
 * Shows the extra count as "+N人" only when it is above zero. Otherwise it deactivates the whole
 * object, so zero or a negative count hides it.
 */
using UnityEngine;

namespace Game
{
    public class PRPrayerCountAdd : MonoBehaviour
    {
        public void SetInfo(int specialcount)
        {
            if (specialcount > 0)
            {
                gameObject.SetActive(true);
                UILabel labelCount = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_count", true);
                labelCount.text = string.Format("+{0}人", specialcount);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
