using UnityEngine;

using Prirerex;

/// <summary>
/// Starts the spirit startPosDiff below where it was placed, stores that spot as the target and
/// spawns its trail.
/// </summary>
public class UruControllerSprit : MonoBehaviour {

	public float moveSpeed = 1f;
	public Vector3 startPosDiff = new Vector3(0f, 0.1f, 0f);

	public GameObject traiPrefab;

	// 移動先
	Vector3 posTarget;

	// 現在の加速度
	[HideInInspector] public float angerVel;

	// 現在の加速度
	[HideInInspector] public Vector2 nowVel;

	// 現在のスピード
	float nowSpeed;

	// 軌跡オブジェクト
	GameObject objTrail;

	// Use this for initialization
	void Start () {
		// 移動先を保存
		posTarget = transform.position;

		// 開始位置を補正
		transform.position -= startPosDiff;

		// 現在のスピードを保存
		nowSpeed = moveSpeed;

		// 軌跡を作成
		objTrail = (GameObject)GameObject.Instantiate(traiPrefab, transform.position, Quaternion.identity);
		// The trail is handed this object by message, so the trail prefab needs a SetObjPearent
		// receiver.
		objTrail.SendMessage("SetObjPearent", gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		UruMove ();
	}

	void UruMove(){
	}
}
