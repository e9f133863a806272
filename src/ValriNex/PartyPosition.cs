/*
 * Holds the dialog parent for prayer detail popups and converts another object's origin into that
 * parent's local space, so popups open next to the touched prayer.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// パーティ編成画面の位置コンポーネント
    /// </summary>
    public class PartyPosition : MonoBehaviour
    {
        public Prirerex.DialogParent detailDialogParent { get; private set; }

        void Awake()
        {
            detailDialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(gameObject, "DetailDialogParent", true);
            // Resets the parent's origin so positions from GetDetailDialogLocalPosition apply
            // relative to this object.
            detailDialogParent.transform.localPosition = Vector3.zero;
        }

        public Vector3 GetDetailDialogLocalPosition(GameObject go)
        {
            return Prirerex.Util.LocalToLocal(go.transform, Vector3.zero, detailDialogParent.transform);
        }
    }
}
