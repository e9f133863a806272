/*
 * Static holder for the scene's SegmentRoot and HudRoot. Initialize fills them once from a root
 * GameObject, and the controllers then read them through Context.segment and Context.hud.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
	/// <summary>
	/// Context.
	/// </summary>
	public static class Context
	{
		public static SegmentRoot segment{ get; private set; }
		public static HudRoot hud{ get; private set; }

		public static void Initialize(GameObject go)
		{
			// scene
			segment = Util.GetCompontInChildren<SegmentRoot>(go);

			// hud
			var hudRootGo = Util.Find(go, "HudRoot");
			// The HUD root is activated before its component is fetched. The touch cursor then
			// needs the segment's 3D camera, so segment must be resolved first.
			if(hudRootGo != null){
				hudRootGo.SetActive(true);
				hud = Util.GetComponent<HudRoot>(hudRootGo);
			}
			hud.SetActiveObjects();
			hud.touchCursor.SetCamera3D(segment.mainCamera.camera3D);
			hud.touchCursor.SetHudCamera(hud.hudCamera);
		}

		/// <summary>
		/// 演出用にもサウンドを配布
		/// </summary>
		/// <param name="sound">Sound.</param>
		public static void SetSound(SoundMaker sound)
		{
			hud.SetSoundMaker(sound);
		}

		/// <summary>
		/// 解放
		/// </summary>
		public static void Clear()
		{
			// Clear releases only the HUD; the segment and hud references stay set.
			if(hud != null){
				hud.Clear();
			}
		}
	}
}
