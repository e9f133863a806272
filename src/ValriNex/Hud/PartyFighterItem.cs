/*
 * Shows one fighter's card on the party formation screen: slot number, name, level, occupation, an
 * animated HP gauge with a "current/max" label, a gray-out cover and a dead icon. Awake looks up
 * each child by name and subscribes to the gauge tween, so Awake must run before Clear, UpdateIcon
 * or UpdateUI. UpdateUI sets a new HP target, and the tween callbacks keep the label and the gauge
 * in step with the newest target.
 */
using UnityEngine;

namespace ValriNex.Hud
{
    /// <summary>
    /// パーティ編成画面の戦闘員アイテム
    /// </summary>
    public class PartyFighterItem : MonoBehaviour
    {
        UILabel labelName;
        UILabel labelHP;
        UILabel labelOccupation;
        UILabel labelLevel;
        HudGauge hpGauge;
        CharacterImage iconTexture;
        Prirerex.FadeSetActive grayOut;
        Prirerex.FadeSetActive deadIcon;
        SlotNum slotNum;

        /// <summary>
        /// Newest HP target from UpdateUI; -1 means no target, set by Awake and Clear, and then
        /// OnGaugeChangeFinished starts no new animation.
        /// </summary>
        int lastGaugeHP;
        
		
		public PartyFighterItem()        {
        }
		
		void Awake()        {
            slotNum = Prirerex.Util.FindAndGetComponent<SlotNum>(gameObject, "Num", true);
            grayOut = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.FadeSetActive>(gameObject, "GrayOut");
            // Both covers start hidden; UpdateUI sets the dead icon and the isGrayOut setter sets
            // the gray-out.
            grayOut.SetActive(false);
            deadIcon = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.FadeSetActive>(gameObject, "DeadIcon");
            deadIcon.SetActive(false);
            labelName = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Name", true);
            labelHP = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "LabelHP", true);
            labelOccupation = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Occupation", true);
            labelLevel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Level", true);
            hpGauge = Prirerex.Util.FindAndGetComponent<HudGauge>(gameObject, "Gauge", true);
            hpGauge.Initialize();
            // The label is rewritten from the gauge's current value on every tween step, so the
            // numbers count along with the bar.
            hpGauge.tweenGauge.onChangeValue += OnGaugeChangeValue;
            hpGauge.tweenGauge.onChangeFinished += OnGaugeChangeFinished;
            iconTexture = Prirerex.Util.FindAndGetComponent<CharacterImage>(gameObject, "Icon", true);

            lastGaugeHP = -1;
        }
		
		public void Clear()        {
            lastGaugeHP = -1;
            iconTexture.Clear();
        }
		
		public bool isGrayOut {
			set {                grayOut.SetActive(value);                }
		}
		
		public void UpdateIcon(CharacterDataMaker maker, FighterInfo info)        {
            iconTexture.SetFighterIcon(maker, info);
        }

        public void UpdateUI(FighterInfo fighter)
        {
            // place is zero-based, so place 0 shows as 1.
            slotNum.SetNumber(((int)fighter.place) + 1);
            labelName.text = fighter.name;
            hpGauge.maxValue = fighter.maxHP;
            labelLevel.text = fighter.level.ToString();
            labelOccupation.text = fighter.occupation;

            // A running tween is not restarted, because that would jump the bar. The new target is
            // kept in lastGaugeHP and applied when the tween finishes.
            if (hpGauge.tweenGauge.enabled == false)
            {
                hpGauge.StartAnimation(hpGauge.nowValue, fighter.hp);
            }

            lastGaugeHP = fighter.hp;

           deadIcon.SetActive(fighter.deadEnd);
       }

        void OnGaugeChangeValue()
        {
            UpdateLabelHP();
        }

        void OnGaugeChangeFinished()
        {
            // Catch-up step. Example: the gauge is tweening from 100 to 80 and UpdateUI arrives
            // with hp 50. The tween ends at 80, and 80 != 50, so a second tween runs from 80 to
            // 50.
            if (lastGaugeHP >= 0 && (int)hpGauge.nowValue != lastGaugeHP)
            {
                hpGauge.StartAnimation(hpGauge.nowValue, lastGaugeHP);
            }            
            UpdateLabelHP();
        }

        void UpdateLabelHP()
        {
            labelHP.text = string.Format("{0}/{1}", (int)hpGauge.nowValue, (int)hpGauge.maxValue);
        }
    }
}
