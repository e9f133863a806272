/*
 * Fills the page's count display. The nation and mark sprites follow the group, and the label
 * shows completed over maximum. For example, group 3 with 5 of 12 gives btn_filter_prayer03,
 * home_collection_icon3 and "5/12人".
 */
using UnityEngine;

namespace Game
{
    public class PRPrayerCount : MonoBehaviour
    {
        public void SetInfo(int group, int prayercount, int prayermaxcount)
        {
            UISprite imgNation = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "nation", false);
            // Both sprites are optional and are set to their pixel size only when present.
            if (imgNation != null)
            {
                imgNation.spriteName = string.Format("btn_filter_prayer{0:D2}", group);
                imgNation.MakePixelPerfect();
            }
            UISprite imgMark = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "mark", false);
            if (imgMark != null)
            {
                imgMark.spriteName = string.Format("home_collection_icon{0}", group);
                imgMark.MakePixelPerfect();
            }
            UILabel labelCount = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_count", true);
            labelCount.text = string.Format("{0}/{1}人", prayercount, prayermaxcount);
        }
    }
}
