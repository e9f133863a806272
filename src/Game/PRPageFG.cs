/*
 * Drives one relation page. It zooms the page by scaling its own transform and refreshes every
 * prayer box, episode box and relation line from the supplied data. It also sends completion
 * counts to the optional count displays. Scale changes go either straight through SetZoomScale or
 * frame by frame through ZoomAnimation and ZoomCoroutine, and all of them pass through zoomScale,
 * which resizes the child PRPageFGPadding each time. PageUpdate links each box point to its
 * predecessor, re-reads the children, orders widget depths and checks that the next links form one
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class PRPageFG : MonoBehaviour
    {
        private GameObject mLineParent;

        private GameObject mPrayerBoxParent;

        private GameObject mEpisodeBoxParent;

        /// <summary>
        /// Only SetZoomScale clamps to this range; ZoomAnimation uses its target scale as given.
        /// </summary>
        [Header("ズーム時最小スケール")]
        public float pageMinScale = 0.3f;

        [Header("ズーム時最大スケール")]
        public float pageMaxScale = 1.0f;

        private PRPrayerCount prayerCount;
        
        private PRPrayerCountAdd prayerCountAdd;

        private Prirerex.FrameCoroutine frameCoroutine;

        /// <summary>
        /// Seconds elapsed in the running zoom. ZoomAnimation reads it to start a restarted zoom
        /// part-way in, and it goes back to 0 when a zoom finishes.
        /// </summary>
        private float zoomProgress;

        private PRPageFGPadding pageFGPadding;

        private void Awake()
        {
            //データを保持しているやつを取得
            prayerCount = Prirerex.Util.FindAndGetComponent<PRPrayerCount>(gameObject, "PrayerCount", false);
            prayerCountAdd = Prirerex.Util.FindAndGetComponent<PRPrayerCountAdd>(gameObject, "PrayerCountAdd", false);
            // Both counters and the padding may be absent, and every use checks for null.
            // prayerBoxPoints is filled below so the count methods have data before the first
            // PageUpdate.
            pageFGPadding = Prirerex.Util.GetCompontInChildren<PRPageFGPadding>(gameObject, true);

            //コルーチンをつくる
            frameCoroutine = new Prirerex.FrameCoroutine();

            //祈り人のボックスを取得(GameObjectが変更されているかもしれないので毎回取得)
            prayerBoxPoints = gameObject.GetComponentsInChildren<PRPrayerBoxPoint>();
        }
        
        private void OnDestroy()
        {
            if (frameCoroutine != null)
            {
                frameCoroutine.Clear();
            }
        }

        /// <summary>
        /// Uniform page scale: the getter reads only x, and the setter writes x and y with z fixed
        /// at 1. The setter then resizes the padding so the scroll area follows every zoom step.
        /// </summary>
        private float zoomScale {
            get { return this.transform.localScale.x; }
            set
            {
                this.transform.localScale = new Vector3(value, value, 1);
                if (pageFGPadding != null)
                {
                    pageFGPadding.ResizePadding();
                }
            }
        }

        /// <summary>ズーム中かどうか</summary>
        public bool nowZoomAnimation {
            get;
            private set;
        }

        /// <summary>ズーム率取得</summary>
        public float GetZoomScale()
        {
            return zoomScale;
        }

        /// <summary>
        /// ズーム率のセット
        /// アニメーションはしない
        /// </summary>
        /// <param name="v"></param>
        public void SetZoomScale(float v)
        {
            // Example: with the default range of 0.3 to 1.0, a request of 1.5 becomes 1.0 and 0.1
            // becomes 0.3.
            v = Prirerex.Util.Clamp(v, pageMinScale, pageMaxScale);
            //ズーム関連の動きを止める
            frameCoroutine.Clear();
            // The flag is reset here by hand because the cleared zoom never reaches the reset at
            // the end of ZoomCoroutine.
            nowZoomAnimation = false;
            
            zoomScale = v;
        }

        /// <summary>ページをズームするアニメーション</summary>
        public void ZoomAnimation(float scale, float dulation1, float dulation2, Action updatescale, Action end = null)
        {
            // When a zoom is already running, the new one starts part-way in. For example, with
            // zoomProgress 0.4 and dulation2 0.3, the new run starts 0.3 s into dulation1.
            // Otherwise it starts at 0. dulation2 serves only to cap this offset.
            float progress = nowZoomAnimation ? Mathf.Min(zoomProgress, dulation2) : 0;
            nowZoomAnimation = true;
            frameCoroutine.Clear();
            frameCoroutine.Start(ZoomCoroutine(scale, dulation1, progress, updatescale, end));
        }
        
        private IEnumerator ZoomCoroutine(float to, float dulation, float progressoffset, Action update, Action end)
        {
            zoomProgress = progressoffset;
            // from is the scale at the moment the zoom starts, so a restarted zoom carries on from
            // wherever the previous one left the page.
            float from = zoomScale;
            // If progressoffset is already at or past dulation, the loop is skipped. The scale
            // stays as it is and end is still called.
            while (zoomProgress < dulation)
            {
                // Progress is capped at dulation, so the last step passes a fraction of exactly 1
                // and the page lands on the target. For example, with dulation 0.5 from 1.0 to
                // 0.5, the fraction after 0.25 s is 0.5.
                zoomProgress = Mathf.Min(zoomProgress + Time.deltaTime, dulation);
                zoomScale = Prirerex.LerpEaseIn.Calc(from, to, zoomProgress / dulation);

                if (update != null)
                {
                    update();
                }
                yield return 0;
            }
            // The flag and progress are reset before end runs, so end can start another zoom from
            // a clean state.
            nowZoomAnimation = false;
            zoomProgress = 0;
            if (end != null)
            {
                end();
            }
        }

        /// <summary>
        /// 完成済みボックスの数取得
        /// </summary>
        /// <param name="page_group">国地区番号(特殊のを取得するには関係ない値でよい)</param>
        /// <returns>完成数</returns>
        public int GetCompleteMatchBoxCount(PRRelationData info, int page_group)
        {
            int res = 0;
            foreach (var box in prayerBoxPoints)
            {
                // A box counts when info reports its prayer at its evolution and its group is
                // page_group or 7 and above. Groups 7 and above count on every page.
                if (box.GetIsComplete(info))
                {
                    //同じ地区のか、特殊国の物
                    if (box.group == page_group || box.group >= 7)
                    {
                        ++res;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 地区別最大人数
        /// </summary>
        /// <param name="page_group">地区</param>
        /// <returns>最大人数</returns>
        public int GetMatchBoxCount(int page_group)
        {
            // Only boxes in exactly page_group count here. For a page_group below 7, the completed
            // count from GetCompleteMatchBoxCount can therefore be larger than this value.
            int res = 0;
            foreach (var box in prayerBoxPoints)
            {
                if (box.group == page_group)
                {
                    ++res;
                }
            }
            return res;
        }

        // <summary>
        // 地区別特殊のみの最大人数
        // </summary>
        // <param name="page_group">地区</param>
        // <returns>最大人数</returns>
        public int GetMatchSpecialBoxCount(int page_group)
        {
            // page_group is not read, so every box with group 7 or higher counts on any page.
            int res = 0;
            foreach (var box in prayerBoxPoints)
            {
                if (box.group >= 7)
                {
                    ++res;
                }
            }
            return res;
        }
        
        /// <summary>祈り人ボックスのポイントたち</summary>
        public PRPrayerBoxPoint[] prayerBoxPoints {
            get;
            private set;
        }

        public void PageUpdate(PRRelationData info, PRNewFlag newflag, PRPageType pagetype)
        {
            int prayer_num = GetCompleteMatchBoxCount(info, PRTypeUtil.TypeToGroup(pagetype));
            int prayer_max = GetMatchBoxCount(PRTypeUtil.TypeToGroup(pagetype));
            int prayer_num_add = GetMatchSpecialBoxCount(PRTypeUtil.TypeToGroup(pagetype));

            //あらかじめ前の関係を設定しておく
            foreach (var bp1 in prayerBoxPoints)
            {
                // Every ordered pair is compared, so this is quadratic in the number of boxes. If
                // several points name the same next, the last one in array order becomes its prev.
                // A point that no other point names keeps whatever prev it had.
                foreach (var bp2 in prayerBoxPoints)
                {
                    //次とつないでたら
                    if (bp2.nextPrayerBoxPoint == bp1)
                    {
                        //次とつながってたら
                        //前のをセットしてやる
                        bp1.SetPrevPrayerBoxPoint(bp2);
                    }
                }
            }
            //祈り人のボックスを取得(GameObjectが変更されているかもしれないので毎回取得)
            prayerBoxPoints = gameObject.GetComponentsInChildren<PRPrayerBoxPoint>();

            //祈り人の一覧の更新
            foreach (var box in prayerBoxPoints)
            {
                box.UpdatePrayerBox(info, newflag);
            }

            //エピソードのボックス取得(GameObjectが変更されているかもしれないので毎回取得)
            var episodePointList = gameObject.GetComponentsInChildren<PREpisodeBoxPoint>();

            //エピソード解放状況の更新
            foreach (var ep in episodePointList)
            {
                ep.UpdateEpisodeBox(info, newflag);
            }
            //関連線の取得(GameObjectが変更されているかもしれないので毎回取得)
            var rrlps = gameObject.GetComponentsInChildren<PRRelationLinePoint>();

            //中継点アクティブ状況を更新
            foreach (var r in rrlps)
            {
                r.UpdateRelationLine(info);
            }

            //データを保持しているやつに情報を送る
            if (prayerCount != null)
            {
                prayerCount.SetInfo(PRTypeUtil.TypeToGroup(pagetype), prayer_num, prayer_max);
            }
            if (prayerCountAdd != null)
            {
                prayerCountAdd.SetInfo(prayer_num_add);
            }

            //子から順に depth を正しく設定していく
            int depth = 0;
            // Depths are handed out in sequence, each parent starting where the previous one
            // ended. Lines get the lowest depths and are drawn under prayer boxes, which are drawn
            // under episode boxes. A missing parent is skipped and uses up no depths.
            GameObject go = Prirerex.Util.Find(gameObject, "LineParent", false);
			if (go != null) {
				depth = Prirerex.PanelUtil.SetStartAtWidgetDepth (go, depth);
			}
			go = Prirerex.Util.Find(gameObject, "PrayerBoxParent", false);
			if (go != null) {
				depth = Prirerex.PanelUtil.SetStartAtWidgetDepth (go, depth);
			}
			go = Prirerex.Util.Find(gameObject, "EpisodeBoxParent", false);
			if (go != null) {
				depth = Prirerex.PanelUtil.SetStartAtWidgetDepth (go, depth);
			}

            //整合性チェック
            List<PRPrayerBoxPoint> list_box = new List<PRPrayerBoxPoint>();
            // Walks next links from the first point until it reaches null or an already visited
            // point. It stays silent only when it returns to a visited point after visiting every
            // point. For example, A→B→C→A with three points passes. A→B→null warns, and so does a
            // loop that closes before reaching every point.
            if (prayerBoxPoints.Length > 0)
            {
                PRPrayerBoxPoint loop = prayerBoxPoints[0];
                while (loop != null && !list_box.Contains(loop))
                {
                    list_box.Add(loop);
                    loop = loop.nextPrayerBoxPoint;
                }
                if (loop != null)
                {
					if ( list_box.Count == prayerBoxPoints.Length ) {
                    } else {
						Prirerex.Log.Warning("祈り人相関図の次、前設定がおかしい q:{0}", loop.name);
					}
                }
                else
                {
					Prirerex.Log.Warning("祈り人相関図の次、前設定がおかしい");
                }
            }
        }

        /// <summary>関連線の親のGameObjectただしくは生成したのが返る</summary>
        public GameObject relationLineParent {
            // The cached field is checked first. Unity's null check also sends a destroyed object
            // back through lookup or creation.
            get {
                if (mLineParent == null)
                {
                    mLineParent = MakeGameObjectIfNotExist("LineParent");
                }
                return mLineParent;
            }
        }

        /// <summary>祈り人ボックスの親のGameObjectただしくは生成したのが返る</summary>
        public GameObject prayerBoxParent {
            get {
                if (mPrayerBoxParent == null)
                {
                    mPrayerBoxParent = MakeGameObjectIfNotExist("PrayerBoxParent");
                }
                return mPrayerBoxParent;
            }
        }

        /// <summary>エピソードボックスの親のGameObjectただしくは生成したのが返る</summary>
        public GameObject episodeBoxParent {
            get {
                if (mEpisodeBoxParent == null)
                {
                    mEpisodeBoxParent = MakeGameObjectIfNotExist("EpisodeBoxParent");
                }
                return mEpisodeBoxParent;
            }
        }

        /// <summary>
        /// Looks for a child with the given name first. Only when none is found does it create an
        /// empty object with that name, on this object's layer, and attach it under this object.
        /// </summary>
        private GameObject MakeGameObjectIfNotExist(string goname)
        {
            GameObject res = Prirerex.Util.Find(gameObject, goname, false);
            if (res == null)
            {
                //無かった
                res = new GameObject();
                res.name = goname;
                res.layer = gameObject.layer;
                Prirerex.Util.AddChildIdentity(gameObject, res);
            }
            return res;
        }
    }
}
