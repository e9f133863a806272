/*
 * Moves a chain of sprite objects one after another along a route of cubic Bezier segments, fading
 * them in and out near the ends. Route points are the children of routePositions, each holding two
 * anchor children, and they are read once on first use. Start makes the container hold exactly
 * hierLength children and caches their renderers, colours and per-object alpha. Each Update maps
 * elapsed time to a 0-to-1 route position, and each following object sits gapDistance behind the
 * one before it. Gizmos draw the route and anchors once setup has run.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HMHierographController : MonoBehaviour {
	public int				hierLength = 10;
	/// <summary>
	/// Route-position offset between neighbouring objects: with 0.01 and moveTime 5, each object
	/// trails the previous one by 0.05 seconds.
	/// </summary>
	public float			gapDistance = 0.01f;	// in 0 to 1
	public float			moveTime = 5.0f;
	public GameObject		objHierograph;
	public GameObject		routePositions;
	public GameObject		objsContainer;
	public float			startDelay  = 3f;

	public bool				loop = true;
	/// <summary>
	/// When loop is set, the cycle restarts this many seconds after startTime. If this is shorter
	/// than moveTime, objects jump back before reaching the end.
	/// </summary>
	public float			reStartTime = 10.0f;
	public bool				fadeInOut = true;
	public AnimationCurve	alphaCurve;
	/// <summary>
	/// Fraction of the route at each end over which alpha ramps, so 0.1 gives full opacity from 0.1
	/// to 0.9.
	/// </summary>
	public float			fadeLength  = 0.1f;
	
	public bool			gizmoDraw;
	public float		boxSize = 0.5f;
	public int			LinePartitions = 5;

	private float			startTime;
	private float			nowTime;

	private GameObject[]	objHier;

	/// <summary>
	/// One route point with two anchors: anchor1T shapes the curve arriving at this point and
	/// anchor2T the curve leaving it.
	/// </summary>
	public class PointParam {
		public Transform	posT;
		public Transform	anchor1T;
		public Transform	anchor2T;
		public Vector3		anc1PrevPos;
		public Vector3		anc2PrevPos;
		public bool			mirrorEdit = true;
	}

	private	int				routeCount;
	private	SpriteRenderer[] sprRenderer;
	private	Color[]			baseColor;
	private	float[]			baseAlpha;
	private	Vector3			gizmoBoxScale;
	private bool			setup;

	private PointParam[]	routePoint;

	void Start() {
		startTime = Time.time + startDelay;
		
		getRoutePosition();

		// Clones missing objects at the first route point. It destroys extra children from index 0
		// at once, so the GetChild indexes below already see the trimmed list.
		int objsChildCount = objsContainer.transform.childCount;
		if(objsChildCount < hierLength){
			for(int i=0; i<(hierLength-objsChildCount); i++){
				GameObject go = (GameObject)Instantiate(objHierograph, routePoint[0].posT.position, Quaternion.identity);
				go.transform.parent = objsContainer.transform;
			}
		} else if(objsChildCount > hierLength){
			int cnt = objsChildCount-hierLength;
			while(cnt > 0){
				DestroyImmediate(objsContainer.transform.GetChild(0).gameObject);
				if(--cnt <= 0) break;
			}
		}
		objHier = new GameObject[hierLength];
		
		// Index 0 leads the chain.
		for(int i=0; i<objHier.Length; i++){
			objHier[i] = objsContainer.transform.GetChild(i).gameObject;
		}
		
		sprRenderer = new SpriteRenderer[objHier.Length];
		baseColor = new Color[objHier.Length];
		baseAlpha = new float[objHier.Length];
		for(int i=0; i<objHier.Length; i++){
			sprRenderer[i] = objHier[i].GetComponent<SpriteRenderer>();
			baseColor[i] = sprRenderer[i].color;
			// Samples alphaCurve at i/hierLength. With 10 objects that gives 0, 0.1 … 0.9, so the
			// curve's value at 1 is never used.
			baseAlpha[i] = alphaCurve.Evaluate((float)i/(float)objHier.Length);
		} 
	}

	void Update() {
		getRoutePosition();

		// Objects stay where they are until startDelay has passed.
		if(startTime < Time.time) {
			nowTime = Time.time - startTime;
			float moveVal = nowTime / moveTime;
			
			for(int i=0; i<objHier.Length; i++){
				// Object i sits at nowTime/moveTime − i·gapDistance. After 2.5 s with moveTime 5,
				// object 0 is at 0.5 and object 3 at 0.47. Negative values clamp to the first
				// point.
				if(i > 0) moveVal -= gapDistance;
				objHier[i].transform.position = getObjPosition(moveVal);

				if(fadeInOut){
					float posAlpha = getFadeAlphaVal(moveVal)*baseAlpha[i];
					sprRenderer[i].color = new Color(baseColor[i].r, baseColor[i].g, baseColor[i].b, posAlpha);
				}
			}
			
			if(loop){
				if(Time.time >= startTime+reStartTime){
					startTime = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Only the first call builds the route. Later moves of point transforms still show, because
	/// positions are read each frame, but added or removed children are not picked up.
	/// </summary>
	void getRoutePosition () {
		if(!setup){
			RoutePointSetup();
			setup = true;
		}
	}

	/// <summary>
	/// Each route child needs at least two children: the first becomes anchor1T and the second
	/// anchor2T.
	/// </summary>
	void RoutePointSetup () {
		routeCount = routePositions.transform.childCount;
		
		routePoint = new PointParam[routeCount];
		
		for(int i=0; i<routePoint.Length; i++) {
			routePoint[i] = new PointParam ();
			routePoint[i].posT = routePositions.transform.GetChild(i).transform;
			
			routePoint[i].anchor1T = routePoint[i].posT.GetChild(0).transform;
			routePoint[i].anchor2T = routePoint[i].posT.GetChild(1).transform;
			
			routePoint[i].anc1PrevPos = routePoint[i].anchor1T.position;
			routePoint[i].anc2PrevPos = routePoint[i].anchor2T.position;
		}
	}

	/// <summary>
	/// Clamps to 0..1 and ramps linearly. With fadeLength 0.1, position 0.05 gives 0.5, 0.95 gives
	/// 0.5, and 1 gives 0.
	/// </summary>
	float getFadeAlphaVal (float nPos) {
		if(nPos < 0.0f) nPos = 0.0f;
		else if(nPos > 1.0f)	nPos = 1.0f;

		float fadeAlpha;
		if(nPos < fadeLength) {
			fadeAlpha = nPos/fadeLength;
		} else if(nPos > (1-fadeLength)) {
			if(nPos < 1.0f) fadeAlpha = (1-nPos)/fadeLength;
			else fadeAlpha = 0.0f;

		} else {
			fadeAlpha = 1.0f;
		}
		return fadeAlpha;
	}

	Vector3 getObjPosition (float nPos)	 {
		if(nPos < 0.0f) nPos = 0.0f;
		else if(nPos > 1.0f)	nPos = 1.0f;

		// Gives each segment an equal share of the 0..1 range whatever its length. With 5 points
		// and nPos 0.6 the value is 2.4, so the code takes segment 2→3 at t 0.4. nPos 1 gives 4
		// and falls to the last point.
		float routeCountNPos = nPos * (routeCount-1);
		int routeLoop = (int)Mathf.Floor(routeCountNPos);
		float posX = routeCountNPos - routeLoop;

		Vector3 position;
		if(routeLoop < routeCount-1) {
			position = getBezierCurvePosition( posX,
			                                  routePoint[routeLoop].posT.position, 
			                                  routePoint[routeLoop].anchor2T.position, 
			                                  routePoint[routeLoop+1].anchor1T.position, 
			                                  routePoint[routeLoop+1].posT.position);	// ｔ，開始点，アンカー１０，アンカー２１，終点
			
		} else {
			position = routePoint[routeCount-1].posT.position;
		}

		return position;
	}

	/// <summary>
	/// Uses de Casteljau steps: three interpolations between the four control points, then two,
	/// then one, give the cubic Bezier point at nPos.
	/// </summary>
	Vector3 getBezierCurvePosition (float nPos, Vector3 pos1, Vector3 anc1, Vector3 anc2, Vector3 pos2) {	// ｔ，開始点，アンカー１０，アンカー２１，終点
		// aポイント
		Vector3 pos1P = getBetween(nPos, pos1, anc1);
		Vector3 jPos = getBetween(nPos, anc1, anc2);
		Vector3 pos2P = getBetween(nPos, anc2, pos2);
		Vector3 pos12P = getBetween(nPos, pos1P, jPos);
		
		// bポイント
		Vector3 pos21P = getBetween(nPos, jPos, pos2P);
		
		// 本位置
		Vector3 pos3P = getBetween(nPos, pos12P, pos21P);
		return pos3P;
	}

	Vector3 getBetween(float nPos, Vector3 pos1, Vector3 pos2) {
		// Not clamped, so nPos outside 0..1 extrapolates along the line.
		Vector3 nextPos = pos1 + (pos2-pos1)*nPos;
		return nextPos;
	}

	void OnDrawGizmos () {
		// Draws nothing until setup has filled routePoint. The first point is yellow, the last
		// cyan and the rest blue.
		if(gizmoDraw && setup){
			gizmoBoxScale = new Vector3(boxSize, boxSize, boxSize);

			for(int i=0; i<routePoint.Length; i++) {
				if(i == 0) Gizmos.color = Color.yellow;
				else if(i >= routePoint.Length-1) Gizmos.color = Color.cyan;
				else Gizmos.color = Color.blue;
				
				Gizmos.DrawWireCube (routePoint[i].posT.position, gizmoBoxScale);
				Gizmos.color = new Color(0.5f, 0, 1, 0.5f);
				
				if(i <= routePoint.Length-2) {
					// 変曲点間の曲線
					for(int j=0; j<LinePartitions+1; j++) {
						float pos = j / (LinePartitions+1.0f);
						Vector3 pos1 = getBezierCurvePosition(pos, 
						                                      routePoint[i].posT.position, 
						                                      routePoint[i].anchor2T.position, 
						                                      routePoint[i+1].anchor1T.position, 
						                                      routePoint[i+1].posT.position);
						
						pos = (j+1) / (LinePartitions+1.0f);
						Vector3 pos2 = getBezierCurvePosition(pos, 
						                                      routePoint[i].posT.position, 
						                                      routePoint[i].anchor2T.position, 
						                                      routePoint[i+1].anchor1T.position, 
						                                      routePoint[i+1].posT.position);

						Gizmos.DrawLine(pos1, pos2);
					}
				}
				
				Gizmos.color = new Color(0.75f, 1, 0, 0.5f);
				// Anchor1 is skipped on the first point and anchor2 on the last, matching the
				// anchors getObjPosition uses.
				if(i != 0) {
					Gizmos.DrawWireCube (routePoint[i].anchor1T.position, gizmoBoxScale);
					Gizmos.DrawLine(routePoint[i].posT.position, routePoint[i].anchor1T.position);
				}
				
				if(i < routePoint.Length-1) {
					Gizmos.DrawWireCube (routePoint[i].anchor2T.position, gizmoBoxScale);
					Gizmos.DrawLine(routePoint[i].posT.position, routePoint[i].anchor2T.position);
					Gizmos.DrawLine(routePoint[i].anchor2T.position, routePoint[i+1].anchor1T.position);
				}
			}
		}
	}

}
