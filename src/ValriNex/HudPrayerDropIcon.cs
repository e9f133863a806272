/*
 * A single drop icon that shows the group for a prayer's race type and restarts its Animator, once
 * per Clear.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class HudPrayerDropIcon : MonoBehaviour
    {
        bool isStarted;
        Animator animator;

        void Awake()
        {
            animator = Prirerex.Util.FindAndGetComponent<Animator>(this.gameObject, "Anim");
        }

        public void Clear()
        {
            isStarted = false;
            animator.gameObject.SetActive(false);
        }

        public void StartAnimation(PrayerInfo prayer)
        {
            // Only the first call after Clear takes effect; later calls are ignored until Clear
            // resets the flag.
            if (isStarted)
                return;

            isStarted = true;
            // At most one of the six groups is active; a race type outside these six leaves all of
            // them hidden.
            Prirerex.Util.Find(this.gameObject, "Group1").SetActive(prayer.raceType == RaceType.Grass);
            Prirerex.Util.Find(this.gameObject, "Group2").SetActive(prayer.raceType == RaceType.Forest);
            Prirerex.Util.Find(this.gameObject, "Group3").SetActive(prayer.raceType == RaceType.Valley);
            Prirerex.Util.Find(this.gameObject, "Group4").SetActive(prayer.raceType == RaceType.Island);
            Prirerex.Util.Find(this.gameObject, "Group5").SetActive(prayer.raceType == RaceType.HighMountain);
            Prirerex.Util.Find(this.gameObject, "Group6").SetActive(prayer.raceType == RaceType.Cave);

            animator.gameObject.SetActive(true);
            animator.playbackTime = 0;
        }
    }

}
