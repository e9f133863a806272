/*
 * Holds the HudArrow markers placed on a progress gauge, parents them under the Arrows object and
 * keeps their widget depths stacked above the gauge. arrowList order is draw order, with index 0
 * in front; adding, removing and MoveForward each recompute the depths. Arrow clicks are forwarded
 * through onClickArrow, and startPosition and endPosition give the world-space ends of the track.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ValriNex 
{
    public class HudProgressGauge : MonoBehaviour
    {
        /// <summary>
        ///  アローをクリックしたときに発動
        /// </summary>
        public System.Action<HudArrow> onClickArrow;

        /// <summary>
        /// HudArrowのリスト
        /// </summary>
        List<HudArrow> arrowList;

        /// <summary>
        /// HudArrowの親オブジェクト
        /// </summary>
        GameObject goArrows;

        /// <summary>
        /// ゲージのSpriteがあるオブジェクト
        /// </summary>
        GameObject goGauge;

        /// <summary>
        /// チキチキ開始位置
        /// </summary>
        Transform pStart;

        /// <summary>
        /// チキチキ終了位置
        /// </summary>
        Transform pEnd;

        void Awake()
        {
            goArrows = Prirerex.Util.Find(this.gameObject, "Arrows");
            goGauge = Prirerex.Util.Find(this.gameObject, "Gauge");
            pStart = Prirerex.Util.Find(this.gameObject, "PStart").transform;
            pEnd = Prirerex.Util.Find(this.gameObject, "PEnd").transform;
            Prirerex.Util.DestroyAllChildrenAndMoveRoot(goArrows);

            arrowList = new List<HudArrow>();
        }

        /// <summary>
        /// アローを追加する
        /// </summary>
        /// <param name="arrow"></param>
        public void AddArrow(HudArrow arrow)
        {
            // An arrow may be added only once.
            Prirerex.Log.Assert(!arrowList.Exists(_a => _a == arrow));

            this.arrowList.Add(arrow);
            Prirerex.Util.AddChildIdentity(goArrows, arrow.gameObject);
            // Each arrow gets a back reference to this gauge.
            arrow.parentGauge = this;
            UpdateArrowsStartAtDepth();

            arrow.onClick += OnClickArrow;                
        }

        /// <summary>
        /// アローを削除する
        /// </summary>
        /// <param name="arrow"></param>
        public void RemoveArrowAndDestroy(HudArrow arrow)
        {
            if (arrow == null)
                return;

            this.arrowList.Remove(arrow);
            GameObject.Destroy(arrow.gameObject);
            UpdateArrowsStartAtDepth();

            // Destroy only schedules removal for the end of the frame, so the arrow instance is
            // still usable here for unsubscribing.
            arrow.onClick -= OnClickArrow;
        }

        /// <summary>
        /// 指定したアローを前面に描く
        /// </summary>
        /// <param name="arrow"></param>
        public void MoveForward(HudArrow arrow)
        {
            if (!this.arrowList.Contains(arrow))
                return;

            this.arrowList.Remove(arrow);
            // Index 0 receives the highest depth in UpdateArrowsStartAtDepth, so inserting here
            // draws this arrow above the others.
            this.arrowList.Insert(0, arrow);

            UpdateArrowsStartAtDepth();
        }

        /// <summary>
        /// 全てのアローを削除する
        /// </summary>
        public void Clear()
        {
            foreach (var arrow in this.arrowList)
            {
                GameObject.Destroy(arrow.gameObject);                
            }
            this.arrowList.Clear();
        }


        /// <summary>
        /// 始点のワールド座標
        /// </summary>
        public Vector3 startPosition { get { return pStart.position; } }

        /// <summary>
        /// 終点のワールド座標
        /// </summary>
        public Vector3 endPosition { get { return pEnd.position; } }

        //----------------------------------------------------------------------
        // private

        /// <summary>
        /// アローの重なり順序を再計算する
        /// </summary>
        void UpdateArrowsStartAtDepth()
        {
            int depth;
            // Starts from the gauge's highest widget depth so the arrows draw above it, or from 0
            // when the gauge reports none.
            if (!Prirerex.PanelUtil.GetMaxWidgetDepth(goGauge, out depth))
                depth = 0;

            // Walks from the back of the list, and each StartAtWidgetDepth returns the depth for
            // the next arrow. The last arrow therefore gets the lowest depths and index 0 the
            // highest.
            for (var i = this.arrowList.Count-1; i >= 0; i--)
            {
                depth = this.arrowList[i].StartAtWidgetDepth(depth);
            }
            
        }

        void OnClickArrow(HudArrow arrow)
        {
            if (this.onClickArrow != null)
                this.onClickArrow(arrow);                      
        }
    }
}
