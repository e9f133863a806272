/*
 * Shows one prayer slot: the event-item power value appears immediately, and the prayer item
 * appears once its character resources finish loading. Each SetParam clears the loader and
 * reserves the new prayer before loading, and OnDestroy clears the loader again.
 */
using UnityEngine;

namespace ValriNex.Result {
  public class EventItemPowerPrayer : MonoBehaviour {
    private PartyPrayerItem2 prayerItem;
    private EventItemPowerValue eventItemPowerValue;
    private CharacterDataMaker dataMaker;

    private void Awake() {
      prayerItem = Prirerex.Util.FindAndGetComponent<PartyPrayerItem2>(gameObject, "PrayerItem", Prirerex.ErrorCheck.EXIST);
      // Hidden until the load callback, so an item is never shown before its resources are loaded.
      prayerItem.gameObject.SetActive(false);
      eventItemPowerValue = Prirerex.Util.FindAndGetComponent<EventItemPowerValue>(gameObject, "PowerValue", Prirerex.ErrorCheck.EXIST);
      dataMaker = new CharacterDataMaker();
    }

    private void OnDestroy() {
      if(dataMaker != null) {
        dataMaker.Clear();
      }
    }

    public void SetParam(PrayerInfo info) {
      eventItemPowerValue.Show(info.eventItemPower);
      // Clearing first drops whatever a previous SetParam reserved, so the loader holds only this
      // prayer.
      dataMaker.Clear();
      dataMaker.ReservePrayer(info.prayerResourceInfo);
      dataMaker.StartLoad(() => {
        prayerItem.gameObject.SetActive(true);
        prayerItem.UpdatePrayer(dataMaker, info);
      });
    }
  }
}
