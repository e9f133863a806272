/*
 * Holds shared gizmo settings: an on/off switch that components apply from their Awake, a clamped
 * global scale, fixed half-transparent colors, and a helper that sets the enabled flag on gizmo
 * components found in loaded scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ValriNex;

namespace ValriNex {
public static class GizmoUtil {

	/// <summary>
	/// The getter returns false and the setter discards its value, so SetEnable turns off every
	/// component passed to it.
	/// </summary>
	public static bool useGizmo {
		set {
		}
		get {
			return false;
		}
	}

	public static void SetEnable(MonoBehaviour behaviour) {
		behaviour.enabled = useGizmo;
	}

	private const string ScaleKey = "WayGizmoSettingScale";

	/// <summary>
	/// mScale starts at -1 as an unset mark, so the first read yields 1.0; writes below 0.01 are
	/// raised, e.g. setting 0.005 stores 0.01.
	/// </summary>
	public static float scale {
		get {
			if (mScale < 0) {
				mScale = 1.0f;
			}
			return mScale;
		}
		set {
			mScale = value;
			if (mScale < 0.010f) {
				mScale = 0.010f;
			}
		}
	}

	private static bool mUseGizmo = true;

	private static float mScale = -1f;

	//エラー確認用
	public static Color errorColor {
		get {
			return new Color(1f, 0f, 0f, 0.5f);
		}
	}

	public static Color stageWayPointGizmoColor {
		get {
			return new Color(1f, 1f, 0f, 0.5f);
		}
	}

	public static Color wayPointGizmoColor {
		get {
			return new Color(1f, 0f, 1f, 0.5f);

		}
	}

	/// <summary>
	/// Gathers the listed gizmo types with FindObjectsOfType and sets each one's enabled flag to
	/// flg.
	/// </summary>
	private static void SetGizmoEnable(bool flg) {
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		list.AddRange(UnityEngine.Object.FindObjectsOfType<PlaneGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<ValriNex.Debug.CameraFollowAreaGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<CameraPathPointGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<CameraProjectionGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<StageWayPointGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<WayGroupGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<WayPointGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<BoxCollider2DGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<CubeGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<GridGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<PlaneGizmo>());
		list.AddRange(UnityEngine.Object.FindObjectsOfType<Prirerex.DebugLayoutGizmo>());
		list.ForEach(delegate (MonoBehaviour _b) {
			_b.enabled = flg;
		});
	}
}
}
