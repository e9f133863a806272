/*
 * Awake caches the name label and the type icon from named children, and UpdateInfo fills them
 * from an episode, so Awake must run before UpdateInfo.
 */
using UnityEngine;

namespace Game
{
	public class EpisodeUnlockEpisode : MonoBehaviour
	{
		UILabel labelName;
		EpisodeTypeIcon episodeTypeIcon;

		void Awake()
		{
			labelName = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_name");
			episodeTypeIcon = Prirerex.Util.FindAndGetComponent<EpisodeTypeIcon>(gameObject, "sprite_terms");
		}

		public void UpdateInfo(SkitEpisodeInfo episode)
		{
			labelName.text = episode.master.episode_name;
			episodeTypeIcon.SetEpisodeType(episode.episodeType);
		}
	}
}
