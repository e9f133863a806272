/*
 * Loads the episode CSV into PRDefEpisode once, through one shared static asset holder. Later
 * Initialize calls run their callback at once, until Clear resets the loaded flag.
 */
using UnityEngine;
using System;

namespace Game {
	public static class PREpisodeUtil {
		public static Prirerex.AssetHolder assetHolder {
			get;
			private set;
		}

		private static bool alreadyLoaded;

		static PREpisodeUtil() {
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
		}

		public static void Clear() {
			alreadyLoaded = false;
			assetHolder.Clear();
		}

		public static void Initialize(Action end)  {
			if (alreadyLoaded) {
				if (end != null) {
					end();
				}
				return;
			}
			assetHolder.Clear();
			assetHolder.AddLoadAsset(PRDefEpisode.Path);
			assetHolder.StartLoadAsset(() => {
				// The holder is cleared right after parsing, because PRDefEpisode keeps its own
				// rows and no longer needs the raw text.
				alreadyLoaded = true;
				PRDefEpisode.Initialize(assetHolder);
				assetHolder.Clear();
				if (end != null) {
					end();
				}
			});
		}
	}
}
