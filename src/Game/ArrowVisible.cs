/*
 * Shows or hides an arrow beside a UIScrollView, depending on whether the content reaches past the
 * visible clip region on the arrow's side. Clicking the arrow scrolls the panel toward that side.
 * Update recomputes clickEnabled every frame and feeds it to a FadeSetActive on targetObject, and
 * OnClick acts only while that flag is set.
 */
using UnityEngine;
using Prirerex;

namespace Game{
    public class ArrowVisible : MonoBehaviour{

        /// <summary>
        /// 表示位置
        /// </summary>
        public enum PositionType{
            Left,
            Right
        }

        //--------------------------------------
        [Header("配置位置")]
        public PositionType positionType;
        [Header("フェード対象")]
        public GameObject targetObject;
        /// <summary>
        /// クリックしたときにスクロールする量
        /// </summary>
        [Header("クリックしたときにスクロールする量")]
        public float clickScrollValue = 100.0f;

        [Header("監視スクロールビュー")]
        public UIScrollView uiScrollView;

        //-----------------
        FadeSetActive fadeSetActive;
        bool clickEnabled = false;
        
        //--------------------------------------
        void Start(){
            if(targetObject!=null){
                // The fade component is created only here, so without targetObject, Update returns
                // early every frame, clickEnabled stays false and OnClick does nothing.
                fadeSetActive = targetObject.AddComponentIfNotExist<FadeSetActive>();
                fadeSetActive.duration = 0.3f;
            }
        }

        void Update(){
            //--------
            if(fadeSetActive==null || uiScrollView==null || uiScrollView.panel==null){
                return;
            }

            Vector4 finalClipRegion = uiScrollView.panel.finalClipRegion;

            if(positionType==PositionType.Left){
                // finalClipRegion holds the clip centre in x and its width in z, so x - z*0.5 is
                // the visible left edge. For example, centre 0 and width 400 give -200, and
                // content starting at -350 shows the arrow.
                clickEnabled = uiScrollView.bounds.min.x < finalClipRegion.x - finalClipRegion.z*0.5f;
            }
            else{
                clickEnabled = finalClipRegion.x + finalClipRegion.z*0.5f < uiScrollView.bounds.max.x;
            }
            fadeSetActive.SetActive( clickEnabled );
        }

        //--------------------------------------
        void OnClick(){
            //---------------------------
            if(uiScrollView==null || !clickEnabled){
                return;
            }
        
            Vector3 pos = uiScrollView.panel.cachedTransform.localPosition;
            // Left adds and Right subtracts clickScrollValue, because shifting the panel right
            // brings content hidden past its left edge into view.
            switch(positionType){
                case PositionType.Left:
                    pos.x += clickScrollValue;
                    break;
                case PositionType.Right:
                    pos.x -= clickScrollValue;
                    break;
            }
            SpringPanel.Begin(uiScrollView.panel.cachedGameObject,pos,6.0f);
        }
    }
}
