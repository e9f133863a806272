/*
 * Renders one skit episode row as either its unlocked view or its locked view, chosen by whether
 * the master is_release value is nonzero. The unlocked view's button asks the parent
 * PRPrayerDetailDialog to play the episode. The locked view shows the unlock cost, and its button
 * asks the dialog to unlock the episode. Both handlers do nothing when no such dialog is found
 * among the parents.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class PRDetailSkitItem : MonoBehaviour
	{
		GameObject goLock;
		GameObject goUnlock;

		void Awake()
		{
			goLock = Util.Find(gameObject, "lock");
			goUnlock = Util.Find(gameObject, "unlock");
		}

		public void SetSkitEpisodeInfo(SkitEpisodeInfo info)
		{
			skitEpisodeInfo = info;
			// Exactly one of the two child roots is active, and it matches the branch taken below.
			goLock.SetActive(info.master.is_release == 0);
			goUnlock.SetActive(info.master.is_release != 0);

			if( info.master.is_release != 0)
			{
				UpdateUnlockUI();
			}
			else
			{
				UpdateLockUI();
			}
		}
		void UpdateUnlockUI()
		{
			var editor_title_label = Prirerex.Util.FindAndGetComponent<UILabel>(goUnlock, "label_name");
			var button = Util.GetComponent<UIButton>(goUnlock);
			// 夢幻エピソードタイプアイコンへの反映
			var typeicon = Prirerex.Util.FindAndGetComponent<EpisodeTypeIcon>(goUnlock, "sprite_terms");
			typeicon.SetEpisodeType(skitEpisodeInfo.episodeType);
			editor_title_label.text = skitEpisodeInfo.master.episode_name;
			// EventDelegate.Set replaces any earlier handlers, so reusing a row for another
			// episode does not stack click handlers.
			EventDelegate.Set(button.onClick, OnClickPlayButton);
		}

		void OnClickPlayButton()
		{
			var dialog = Prirerex.Util.GetComponentFromParent<PRPrayerDetailDialog>(gameObject, false);
			if( dialog == null)
			{
				return;
			}
			dialog.OnPlaySkitEpisode(skitEpisodeInfo);
		}

		void UpdateLockUI()
		{
			var editor_title_label = Util.FindAndGetComponent<UILabel>(goLock, "label_name");
			// A positive release_dokuro_gold selects info_kioku as the root for the memory piece
			// count and icon. Otherwise info_kioku_event is used, and the other root is hidden.
			var is_dokuro_unlock = skitEpisodeInfo.master.release_dokuro_gold > 0;
			GameObject kioku_or_dokuro = Prirerex.Util.Find(goLock, "info_kioku", true);
			GameObject kioku_or_dokuro_event = Prirerex.Util.Find(goLock, "info_kioku_event", true);
			kioku_or_dokuro.SetActive(is_dokuro_unlock);
			kioku_or_dokuro_event.SetActive(!is_dokuro_unlock);
			GameObject kioku_or_dokuro_root = (is_dokuro_unlock) ? kioku_or_dokuro : kioku_or_dokuro_event;
			var kioku_cnt = Prirerex.Util.FindAndGetComponent<UILabel>(kioku_or_dokuro_root, "label_kioku_cnt");
			var kioku_icon = Prirerex.Util.FindAndGetComponent<KiokuIcon>(kioku_or_dokuro_root, "icon_kioku");
			var button = Util.GetComponent<UIButton>(goLock);
			var type_icon = Prirerex.Util.FindAndGetComponent<EpisodeTypeIcon>(goLock, "sprite_terms");
			type_icon.SetEpisodeType(skitEpisodeInfo.episodeType);

			editor_title_label.text = skitEpisodeInfo.master.episode_name;
			// The count shown is the episode's own memory_piece_num. When that value is 0, both
			// the count and the icon are hidden.
			if( skitEpisodeInfo.master.memory_piece_num > 0)
			{
				kioku_cnt.gameObject.SetActive(true);
				kioku_icon.gameObject.SetActive(true);
				kioku_cnt.text = skitEpisodeInfo.master.memory_piece_num.ToString();
				kioku_icon.SetKiokuIcon(skitEpisodeInfo.master.memory_piece_type);
			}
			else
			{
				kioku_cnt.gameObject.SetActive(false);
				kioku_icon.gameObject.SetActive(false);
			}

			// The dokuro nodes and the gold amount are shown only when the cost is positive. For
			// example, release_dokuro_gold 50 shows "50".
			if( is_dokuro_unlock)
			{
				GameObject dokuroLeftNode = Prirerex.Util.Find(goLock, "info_dokuro", true);
				GameObject dokuroRightNode = Prirerex.Util.Find(goLock, "label_dokuro_cnt", true);
				dokuroLeftNode.SetActive(true);
				dokuroRightNode.SetActive(true);
				var dokuro_cnt = Prirerex.Util.FindAndGetComponent<UILabel>(goLock, "label_dokuro_cnt");
				dokuro_cnt.text = skitEpisodeInfo.master.release_dokuro_gold.ToString();
			}
			else
			{
				GameObject dokuroLeftNode = Prirerex.Util.Find(goLock, "info_dokuro", true);
				GameObject dokuroRightNode = Prirerex.Util.Find(goLock, "label_dokuro_cnt", true);
				dokuroLeftNode.gameObject.SetActive(false);
				dokuroRightNode.gameObject.SetActive(false);
			}

			EventDelegate.Set(button.onClick, OnClickKiokuButton);
		}

		void OnClickKiokuButton()
		{
			var dialog = Prirerex.Util.GetComponentFromParent<PRPrayerDetailDialog>(gameObject, false);
			if( dialog == null)
			{
				return;
			}
			dialog.OnUnlockSkitEpisode(skitEpisodeInfo);
		}

		public SkitEpisodeInfo skitEpisodeInfo{private set; get;}
	}
}
