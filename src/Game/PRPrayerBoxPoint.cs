/*
 * Marks where one prayer box sits on a relation page. Its serialized data holds which prayer and
 * evolution it shows, its group and the next point in the chain. The previous link is not
 * serialized and is filled in through SetPrevPrayerBoxPoint. UpdatePrayerBox refreshes the child
 * PRPrayerBox from relation data. The complete-walk properties then follow the chain, skipping
 * points whose box holds no prayer. With ExecuteInEditMode, Awake also renames the object in the
 * editor.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 祈り人のボックスを配置するのに使うやつ
    /// 各国地区の祈り人相関画面に配置するプレハブに使います
    /// </summary>
    [ExecuteInEditMode]
    public class PRPrayerBoxPoint : MonoBehaviour
    {
        [SerializeField]
        private int mPrayerID;

        [SerializeField]
        private int mEvolution;

        [SerializeField]
        private int mGroup;

        //自分の次のを登録
        [SerializeField]
        private PRPrayerBoxPoint mNextPrayerBoxPoint;

        //前のはエディターでは管理しないので、実行中とかに設定する
        private PRPrayerBoxPoint mPrevPrayerBoxPoint;

        //自分のキャッシュ
        private PRPrayerBox mPrayerBox;
        
        void Awake()
        {
            UpdateStatus();
        }

        /// <summary>祈り人ID</summary>
        public int prayerID {
            get { return mPrayerID; }
        }

        /// <summary>グループ</summary>
        public int group {
            get { return mGroup; }
        }

        /// <summary>子供にいた、PRPrayerBox</summary>
        public PRPrayerBox prayerBox {
            get {
                if (mPrayerBox == null)
                {
                    mPrayerBox = Prirerex.Util.GetCompontInChildren<PRPrayerBox>(gameObject, false);
                }
                return mPrayerBox;
            }
        }

        /// <summary>完成済みか</summary>
        public bool isComplete {
            // Reflects what the child box currently shows, so it only has meaning after
            // UpdatePrayerBox. GetIsComplete below asks the relation data directly instead.
            get { return (prayerInfo != null); }
        }
    
        /// <summary>完成済みか</summary>
        public bool GetIsComplete(PRRelationData episodes)
        {
            return episodes.HasPrayer(mPrayerID, mEvolution);
        }

        /// <summary>祈り人の情報</summary>
        public PRPrayerInfo prayerInfo {
            get {
                return prayerBox.prayerInfo;
            }
        }

        /// <summary>次の完成済みPRPrayerBoxPoint</summary>
        public PRPrayerBoxPoint nextCompletePrayerBoxPoint {
            get {
                // Walks next links past incomplete points. It stops at a complete point, at null,
                // or on reaching this point again, so in a loop with no other complete point it
                // returns this. After 101 steps it warns and returns the point it reached, whether
                // complete or not.
                int debugbreak = 0;
                //非表示を飛ばす
                PRPrayerBoxPoint res = mNextPrayerBoxPoint;
                while (res != null && !res.isComplete && res != this)
                {
                    res = res.mNextPrayerBoxPoint;
                    if (debugbreak >= 100)
                    {
                        Prirerex.Log.Warning("ループ異常の可能性がある");
                        break;
                    }
                    ++debugbreak;
                }
                return res;
            }
        }

        /// <summary>前の完成済みPRPrayerBoxPoint</summary>
        public PRPrayerBoxPoint prevCompletePrayerBoxPoint {
            get {
                //非表示を飛ばす
                int debugbreak = 0;
                // Unlike the next walk, this one does not stop on reaching this point. It returns
                // this only if this is complete, and in a loop with no complete point it runs
                // until the step limit.
                PRPrayerBoxPoint res = mPrevPrayerBoxPoint;
                while (res != null && !res.isComplete)
                {
                    res = res.mPrevPrayerBoxPoint;
                    if (debugbreak >= 100)
                    {
                        Prirerex.Log.Warning("ループ異常の可能性がある");
                        break;
                    }
                    ++debugbreak;
                }
                return res;
            }
        }

        /// <summary>
        /// 次の準備してあるPRPrayerBoxPoint
        /// </summary>
        public PRPrayerBoxPoint nextPrayerBoxPoint {
            get { return mNextPrayerBoxPoint; }
        }

        /// <summary>
        /// 前の準備してあるPRPrayerBoxPoint
        /// </summary>
        public PRPrayerBoxPoint prevPrayerBoxPoint {
            get { return mPrevPrayerBoxPoint; }
        }

        /// <summary>
        /// 前のを無理やり設定
        /// Pageの中で設定する
        /// </summary>
        /// <param name="p"></param>
        public void SetPrevPrayerBoxPoint(PRPrayerBoxPoint p)
        {
            // Until this is called, the prev link is null and prevCompletePrayerBoxPoint returns
            // null.
            mPrevPrayerBoxPoint = p;
        }
        
        /// <summary>表示を更新する</summary>
        public void UpdateStatus()
        {
            if (mPrayerID != 0)
            {
                // For example, prayer 42 at evolution 1 names the object 00042_1, the same form as
                // PRPrayerInfo.resourceName.
                name = string.Format("{0:D5}_{1}", mPrayerID, mEvolution);
            }
            else
            {
                name = "Unknown";
            }
        }
        
        /// <summary>祈り人ボックスを更新する</summary>
        public void UpdatePrayerBox(PRRelationData episodes, PRNewFlag newflag)
        {
            Prirerex.Log.Assert(prayerBox != null, "prayerBoxが取得できない path:{0}", Prirerex.Util.GetHierarchyPath(gameObject));
            // An owned prayer loads its info and new mark into the box. Otherwise the box shows
            // the unowned look for this evolution.
            if (episodes.HasPrayer(mPrayerID, mEvolution))
            {
				newflag.SetPrayerShowFlg(mPrayerID, mEvolution);
                //完成済み
                prayerBox.LoadStart(episodes.GetPrayerInfo(mPrayerID, mEvolution), newflag.GetPrayerNewFlg(mPrayerID, mEvolution) );
            }
            else
            {
                //未完成
                prayerBox.SetNoHas(mEvolution);
            }
        }
        
        /// <summary>自分がスクロール領域の中央に来るように移動する</summary>
        public void CenterOn()
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            UIScrollView scrollView = panel.GetComponent<UIScrollView>();
            // Negating the point's position in panel space gives the panel offset that brings this
            // point to the panel's local origin. Axes the scroll view cannot move keep the panel's
            // current position. SpringPanel then animates there with strength 6.
            Vector3 pos = -panel.cachedTransform.InverseTransformPoint(transform.position);
            if (!scrollView.canMoveHorizontally)
            {
                pos.x = panel.cachedTransform.localPosition.x;
            }
            if (!scrollView.canMoveVertically)
            {
                pos.y = panel.cachedTransform.localPosition.y;
            }
            SpringPanel.Begin(panel.cachedGameObject, pos, 6f);
        }
    }
}
