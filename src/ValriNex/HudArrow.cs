/*
 * A clickable marker that rides along a HudProgressGauge. Each frame, Update places it between the
 * gauge's start and end positions according to gaugePosition, and a click on its child collider is
 * passed to onClick. It can carry a number, an icon and an arbitrary param object. The static
 * factories instantiate the fighter, camera and enemy arrow prefabs by resource path.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex
{
public class HudArrow : MonoBehaviour
{
	public Action<HudArrow> onClick ;
	private Hud.SlotNum slotNum;

	//起点と終点の割合
	public float gaugePosition ;



	private void Awake()
	{
		slotNum = Util.FindAndGetComponent<Hud.SlotNum>(this.gameObject , "Num" , false);

		touchEnabled = true;
		gaugePosition = 0f;

		iconTexture = Util.FindAndGetComponent<CharacterImage>(this.gameObject ,"Icon" , false);

		//プレスイベント開始
		BoxCollider touchCollider = Util.GetCompontInChildren<BoxCollider>(this.gameObject , false);
		if(touchCollider != null)
		{
			// A new UIEventListener is added on the child BoxCollider found; an arrow without one
			// never raises onClick.
			touchCollider.gameObject.AddComponent<UIEventListener>().onClick += OnClickCollider;
		}
	}

	private void Update()
	{
		if(parentGauge == null)
		{
			return;
		}

		// Linear interpolation with the ratio clamped to 0..1: with start (0,0,0) and end
		// (10,0,0), a gaugePosition of 0.3 gives (3,0,0), while 1.5 gives (10,0,0).
		transform.position = parentGauge.startPosition + (parentGauge.endPosition - parentGauge.startPosition) * Util.Clamp(gaugePosition,0f,1f );
	}

	public int StartAtWidgetDepth(int depth)
	{
		// The object is left active afterwards, even if it was inactive before the call.
		this.gameObject.SetActive(false);
		int bottom = PanelUtil.SetStartAtWidgetDepth(this.gameObject , depth);
		this.gameObject.SetActive(true);

		return bottom;

	}

	public void SetNumber(int n)
	{
		if(slotNum != null)
		{
			slotNum.SetNumber(n);
		}
	}


	public void MoveForward()
	{
		if(parentGauge == null)
		{
			return;
		}

		parentGauge.MoveForward(this);
	}


	//アイコンテクスチャー
	public CharacterImage iconTexture { get; private set; }

	//親になっているゲージ
	public HudProgressGauge parentGauge { get; set; }

	//矢印の中にあるUserData
	public System.Object param { get; set; }

	public T GetParam<T>(bool force = true) where T : class
	{
		// With force false, a mismatched or null param yields null without logging; with force
		// true, Log.Assert reports it and the same cast result is still returned.
		if(!force)
		{
			return param as T;
		}
		Log.Assert(!((param as T) == null) , "paramをT:{0}型にキャストできません。" , typeof(T));
		return param as T ;
	}

	public float GetGuagePosition()
	{
		return gaugePosition;
	}

	public void SetGaugePosition(float pos)
	{
		gaugePosition = pos;
	}

	public bool touchEnabled { get; private set; }

	private void OnClickCollider(GameObject go)
	{
		if(!touchEnabled)
		{
			return;
		}

		if(this.onClick != null)
		{
			this.onClick(this);
		}
	}

	public static HudArrow MakeFighterArrow()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/FighterArrow");
		return Util.GetComponent<HudArrow>(go);
	}

	public static HudArrow MakeCameraArrow()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/CameraArrow");
		return Util.GetComponent<HudArrow>(go);
	}

	public static HudArrow MakeEnemyArrow()
	{
		GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/EnemyArrow");
		return Util.GetComponent<HudArrow>(go);
	}
}

}
