/*
 * Debug control panel that merges on-screen buttons with KeyInput. Held buttons set flags that
 * horizontal, vertical and the similar properties add to the keyboard input. One-shot actions go
 * through KeyPush objects, which Update advances and turns into at most one event per frame.
 * SetKeyType and SetAIMode decide which parts of the panel are shown and which mode button can be
 * used. Option, extend time and rescue are raised straight from their click handlers.
 */
using Prirerex;
using UnityEngine;
using System;

namespace ValriNex
{
public class HudDebugKey : MonoBehaviour
{
	/// <summary>
	/// Held states go in through Press and are read back through push after Update runs.
	/// </summary>
	private KeyPush keyPushReset;
	private KeyPush keyPushAttack;
	private KeyPush keyPushJump;
	private KeyPush keyPushAuto;
	private KeyPush keyPushManual;
	public event System.Action onRescue;

	public event System.Action onReset;
	public event System.Action onOption;
	public event System.Action onAttack;
	public event System.Action onJump;
	public event System.Action onAuto;
	public event System.Action onManual;
	public event System.Action onExtendTime;

	private bool mPressZoomIn;
	private bool mPressLeft;
	private bool mPressRight;
	private bool mPressUp;
	private bool mPressDown;
	private bool mPressAttackReady;

	private UIButton buttonManual;
	private UIButton buttonAuto;

	private AIMode aiMode;
	private DebugKeyType keyType;

	private void Awake()
	{
		keyPushReset = new KeyPush();
		keyPushAttack = new KeyPush();
		keyPushJump = new KeyPush();
		keyPushAuto = new KeyPush();
		keyPushManual = new KeyPush();

		buttonManual = Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonManual");
		buttonAuto = Util.FindAndGetComponent<UIButton>(this.gameObject, "ButtonAuto");

		// onPress reports true on press and false on release, so the flag handlers below track
		// whether each button is held.
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonUp")).onPress += OnPressUp;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonDown")).onPress += OnPressDown;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonLeft")).onPress += OnPressLeft;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonRight")).onPress += OnPressRight;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonZoomIn")).onPress += OnPressZoomIn;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonReset")).onPress += OnPressReset;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonOption")).onClick += OnClickOption;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonAttack")).onPress += OnPressAttack;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonJump")).onPress += OnPressJump;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonAuto")).onPress += OnPressAuto;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonManual")).onPress += OnPressManual;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonAttackReady")).onPress += OnPressAttackReady;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonExtendTime")).onClick += OnClickExtendTime;
		UIEventListener.Get(Util.Find(this.gameObject, "ButtonRescue")).onClick += OnClickRescue;

		// Starting in Auto with everything shown keeps the panel active and hides the manual-only
		// buttons.
		aiMode = AIMode.Auto;
		keyType = DebugKeyType.ShowAll;
		UpdateButtonVisible();
	}

	private void OnDisable()
	{
		// Returns early if Awake has not created the KeyPush objects yet.
		if(keyPushReset == null)
		{
			return;
		}
		keyPushReset.Reset();
		keyPushAttack.Reset();
		keyPushJump.Reset();
		keyPushAuto.Reset();
	}

	private void Update()
	{
		// Attack and jump take the keyboard state each frame, and the on-screen handlers feed the
		// same KeyPush objects.
		keyPushAttack.Press(KeyInput.attack);
		keyPushJump.Press(KeyInput.jump);

		keyPushReset.Update();
		keyPushAttack.Update();
		keyPushJump.Update();
		keyPushAuto.Update();
		keyPushManual.Update();

		// Only the first push in this order is raised in a frame: reset, attack, jump, auto,
		// manual.
		if(keyPushReset.push)
		{
			if(onReset != null)
			{
				onReset();
			}
		}
		else if(keyPushAttack.push)
		{
			if(onAttack != null)
			{
				onAttack();
			}
		}
		else if(keyPushJump.push)
		{
			if(onJump != null)
			{
				onJump();
			}
		}
		else if(keyPushAuto.push)
		{
			if(onAuto != null)
			{
				onAuto();
			}
		}
		else if(keyPushManual.push)
		{
			if(onManual != null)
			{
				onManual();
			}
		}
	}

	public void SetKeyType(DebugKeyType type)
	{
		keyType = type;
		UpdateButtonVisible();
	}

	public void SetAIMode(AIMode aimode)
	{
		aiMode = aimode;
		UpdateButtonVisible();
	}

	private void UpdateButtonVisible()
	{
		// None deactivates the whole panel; ShowOption shows only the Option group, and ShowAll
		// shows both the Option and Button groups.
		this.gameObject.SetActive(keyType != DebugKeyType.None);
		Util.Find(this.gameObject, "Option").SetActive(keyType == DebugKeyType.ShowAll || keyType == DebugKeyType.ShowOption );
		Util.Find(this.gameObject, "Button").SetActive(keyType == DebugKeyType.ShowAll);

		// The button for the current mode is disabled, so only the switch to the other mode can be
		// pressed.
		buttonManual.isEnabled = (aiMode != AIMode.Manual);
		buttonAuto.isEnabled = (aiMode != AIMode.Auto);

		// The direction, attack, attack-ready and jump buttons appear only in Manual mode.
		bool showManual = (aiMode == AIMode.Manual);
		Util.Find(this.gameObject, "ButtonUp").SetActive(showManual);
		Util.Find(this.gameObject, "ButtonDown").SetActive(showManual);
		Util.Find(this.gameObject, "ButtonLeft").SetActive(showManual);
		Util.Find(this.gameObject, "ButtonRight").SetActive(showManual);
		Util.Find(this.gameObject, "ButtonAttack").SetActive(showManual);
		Util.Find(this.gameObject, "ButtonAttackReady").SetActive(showManual);
		Util.Find(this.gameObject, "ButtonJump").SetActive(showManual);
	}

	public int horizontal
	{
		get
		{
			// Buttons and keyboard add up without clamping: left held with KeyInput.horizontal 1
			// gives 0, and right held with 1 gives 2.
			return (mPressLeft ? -1 : 0) + (mPressRight ? 1 : 0) + KeyInput.horizontal;
		}
	}

	public int vertical
	{
		get
		{
			return (mPressUp ? 1 : 0) + (mPressDown ? -1 : 0) + KeyInput.vertical;
		}
	}

	public bool attackReady
	{
		get
		{
			return mPressAttackReady || KeyInput.attackReady;
		}
	}

	public bool fixedHorizontalMoveFacing
	{
		get
		{
			// The down button also counts as fixing the facing direction.
			return mPressDown || KeyInput.fixedHorizontalMoveFacing;
		}
	}

	public bool attackWatch
	{
		get
		{
			// Keyboard only; no on-screen button feeds this.
			return KeyInput.attackWatch;
		}
	}


	public bool zoomIn
	{
		get
		{
			return mPressZoomIn || KeyInput.zoom;
		}
	}

	private void OnPressUp(GameObject go, bool flg)
	{
		mPressUp = flg;
	}

	private void OnPressDown(GameObject go, bool flg)
	{
		mPressDown = flg;
	}

	private void OnPressLeft(GameObject go, bool flg)
	{
		mPressLeft = flg;
	}

	private void OnPressRight(GameObject go, bool flg)
	{
		mPressRight = flg;
	}

	private void OnPressZoomIn(GameObject go, bool flg)
	{
		mPressZoomIn = flg;
	}

	private void OnPressAttackReady(GameObject go, bool flg)
	{
		mPressAttackReady = flg;
	}

	private void OnPressAttack(GameObject go, bool flg)
	{
		keyPushAttack.Press(flg);
	}

	private void OnPressJump(GameObject go, bool flg)
	{
		keyPushJump.Press(flg);
	}

	private void OnPressReset(GameObject go, bool flg)
	{
		keyPushReset.Press(flg);
	}

	private void OnClickOption(GameObject go)
	{
		if(onOption != null)
		{
			onOption();
		}
	}


	private void OnClickExtendTime(GameObject go)
	{
		if(onExtendTime != null)
		{
			onExtendTime();
		}
	}

	private void OnClickRescue(GameObject go)
	{
		if(onRescue != null)
		{
			onRescue();
		}
	}

	private void OnPressManual(GameObject go, bool flg)
	{
		// Presses on the disabled button of the current mode are fed in as not pressed.
		keyPushManual.Press(flg && buttonManual.isEnabled);
	}

	private void OnPressAuto(GameObject go, bool flg)
	{
		keyPushAuto.Press(flg && buttonAuto.isEnabled);
	}

	/// <summary>
	/// Same lookup that Awake uses when wiring each listener.
	/// </summary>
	private UIEventListener GetEventListener(string s)
	{
		return UIEventListener.Get(Util.Find(this.gameObject, s));
	}
}

}
