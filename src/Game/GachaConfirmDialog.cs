/*
 * Asks the player to confirm using an item to rescue a prayer. SetParam fills in the count, name,
 * icon and message for one of two items. Show wires the OK and return buttons, then opens the
 * Dialog component. Each button runs its own callback at most once, then hides and destroys the
 * dialog; EndDialog closes without running either callback.
 */
using UnityEngine;
using Prirerex;
using System;

namespace Game
{
    [RequireComponent(typeof(Dialog))]
    public class GachaConfirmDialog : MonoBehaviour
    {
        /// <summary>
        /// Fetched in Awake; every close path goes through it.
        /// </summary>
        Dialog selfDialog = null;

        DialogParent dialogParent = null;

        public Action onOK = null;
        public Action onReturn = null;

        void OnDestroy()
        {
        }

        void Awake()
        {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
        }

        void OnBtnOK()
        {
            if (onOK != null)
            {
                onOK();
            }
            // Cleared after the call so the callback cannot run a second time if the button fires
            // again before destruction completes.
            onOK = null;

            selfDialog.HideAndDestroy();
        }

        void OnBtnReturn()
        {
            //shortcut - 戻るボタンが押されたときの処理
            if (onReturn != null)
            {
                onReturn();
            }
            // Follows the same one-shot rule as onOK.
            onReturn = null;

            selfDialog.HideAndDestroy();
        }

        public void EndDialog()
        {
            selfDialog.HideAndDestroy();
        }

        bool IsActiveButtonGetAll()
        {
            return false;
        }

        /// <summary>
        /// The cristal flag picks the item shown: true uses item (5, 10) and false uses item (10,
        /// 0). The given number goes to the count label unchanged in both cases.
        /// </summary>
        public void SetParam(int dokuro_num , bool cristal = false)
        {
            //↓dokuro
            Util.FindAndGetComponent<UILabel>(this.gameObject, "dokurog/icon/cnt").text = dokuro_num.ToString();

            UILabel message_text = Util.FindAndGetComponent<UILabel>(this.gameObject, "LabelMessage");
            UILabel item_name_text = Util.FindAndGetComponent<UILabel>(this.gameObject, "dokurog/icon/ItemName");
            UITexture dokuro_texture = Util.FindAndGetComponent<UITexture>(this.gameObject, "dokurog/icon/base/icon");

            if (cristal)
            {
                message_text.text = string.Format("{0}を使用して祈り人を救出します。\nよろしいですか？", GameData.getItemName(5, 10));
                item_name_text.text = GameData.getItemName(5, 10);
                dokuro_texture.mainTexture = GameData.getItemIcon(5, 10, null);
            }
            else
            {
                message_text.text = string.Format("{0}を使用して祈り人を救出します。\nよろしいですか？", GameData.getItemName(10, 0));
                item_name_text.text = GameData.getItemName(10, 0);
                dokuro_texture.mainTexture = GameData.getItemIcon(10, 0, null);
            }
            //↑dokuro
        }


        public void Show(DialogParent dialogparent = null)
        {
            // With no parent given, a "DialogParent" object under "UI Effect/UIEffectObject" is
            // reused, or created with unit scale. The DialogParent component is added only if
            // missing, so repeated dialogs share one parent.
            if (dialogparent == null)
            {
                GameObject uIEffect = Util.FindActive("UI Effect");
                GameObject uIEffectObject = Util.Find(uIEffect, "UIEffectObject");

                GameObject dialogParentRoot = Util.Find(uIEffectObject, "DialogParent", false);
                if (dialogParentRoot == null)
                {
                    dialogParentRoot = new GameObject("DialogParent");
                    dialogParentRoot.transform.parent = uIEffectObject.transform;
                    dialogParentRoot.transform.localScale = Vector3.one;
                }

                dialogparent = Util.AddComponentIfNotExist<DialogParent>(dialogParentRoot);
            }

            // Layer and activation are set before the buttons are looked up and before the dialog
            // is shown.
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);

            //ok
            UIButton handButton = Util.FindAndGetComponent<UIButton>(this.gameObject, "ConfirmMessage/btn_OK");
            GeneUtil.SetButtonScale(handButton);
            // The OK and return buttons are set up alike and differ only in their sound effect and
            // callback.
            GeneUtil.SetButtonSe(handButton, GeneSound.SE.OK);

            GeneUtil._EventDelegate.Set(handButton.onClick, () =>
            {
                OnBtnOK();
            });

            //cancel
            UIButton backButton = Util.FindAndGetComponent<UIButton>(this.gameObject, "ConfirmMessage/btn_return");
            GeneUtil.SetButtonScale(backButton);
            GeneUtil.SetButtonSe(backButton, GeneSound.SE.CANCEL);

            GeneUtil._EventDelegate.Set(backButton.onClick, () =>
            {
                OnBtnReturn();
            });


            selfDialog.Show(dialogparent);
        }

        void OnDialogShowAnimationEnd()
        {
        }

        public static GachaConfirmDialog create()
        {
            // Instantiates the prefab; SetParam and Show are left to the caller.
            GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/GachaConfirmDialog");
            return Util.GetComponent<GachaConfirmDialog>(go);
        }
    }
}
