/*
 * Shows how many memory pieces of an episode's required type the player holds, and hides itself
 * when the episode needs none.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class EpisodeUnlockTopItem : MonoBehaviour
	{
		KiokuIcon topKiokuIcon;
		UILabel topKiokuLabel;

		void Awake()
		{
			topKiokuLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_cnt");
			topKiokuIcon = Prirerex.Util.FindAndGetComponent<KiokuIcon>(gameObject, "kioku_icon");
		}

		public void UpdateTopKiokuIcon(SkitEpisodeInfo episode, Dictionary<int, int> memorypiece)
		{
			if( episode.master.memory_piece_num > 0)
			{
				gameObject.SetActive(true);
				topKiokuIcon.SetKiokuIcon(episode.master.memory_piece_type);
				int n;
				// The held-count dictionary is keyed by memory piece type, and a missing key shows
				// 0. For example, a type absent from the dictionary displays "0".
				if( ! memorypiece.TryGetValue(episode.master.memory_piece_type, out n))
				{
					n = 0;
				}
				topKiokuLabel.text = string.Format("{0}", n);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
