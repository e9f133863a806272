/*
 * Holds the result screen's shared UI references. Awake runs InitializeRootUI, which reuses a
 * child named ResultRootUI or instantiates and attaches it from resources, then looks up the
 * frame, the background and both dialog parents.
 */
using UnityEngine;

namespace ValriNex.Result
{
    [RequireComponent(typeof(UIPanel))]
    public class ResultRoot : MonoBehaviour
    {
        public ResultFrame resultFrame { get; private set; }
        public ResultBG resultBG { get; private set; }

        public GameObject rootUI { get; private set; }

        public Prirerex.DialogParent dialogParent { get; private set; }
        public Prirerex.DialogParent dialogParentPrayer { get; private set; }

        private void InitializeRootUI()
        {
            rootUI = Prirerex.Util.Find(gameObject, "ResultRootUI", false);
            if (rootUI == null)
            {
                GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/ResultRootUI");
                Prirerex.Util.AddChildIdentity(gameObject, obj);
                rootUI = obj;
            }

            // Stacks the root UI's panels above this object's panel, e.g. depth 10 starts them at
            // 11; RequireComponent guarantees the UIPanel exists.
            int depth = Prirerex.Util.GetComponent<UIPanel>(gameObject, true).depth + 1;
            Prirerex.PanelUtil.SetStartAtPanelDepth(rootUI, depth);

            // These lookups run after the root UI is attached, so Frame, BG and DialogParentPrayer
            // may come from the freshly instantiated prefab.
            resultFrame = Prirerex.Util.FindAndGetComponent<ResultFrame>(gameObject, "Frame", true);
            resultBG = Prirerex.Util.FindAndGetComponent<ResultBG>(gameObject, "BG", true);
            dialogParentPrayer = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(gameObject, "DialogParentPrayer", true);
        }


        private void Awake()
        {
            InitializeRootUI();
            dialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(gameObject, "DialogParent", true);
        }
    }

}
