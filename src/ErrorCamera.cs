/*
 * A MonoBehaviour whose Start and Update hooks both do nothing.
 */
using UnityEngine;

public class ErrorCamera : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
