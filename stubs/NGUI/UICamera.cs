// Stand-in for NGUI (UICamera): a plain replacement so the game's scripts run outside Unity.
using UnityEngine;

/// <summary>The camera that sends UI events. There is no pointer here: it holds the state of the last
/// event (camera, touch, positions) for the handlers that read it.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>One pointer: where it is, and the objects it pressed and drags.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
		public GameObject dragged;
	}

	public delegate void MoveDelegate(Vector2 delta);

	/// <summary>The camera of the last UI event (the UI camera that woke last).</summary>
	public static Camera currentCamera;

	/// <summary>The pointer of the current UI event.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>Screen position of the last UI event.</summary>
	public static Vector2 lastEventPosition = Vector2.zero;

	/// <summary>World position of the last UI event's hit.</summary>
	public static Vector3 lastWorldPosition = Vector3.zero;

	/// <summary>Called when the mouse moves.</summary>
	public static MoveDelegate onMouseMove;

	void Awake()
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null) currentCamera = cam;
	}
}
