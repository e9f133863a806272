/*
 * Fills the Episode tab with the skit episodes for the selected prayer's evolution level. It shows
 * an unlocked/total count and a memory piece header, and null skit data clears the tab instead.
 * The scroll position is kept when a refresh yields the same item count as the previous one.
 * Scrollbars are refreshed at once and again through a frame timer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class PRDetailTabEpisode : MonoBehaviour
	{
		Prirerex.GridScrollView gridScrollView;
		UIScrollBar scrollBar;
		UILabel labelOpenRate;
		GameObject noEpisode;
		Prirerex.FadeSetActive kiokuHeaderFade;
		KiokuIcon kiokuHeaderIcon;
		KiokuLabel kiokuHeaderLabel;
		UILabel kiokuHeaderKiokuCntLabel;
		int oldItemCount;
		Prirerex.WaitTimerFrame waitTimerFrame;

		void Awake()
		{
			waitTimerFrame = new Prirerex.WaitTimerFrame();
			scrollBar = Prirerex.Util.FindAndGetComponent<UIScrollBar>(gameObject, "scrollbar");
			gridScrollView = Prirerex.Util.FindAndGetComponent<Prirerex.GridScrollView>(gameObject, "panel");
			noEpisode = Prirerex.Util.Find(gameObject, "text_noepisode");
			labelOpenRate = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_openrate");
			kiokuHeaderFade = Prirerex.Util.FindAndGetComponent<Prirerex.FadeSetActive>(gameObject, "kioku_header");
			kiokuHeaderIcon =
				Prirerex.Util.FindAndGetComponent<KiokuIcon>(gameObject, "kioku_header/icon_kioku");
			kiokuHeaderLabel =
				Prirerex.Util.FindAndGetComponent<KiokuLabel>(gameObject, "kioku_header/label_area");
			kiokuHeaderKiokuCntLabel = 
				Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "kioku_header/label_kioku_cnt");
			oldItemCount = 0;
		}

		void OnDestroy()
		{
			if( waitTimerFrame != null)
			{
				waitTimerFrame.Clear();
			}
		}

		public void SetParam(
			PRPrayerInfo prayerinfo,
			Dictionary<int, int> memorypiece,
			List<SkitEpisodeInfo> episodelist)
		{
			// PRDetailParam holds null data until UpdateSkitInfo supplies some. oldItemCount is
			// reset here, so the next filled list starts at the top.
			if( memorypiece == null || episodelist == null)
			{
				labelOpenRate.gameObject.SetActive(false);
				noEpisode.SetActive(false);
				kiokuHeaderFade.gameObject.SetActive(false);
				gridScrollView.Clear();
				scrollBar.value = 0f;
				oldItemCount = 0;
			}
			else
			{
				float olditemscrollposition = scrollBar.value;
				// Only prayer_group values up to 6 get the header. A group missing from the
				// dictionary shows 0, because TryGetValue yields the default value.
				if( prayerinfo.master.prayer_group <= 6)
				{
					int kiokuCnt;
					memorypiece.TryGetValue(prayerinfo.master.prayer_group, out kiokuCnt);
					kiokuHeaderFade.SetActive(true);
					kiokuHeaderKiokuCntLabel.text = kiokuCnt.ToString();
					kiokuHeaderIcon.SetKiokuIcon(prayerinfo.master.prayer_group);
					kiokuHeaderLabel.SetKiokuLabel(prayerinfo.master.prayer_group);
				}
				else
				{
					kiokuHeaderFade.SetActive(false);
				}

				gridScrollView.Clear();
				int clonecnt = 0;
				int unlockcnt = 0;
				foreach(var episode in episodelist)
				{
					// Episodes for other evolution levels are skipped, so each evolution button
					// shows only the episodes of its own stage.
					if( episode.master.prayer_evolution_level != prayerinfo.evolutionLevel)
					{
						continue;
					}
					var cloneobject = gridScrollView.CloneSourceItem();
					var pRDetailSkitItem = Prirerex.Util.GetComponent<PRDetailSkitItem>(cloneobject);
					pRDetailSkitItem.SetSkitEpisodeInfo(episode);
					gridScrollView.AddItem(cloneobject);
					clonecnt ++;
					if( episode.master.is_release != 0)
					{
						unlockcnt ++;
					}
				}

				labelOpenRate.gameObject.SetActive(true);
				// For example, 2 released episodes out of 5 shown gives "2/5".
				labelOpenRate.text = string.Format("{0}/{1}", unlockcnt, clonecnt);
				gridScrollView.Reposition();
				// With 5 items before and 5 now, the scroll position is kept. With 5 items before
				// and 7 now, the list jumps back to the top.
				if( oldItemCount == clonecnt)
				{
					scrollBar.value = olditemscrollposition;
				}
				else
				{
					scrollBar.value = 0f;
				}
				noEpisode.SetActive(clonecnt <= 0);
				oldItemCount = clonecnt;
			}

			gridScrollView.uiScrollView.UpdateScrollbars();
			waitTimerFrame.Start(3,
				(int _n) =>
				{
					gridScrollView.uiScrollView.UpdateScrollbars();
				});
		}
	}
}
