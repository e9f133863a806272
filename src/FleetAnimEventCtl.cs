/*
 * Routes animation events from the fleet scene to the condor, the fleet camera shake and the
 * flying ships. Ready subscribes the three handlers. End unsubscribes them and drops the
 * reference, so End has to follow Ready.
 */
using UnityEngine;
using ValriNex;
using System;
using Prirerex;

public class FleetAnimEventCtl : Ctl {
	FleetAnimEvent fleetAnimEvent;

	public override void Ready() {
		fleetAnimEvent = FleetContext.fleetRoot.fleetAnim.fleetAnimEvent;
		fleetAnimEvent.onSetCondorAnimation += OnSetCondorAnimation;
		fleetAnimEvent.onCameraShake += OnCameraShake;
		fleetAnimEvent.onSetShip += OnSetShip;
	}

	public override void Start() {
	}

	public override void End() {
		fleetAnimEvent.onSetCondorAnimation -= OnSetCondorAnimation;
		fleetAnimEvent.onCameraShake -= OnCameraShake;
		fleetAnimEvent.onSetShip -= OnSetShip;
		fleetAnimEvent = null;
	}

	void OnCameraShake() {
		FleetContext.fleetRoot.cameraParent.fleetCamera.StartShakeAnimation();
	}

	void OnSetCondorAnimation(string str) {
		Condor condor = FleetContext.fleetRoot.condorParent.condor;

		// Matching ignores case, so "Flap" and "FLAP" both pick the flap animation. Any other text
		// logs an error and changes nothing.
		switch (str.ToLower()){
			case "wait":
				condor.SetAnimation(Condor.AnimType.Wait);
				break;

			case "flap":
				condor.SetAnimation(Condor.AnimType.Flap);
				break;

			case "leaning":
				condor.SetAnimation(Condor.AnimType.Leaning);
				break;

			default:
				Prirerex.Log.Error("str:{0} wait,flap,leaningのいずれかを指定してください", str);
				return;
		}
	}

	void OnSetShip(int shipnumber, string state) {
		// Ship numbers start at 1, so ship 1 uses index 0. A state other than "alert" or "wait" is
		// ignored.
		Prirerex.Log.Assert(shipnumber >= 1 && shipnumber <= 3, "船番号が異常です shipnumber:{0}", shipnumber);
		if (state == "alert") {
			FleetContext.fleetRoot.flyingShipParents[shipnumber-1].flyingShip.AlertAnimation();
		}
		else if (state == "wait") {
			FleetContext.fleetRoot.flyingShipParents[shipnumber-1].flyingShip.WaitAnimation();
		}
	}
}
