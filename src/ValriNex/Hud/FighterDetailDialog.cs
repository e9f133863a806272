/*
 * Detail popup for one fighter. MakeDialog builds it from a prefab, and Show places it at the
 * given local position, sets its matter icon and character image from the FighterInfo, and opens
 * it under the given dialog parent; HideAndDestroy closes it.
 */
namespace ValriNex.Hud
{
    [UnityEngine.RequireComponent(typeof(Prirerex.Dialog))]
    public class FighterDetailDialog : UnityEngine.MonoBehaviour
    {
        private Prirerex.Dialog dialog;
        private CharacterImage charaImage;
        private MatterIcon matterIcon;

        private void Awake()
        {
            dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
            matterIcon = Prirerex.Util.FindAndGetComponent<MatterIcon>(gameObject, "Uru");
            charaImage = Prirerex.Util.FindAndGetComponent<CharacterImage>(gameObject, "CharaImage");
        }

        public void Show(Prirerex.DialogParent dialogparent, UnityEngine.Vector3 pos, FighterInfo info, CharacterDataMaker maker)
        {
            UnityEngine.Vector3 adjust_pos = pos;
            // The position is corrected before it is applied so the popup's widgets do not extend
            // past local x = 0 on the left.
            AdjustRange(ref adjust_pos);

            transform.localPosition = adjust_pos;
            matterIcon.SetMatterType(info.matterType);
            charaImage.SetFighterIcon(maker, info);
            
            dialog.Show(dialogparent);
        }
        
        public void HideAndDestroy()
        {                        
            dialog.HideAndDestroy();
        }

        private void AdjustRange(ref UnityEngine.Vector3 pos)
        {
            // 現在の位置から計算するしかない
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
            
            // If the widgets' left edge, taken relative to this transform, would land below x = 0,
            // the popup moves right by the overshoot: bounds.min.x = -120 and pos.x = 50 sum to
            // -70, so pos.x becomes 120 and the left edge sits at 0.
            if (bounds.min.x + pos.x < 0f) {
                pos.x -= (bounds.min.x + pos.x);
            }
        }
        
        public static FighterDetailDialog MakeDialog()
        {
            UnityEngine.GameObject go = Prirerex.Util.ResourceInstantiate<UnityEngine.GameObject>("ActionPart/Prefab/Dialog/Quest/FighterDetailDialog");

            return Prirerex.Util.GetComponent<FighterDetailDialog>(go);
        }
    }
}
