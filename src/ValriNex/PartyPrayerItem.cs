/*
 * One prayer slot in a party list, showing the prayer's icon, matter icon, tiredness level and a
 * gray overlay. Start finds the child parts by name, adding FadeSetActive where it is missing,
 * then disables the component and resets the slot to the unlocked empty look. After that,
 * UpdatePrayer fills the slot from a PrayerInfo, UpdateLock shows the icon with its original
 * texture, and UpdateUnlock hides icon and tiredness. These methods use fields that Start assigns,
 * so they need Start to have run first.
 */
using UnityEngine;
namespace ValriNex {


  public class PartyPrayerItem : MonoBehaviour
  {
    private Prirerex.FadeSetActive prayerItem;
    private Prirerex.FadeSetActive activeFrame;
    private Prirerex.FadeSetActive graySprite;
    private CharacterImage iconTexture;
    private ValriNex.Hud.MatterIcon matterIcon;
    private TirednessIcon tirednessIcon;

    private void Start()
    {
      // The tiredness icon is activated here, but UpdateUnlock at the end of Start hides it again
      // until a prayer is set.
      this.tirednessIcon = Prirerex.Util.FindAndGetComponent<TirednessIcon>(this.gameObject, "TirednessIcon", true);
      this.tirednessIcon.gameObject.SetActive(true);
      this.matterIcon = Prirerex.Util.FindAndGetComponent<ValriNex.Hud.MatterIcon>(this.gameObject, "MatterIcon", true);
      this.prayerItem = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.FadeSetActive>(this.gameObject, "PrayerItem");
      this.iconTexture = Prirerex.Util.FindAndGetComponent<CharacterImage>(this.gameObject, "Icon", true);
      this.activeFrame = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.FadeSetActive>(this.gameObject, "ActiveFrame");
      this.activeFrame.SetActive(false);
      this.graySprite = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.FadeSetActive>(this.gameObject, "GraySprite");
      // The component has no per-frame work; disabling it does not stop callers from using the
      // public update methods.
      this.enabled = false;
      this.UpdateUnlock();
    }

    /// <summary>
    /// Shows or hides the whole PrayerItem child through its FadeSetActive, separate from the lock
    /// state.
    /// </summary>
    public bool itemVisible
    {
      get
      {
        return this.prayerItem.isActive;
      }
      set
      {
        this.prayerItem.SetActive(value);
      }
    }

    public void UpdatePrayer(CharacterDataMaker iconmaker, PrayerInfo info)
    {
      Prirerex.Log.Assert(iconmaker != null && info != null);
      this.iconTexture.gameObject.SetActive(true);
      this.iconTexture.SetPrayerIcon(iconmaker, info);
      this.matterIcon.SetMatterType(info.matterType);
      this.tirednessIcon.gameObject.SetActive(true);
      this.tirednessIcon.SetTirednessLevel(info.tirednessLevel);
      // The gray overlay is shown only when the prayer is at maximum tiredness.
      this.graySprite.SetActive(info.tirednessMax);
    }

    /// <summary>
    /// Clears the prayer-specific parts and ends with the icon active and showing its original
    /// texture instead of a prayer icon.
    /// </summary>
    public void UpdateLock()
    {
      this.iconTexture.gameObject.SetActive(false);
      this.tirednessIcon.gameObject.SetActive(false);
      this.matterIcon.SetMatterType(MatterType.None);
      this.graySprite.SetActive(false);
      this.iconTexture.gameObject.SetActive(true);
      this.iconTexture.SetOriginalTexture();
    }

    /// <summary>
    /// Empty slot: the icon is hidden and cleared, tiredness is hidden, and the matter type is
    /// None.
    /// </summary>
    public void UpdateUnlock()
    {
      this.iconTexture.gameObject.SetActive(false);
      this.tirednessIcon.gameObject.SetActive(false);
      this.iconTexture.Clear();
      this.matterIcon.SetMatterType(MatterType.None);
      this.graySprite.SetActive(false);
    }
  }
}
