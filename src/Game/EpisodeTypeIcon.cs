/*
 * Shows an episode type as a sprite on this object and hides the whole object for the None type.
 * Each other listed type picks a fixed sprite name, and Prologue and Epilogue share one name.
 */
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(UISprite))]
	public class EpisodeTypeIcon : MonoBehaviour
	{
		public void SetEpisodeType(SkitEpisodeInfo.EpisodeType type)
		{
			if( type == SkitEpisodeInfo.EpisodeType.None)
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
				// The sprite is looked up only on the visible path, so a None call never touches
				// it.
				var sprite = Prirerex.Util.GetComponent<UISprite>(gameObject);
				string spritename = string.Empty;
				switch(type)
				{
					case SkitEpisodeInfo.EpisodeType.Evolution: spritename = "Terms_Evolution"; break;
					case SkitEpisodeInfo.EpisodeType.Event: spritename = "Terms_LimitedQuest"; break;
					case SkitEpisodeInfo.EpisodeType.Sacrifice: spritename = "Terms_Sacrifice"; break;
					case SkitEpisodeInfo.EpisodeType.Sharebed: spritename = "Terms_Chigiri"; break;
					case SkitEpisodeInfo.EpisodeType.Levelup: spritename = "Terms_Level"; break;
					case SkitEpisodeInfo.EpisodeType.Prologue: spritename = "Terms_Toubatu"; break;
					case SkitEpisodeInfo.EpisodeType.Epilogue: spritename = "Terms_Toubatu"; break;
				}
				sprite.spriteName = spritename;
			}
		}
	}
}
