/*
 * Shows one of four child images, Sky, Wind, Fire or Water, matching the current matter type; any
 * other type hides all four.
 */
namespace ValriNex.Hud
{
    public class MatterIcon : UnityEngine.MonoBehaviour
    {
        private MatterType matterType;

        private UnityEngine.GameObject sky;
        private UnityEngine.GameObject wind;
        private UnityEngine.GameObject fire;
        private UnityEngine.GameObject water;

        public MatterIcon()
        {
        }

        private void Awake()
        {
            // Starting at Invalid makes the following SetMatterType(None) differ from the stored
            // value, so the early return is skipped and all four children are switched off.
            matterType = MatterType.Invalid;
            sky = Prirerex.Util.Find(gameObject, "Sky");
            wind = Prirerex.Util.Find(gameObject, "Wind");
            fire = Prirerex.Util.Find(gameObject, "Fire");
            water = Prirerex.Util.Find(gameObject, "Water");
            
            SetMatterType(MatterType.None);
        }

        public void SetMatterType(MatterType matter)
        {
            if (matter == matterType) {
                return;
            }
            matterType = matter;
            
            sky.SetActive(matter == MatterType.Sky);
            wind.SetActive(matter == MatterType.Wind);
            fire.SetActive(matter == MatterType.Fire);
            water.SetActive(matter == MatterType.Water);
        }
    }
}
