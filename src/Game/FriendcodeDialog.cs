/*
 * Shows the player's friend code in a dialog with one OK button. Show requests the code from the
 * server and fills the label and opens the dialog only when the response arrives, while the layer
 * is set at once. OK closes the dialog and runs the end action supplied through SetParam.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    /// <summary>
    /// コード取得画面
    /// </summary>
    public class FriendcodeDialog : MonoBehaviour
    {
        Dialog dialog;
        UILabel uiLabel;
        UIButton buttonOK;

        System.Action endAction = null;

        UILabel uiNotice;

        /// 当ダイアログ用アセットホルダ
        public static AssetHolder asset;

        void Awake()
        {
            dialog = Util.GetComponent<Dialog>(this.gameObject);
            uiLabel = Util.FindAndGetComponent<UILabel>(this.gameObject, "code/Label");
            buttonOK = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_ok");

            // The OK button is wired once in Awake, so each instance has a single handler.
            GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
        }

        public void SetParam(System.Action end)
        {
            this.endAction = end;
        }

        public void Show(DialogParent dlgparent)
        {
            var webapi = new WebAPI();
            webapi.FriendCodeGet();
            // The dialog opens only inside this callback; until the response arrives, nothing is
            // shown.
            webapi.RequestAllEnd(() =>
            {
                this.uiLabel.text = WebAPI._FriendCodeGetData.friendcode;
                this.dialog.Show(dlgparent);
            });

            Util.SetLayerRecursive(gameObject, dlgparent.gameObject.layer);
        }

        /// <summary>
        /// Closing this way drops endAction without calling it, so only the OK path notifies the
        /// caller.
        /// </summary>
        public void HideAndDestroy()
        {
            this.dialog.HideAndDestroy();
            this.endAction = null;
        }

        void OnClickButtonOK()
        {
            this.dialog.HideAndDestroy();
            // Nulling after the call keeps a second click from running the action again.
            if(this.endAction != null) {
                this.endAction.Invoke();
                this.endAction = null;
            }
        }

        /// <summary>
        /// 基本機能：ダイアログを作成してそれを返す
        /// </summary>
        public static ReplacecodeDialog MakeDialog()
        {
            // Returns the ReplacecodeDialog component of the Dialog/ReplacecodeDialog prefab, not
            // a FriendcodeDialog.
            var go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeDialog");   // assetHolder.Instantiate使わない理由：ResourcesからロードすることによってGetComponentでMissingにならず、適切に処理されてくれるから(MissingになってもMissingReference判定にしかならず、nullにはならない)
            return Util.GetComponent<ReplacecodeDialog>(go);							// 画面展開私クラスをアタッチしているComponentをReturn
        }

        /// <summary>
        /// 指定したオブジェクト配下で稼働させる
        /// </summary>
        public static void LoadAndShow(DialogParent dialogparent, System.Action<FriendcodeDialog> loadend = null)
        {
            const string path = "/Archive/Data/Friend/";
            const string file = "FriendcodeDialog";
            // Requires asset to be assigned; loadend runs before Show, so SetParam can be called
            // there.
            GameObject go = asset.Instantiate<GameObject>(path + file);
            var dlg = Util.AddComponentIfNotExist<FriendcodeDialog>(go.gameObject);
            if (loadend != null) loadend(dlg);
            dlg.Show(dialogparent);
        }

    }
}
