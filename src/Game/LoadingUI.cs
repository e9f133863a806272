/*
 * Controls the loading or caching screen: a panel that fades as a whole, a group of items that
 * tween separately, a tips label and a progress slider. Awake finds the child parts, starts both
 * the panel and the items fully transparent, and keeps the object across scene loads, so an owner
 * has to destroy it explicitly. ShowItems and Hidetems delay the item tween by a waitTimerFrame
 * count and also switch the tips on or off. While the slider is active, Update pulls a value from
 * the function given to SetProgressUpdateFunction every frame.
 */
using UnityEngine;
using System;
using Prirerex;

namespace Game
{
    public class LoadingUI : MonoBehaviour
    {
        private UIPanel     uiPanel;
        private UIWidget    itemsWidget;
        private WaitTimerFrame waitTimerFrame;

        public DialogParent  dialogParent { get; private set; }

        private UISlider    uiSlider;
        private InvokeTweeners invokeTweenersUI;
        private InvokeTweeners invokeTweenersItems;

        /// <summary>
        /// Source of slider values; when null, the slider keeps whatever value it was last given.
        /// </summary>
        private Func<float> progressUpdateFunction;

        private ShowTips showTips;

        public float progress
        {
            get { return uiSlider.value; }
            set { uiSlider.value = value; }
        } 

        void Awake()
        {
            // Survives scene loads, so the loading screen stays up while scenes change; the owner
            // must destroy it, as LoadingTask.OnExit does.
            DontDestroyOnLoad(gameObject);

            showTips = Util.GetCompontInChildren<ShowTips>(gameObject, true);


            uiPanel             = Util.FindAndAddComponentIfNotExist<UIPanel>(gameObject, "UI");
            itemsWidget         = Util.FindAndAddComponentIfNotExist<UIWidget>(gameObject, "Items");
            waitTimerFrame      = new WaitTimerFrame();
            uiSlider            = Util.FindAndGetComponent<UISlider>(gameObject, "Progress", true);
            uiSlider.value      = 0.0f;

            dialogParent        = Util.FindAndGetComponent<DialogParent>(gameObject, "DialogParent", true);


            invokeTweenersUI    = uiPanel.gameObject.AddComponent<InvokeTweeners>();
            invokeTweenersItems = itemsWidget.gameObject.AddComponent<InvokeTweeners>();

            // Both groups start invisible, so nothing shows until FadeIn and ShowItems play their
            // tweens.
            uiPanel.alpha       = 0.0f;
            itemsWidget.alpha   = 0.0f;
        }

        void OnDestroy()
        {
            if(waitTimerFrame != null)
                waitTimerFrame.Clear();
        }

        public void FadeIn( Action endaction )
        {
            invokeTweenersUI.PlayFoward(endaction);
        }

        public void FadeOut( Action endaction )
        {
            invokeTweenersUI.PlayReverse(endaction);

            // Tips stop at once while the panel is still fading; ShowTips ends its cycle when
            // disabled.
            showTips.enabled = false;
        }

        public void ShowItems()
        {
            showTips.enabled = true;
            // The pending timer is cleared first, so a call to ShowItems or Hidetems cancels the
            // other's delayed tween, and the last call decides the outcome.
            waitTimerFrame.Clear();
            waitTimerFrame.Start(15, (_n) => { invokeTweenersItems.PlayFoward(null); });
        }

        public void Hidetems( Action action )
        {
            waitTimerFrame.Clear();
            // Uses a wait of 5, shorter than ShowItems' 15; the action runs only after the reverse
            // tween, which LoadingTask relies on before fading out.
            waitTimerFrame.Start(5, (_n) => { invokeTweenersItems.PlayReverse(action); });

            showTips.enabled = false;
        }

        public void ProgressVisible(bool flg)
        {
            // Hiding the slider also stops Update from calling the progress function, because
            // Update checks activeInHierarchy.
            uiSlider.gameObject.SetActive(flg);
        }

        public void SetProgressUpdateFunction(Func<float> func)
        {
            progressUpdateFunction = func;
        }

        void Update()
        {
            if(uiSlider.gameObject.activeInHierarchy && progressUpdateFunction != null)
            {
                // Clamps whatever the function returns; for example, 1.3 shows as 1.0 and -0.2 as
                // 0.0.
                uiSlider.value = Util.Clamp<float>(progressUpdateFunction(), 0.0f, 1.0f);
            }
        }

        /// <summary>
        /// The two factory methods differ only in the prefab path; each returns the LoadingUI found
        /// on the new object.
        /// </summary>
        public static LoadingUI MakeLoadingUI()
        {
            GameObject go = Util.ResourceInstantiate<GameObject>(
                                        "Loading/LoadingUI",
                                        true
                                    );

            return Util.GetComponent<LoadingUI>(go, true);
        }

        public static LoadingUI MakeCachingUI()
        {
            GameObject go = Util.ResourceInstantiate<GameObject>(
                                        "Loading/CachingUI",
                                        true
                                    );

            return Util.GetComponent<LoadingUI>(go, true);
        }
    }
}
