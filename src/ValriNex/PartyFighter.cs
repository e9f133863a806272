/*
 * One fighter in the party HUD, pairing its item display with a touch collider. Initialize must
 * run once to find the children and hook the collider: a touch down raises onTouchFighter, a long
 * touch opens a detail popup placed from the DetailPosition child, and a release closes it.
 * UpdateIcon stores the maker and fighter info the popup later uses.
 */
namespace ValriNex
{
    public class PartyFighter : UnityEngine.MonoBehaviour
    {
        public event System.Action onTouchFighter;
        private Hud.PartyFighterItem fighterItem;
        private FighterInfo fighterInfo;
        private Hud.FighterCollider fighterCollider;
        private UnityEngine.GameObject detailPosition;
        private bool isInitialized;
        private Hud.FighterDetailDialog detailDialog;
        private PartyPosition partyPosition;
        private CharacterDataMaker dataMaker;

        public PartyFighter()
        {
        }

        public void Initialize(PartyPosition pos)
        {
            // A second call would subscribe the collider handlers again, so a repeat call is
            // asserted against.
            Prirerex.Log.Assert(!isInitialized);
            isInitialized = true;
            
            partyPosition = pos;
            fighterItem = Prirerex.Util.FindAndGetComponent<Hud.PartyFighterItem>(gameObject, "FighterItem");
            detailPosition = Prirerex.Util.Find(gameObject, "DetailPosition");
            fighterCollider = Prirerex.Util.FindAndGetComponent<Hud.FighterCollider>(gameObject, "TouchCollider");
            fighterCollider.onTouch += OnTouch;
            fighterCollider.onLongTouch += OnLongTouch;
        }

        public void Clear()
        {
            // Before Initialize the item reference is unset, so Clear does nothing.
            if (!isInitialized) {
                return;
            }
            fighterItem.Clear();
        }

        public void UpdateIcon(CharacterDataMaker maker, FighterInfo info)
        {
            dataMaker = maker;
            fighterInfo = info;
            fighterItem.UpdateIcon(maker, info);
        }

        public void UpdateUI(FighterInfo fighter)
        {
            fighterItem.UpdateUI(fighter);
        }
        
        public void SetInViewVolume(bool flg)
        {
            fighterItem.isGrayOut = !flg;
        }

        public void ShowDialog()
        {
            // Only one popup exists at a time; a repeated long touch while it is open is ignored.
            if (detailDialog != null) {
                return;
            }

            detailDialog = Hud.FighterDetailDialog.MakeDialog();
            detailDialog.Show(partyPosition.detailDialogParent, partyPosition.GetDetailDialogLocalPosition(detailPosition), fighterInfo, dataMaker);
        }

        public void HideDialog()
        {
            if (detailDialog == null) {
                return;
            }

            detailDialog.HideAndDestroy();
            // Dropping the reference lets the next long touch build a new popup.
            detailDialog = null;
        }

        private void OnTouch(bool flg)
        {
            if (flg) {
                if (onTouchFighter != null) {
                    onTouchFighter();
                }
            } else {
                HideDialog();
            }
        }

        private void OnLongTouch()
        {
            ShowDialog();
        }
    }
}
