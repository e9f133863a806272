/*
 * Builds a character from its child objects. Awake finds the Figure and Body children, the ground
 * check, the weapon, the receivers and the controllers, and caches them. It also measures the
 * figure's extent around the body. Movement, attack, jump and damage commands pass to
 * FigureActionController, and FigureEffectController also handles start, end and damage. Death and
 * water notifications from the action controller are re-raised as this class's own events, and
 * bullet, magic and beam events are raised through the public Invoke methods. Facing, alpha and
 * the attached accessory are kept in step across body, accessory, UI and FacingRotation children.
 * MatchBodyPosition runs before animation, hinge and facing changes so that the figure transform
 * sits on the body.
 */
namespace ValriNex
{
	using Prirerex;

	using UnityEngine;



	public abstract class Figure : StageItem, IPlugConnectable
	{
		public event System.Action<Vector2, Vector2> onSpawnBullet;
		public event System.Action<Figure> onSpawnMagic;
		public event System.Action onSpawnBeam;

		public event System.Action onDeadStart;

		public event System.Action onDeadEnd;

		
		public event System.Action onWaterBottom;
		public event System.Action<bool> onEnterWater;

		/// <summary>
		/// Every FacingRotation under this object, inactive ones included, collected once in Awake;
		/// SetFacing passes each facing change to all of them.
		/// </summary>
		FacingRotation[] facingRotations;
		private HingeJoint2D hingeJoint2D;


		private Accessory accessory;
		private AccessoryEnable accessoryEnable;



		private FigureBody figureBody;


		private Rigidbody2D mFigureRigidbody2D;

		/// <summary>
		/// Current transparency, 1 after Awake; kept here so an accessory attached later by
		/// SetAccessory starts at the same alpha as the body.
		/// </summary>
		float mAlpha;

		protected Figure()
		{

		}
		
		protected virtual void Awake()
		{
		    this.mAlpha = 1f;
	
		    this.goFigure = Util.Find(this.gameObject, "Figure");
			this.figureTransform = this.goFigure.transform;

			// figureがワールドにおいて、この位置ならかならずおなじだと言い切ってよい
			this.figureBody = Util.FindAndGetComponent<FigureBody>(this.gameObject, "Body");


			// Rigidbody of the Figure child, exposed through figureRigidbody2D; its collision mode
			// is switched to Continuous further down in Awake.
			this.mFigureRigidbody2D = goFigure.rigidbody2D;

		    this.bodyTransform = Util.Find(this.goFigure, "Body").transform;

			this.featureReceivers = Util.GetComponent<FeatureReceivers>(this.gameObject);
			// Initialized before any receiver is read; later lines in Awake use receiverTop and
			// receiverBase, and GetPivotPosition uses receiverHead.
			this.featureReceivers.Initialize();

			this.figureUI = FigureUI.Make(this.featureReceivers.receiverTop.gameObject);

		    this.groundCheck = Util.FindAndGetComponent<GroundCheck>(this.goFigure, "GroundCheck");

		    this.animatorPlayer = Util.AddComponentIfNotExist<AnimatorPlayer>(this.goFigure);
		    // AnimatePhysics advances the animator in step with the physics update, so animated
		    // positions line up with the rigidbody.
		    this.animatorPlayer.animator.updateMode = AnimatorUpdateMode.AnimatePhysics;

		    this.weakPoint = Util.FindAndGetComponent<StageItemWeakPoint>(this.goFigure, "FigureWeakPoint");
		    this.groundHit = Util.FindAndGetComponent<FigureGroundHit>(this.goFigure, "GroundHit");

		    // Starts facing right. SetFacing toggles the x scale on each change from here, so the
		    // prefab's own scale stands for the right-facing pose.
		    this.facing = Facing.R;

			this.accessoryEnable = Util.GetComponent<AccessoryEnable>(this.goFigure);

			// May be null; the null check below and the one in ClearHingeJoint let figures without
			// a hinge work.
			this.hingeJoint2D = Util.GetComponent<HingeJoint2D>(this.goFigure, false);

			this.figureActionController = Util.GetComponent<FigureActionController>(this.gameObject);

			// Death and water events from the action controller are re-raised as this Figure's own
			// events by the private relay methods at the end of the class.
			this.figureActionController.onDeadEnd += OnDeadEnd;
			this.figureActionController.onDeadStart += OnDeadStart;

			this.figureActionController.onWaterBottom += OnWaterBttom;
			this.figureActionController.onEnterWater += OnEnterWater;

			this.figureEffectController = Util.GetComponent<FigureEffectController>(this.gameObject);

			this.blobShadow = Util.FindAndGetComponent<BlobShadow>(this.gameObject, "Shadow");



			this.figureWeapon = Util.FindAndGetComponent<FigureWeapon>(this.gameObject, "FigureWeapon");
			// Null when the weapon is not a FigureBulletWeapon, because the as cast yields null.
			this.figureBulletWeapon = this.figureWeapon as FigureBulletWeapon;


			this.figureAnimationEvent = Util.GetComponent<FigureAnimatorEvent>(this.goFigure);

			this.pinsTransform = this.featureReceivers.receiverBase.transform;
			this.centerTransform = Util.Find(this.goFigure, "PointCenter").transform;

			this.facingRotations = this.gameObject.GetComponentsInChildren<FacingRotation>(true);

			this.figureRigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

			if (this.hingeJoint2D != null) {
				this.hingeJoint2D.enabled = false;
			}


			// A default Bounds is centred at the origin with zero size, so the result always
			// contains (0,0), the body position itself. Each visited object adds its offset from
			// the body, and the weapon's own object is left out. Example: objects at body+(1,2)
			// and body+(-0.5,0) give min (-0.5,0,0) and max (1,2,0).
			Bounds bounds = new Bounds();

			GameObjectEnumrate ge = new GameObjectEnumrate();
			ge.Preorder(this.gameObject, true, (p) => {

				if (this.figureWeapon == null || p != this.figureWeapon.gameObject) {
					// The world-space offset is cut down to x and y, so z differences between
					// children do not widen the bounds.
					Vector2 q = p.transform.position - this.figureBody.transform.position;
					bounds.Encapsulate(q);
				}
				return GameObjectEnumrate.Status.Push;
			});

			this.initialBoundsFromBodyPosition = bounds;
		}


		public virtual void MoveStart()
		{
			// The action controller starts before the effect controller; MoveEnd stops them in the
			// reverse order.
			this.figureActionController.MoveStart();
			this.figureEffectController.MoveStart();

			this.isMoveStarted = true;
		}

		public virtual void MoveEnd()
		{
			this.figureEffectController.MoveEnd();
			this.figureActionController.MoveEnd();

			// Turns this component off; MoveStart does not turn it back on.
			this.enabled = false;

			this.isMoveStarted = false;
		}

		public bool isMoveStarted
		{
			get;
			private set;
		}


		// 攻撃命令
		public void Attack(AttackActionInfo info)
		{
			this.figureActionController.Attack(info);
		}

		public bool attackExecutable
		{
			get
			{
				return this.figureActionController.attackExecutable;
			}
		}



		// はねる
		public bool Jump(Vector2 velocity)
		{
			return this.figureActionController.Jump(velocity);
		}

		// ダメージを受ける
		public void Damage(DamageActionInfo info)
		{
			// Kneeling is only switched on here, never cleared, so a figure already kneeling stays
			// kneeling after a hit whose info has kneeling false.
			if (info.kneeling) {
				this.kneeling = info.kneeling;
			}

			// Effects are applied before the action controller handles the hit.
			this.figureEffectController.Damage(info);
			this.figureActionController.Damage(info);
		}


		public void SplashBackEffect(string effectid)
		{
			this.figureEffectController.SplashBackEffect(effectid);
		}







		// FigurecharacterGameObjectに、いろんなコンポーネントがはりついている、それらのヘルパーメソッド群






		public Rigidbody2D figureRigidbody2D
		{
			get
			{
				return this.mFigureRigidbody2D;
			}
		}


		// 左右移動
		public int horizontalMove
		{
			set
			{
				this.figureActionController.horizontalMove = value;
			}
			get
			{
				return this.figureActionController.horizontalMove;
			}
		}

		// 上下移動
		public int verticalMove
		{
			set
			{
				this.figureActionController.verticalMove = value;
			}
			get
			{
				return this.figureActionController.verticalMove;
			}
		}

		// 攻撃ボタンをおしたままにすると、攻撃モーションがpending（待機）される
		public bool attackReady
		{
			get
			{
				return this.figureActionController.attackReady;
			}
			set
			{
				this.figureActionController.attackReady = value;
			}
		}

		// 敵をカーソルでロックオン可能かどうか
		public bool attackWatch
		{
			get
			{
				return this.figureActionController.attackWatch;
			}
			set
			{
				this.figureActionController.attackWatch = value;
			}
		}

		// 魔法の詠唱
		public bool chantMagic
		{
			get
			{
				return this.figureActionController.chantMagic;
			}
			set
			{
				this.figureActionController.chantMagic = value;
			}
		}

		// しゃがむ
		public bool kneeling
		{
			get
			{
				return this.figureActionController.kneeling;
			}
			set
			{
				this.figureActionController.kneeling = value;
			}
		}

		public GameObject goFigure
		{
			get;
			private set;
		}


		public AnimatorPlayer animatorPlayer
		{
			get;
			private set;
		}

		public FigureActionController figureActionController
		{
			get;
			private set;
		}

		public FigureEffectController figureEffectController
		{
			get;
			private set;
		}

		// このFigureには弱点情報が付随している
		public StageItemWeakPoint weakPoint
		{
			get;
			private set;
		}


		// このFigureには、アイテムがアイテムアクションによって付けうるコンポーネントを入れるところを作ってある
		public FeatureReceivers featureReceivers
		{
			get;
			private set;
		}

		// view影
		public BlobShadow blobShadow
		{
			get;
			private set;
		}



		// リソースと呼ばれるもの達は必要な情報をAssetBundleからとり出し作成する
		// それらはデータ記述がかきやすいように、用途ごとに別れている場合がある
		// たとえば武器はソードだろうがアクスだろうがオノだろうが同じものは同じものでまとめてよいし
		// メインウェポンはメインウェポン、バックウェポンはバックウェポンなどだ
		// ゲーム側からは一くくりで扱いたい

		// AccessoryプレハブからAccessoryInfoを作成し、
		// ゲームで利用されるAccessoryのデータを作成する
		// Prefabの仕様が決まったらこちらも修正しないといけない
		// 基本的にPrefabに住む内部のスクリプトに依存するため
		// AccessoryとしてAccessory.prefabに入っていたら、それらは同じコードにはいる


		public FigureAnimatorEvent figureAnimationEvent
		{
			get;
			private set;
		}

		public float alpha
		{
			get
			{
				return this.mAlpha;
			}
			set
			{
				this.mAlpha = value;
				// The value goes straight to the body and to the current accessory; an accessory
				// set later picks it up from mAlpha in SetAccessory.
				this.figureBody.alpha = value;

				if (this.accessory != null) {
					this.accessory.alpha = value;
				}
			}
		}

		public FigureWeapon figureWeapon
		{
			get;
			private set;
		}

		public FigureBulletWeapon figureBulletWeapon
		{
			get;
			private set;
		}







		// speicalでもPlugParameterみたいに継承調べて外部からオブジェクトはりつければいいかな？

		// でも武器入れ替えするから結局同じことやっとけばいいのでは？
		// というか、recieverに入れとけば武器差し替え関係なく　見た目はつくと思う

		// 流し込む情報はモデルが持っているから取得方式で吸い出しもできる　　問題なし

		public void SetAccessory(Accessory acc)
		{
			// Setting the same accessory again, including null over null, does nothing, which also
			// keeps the current one from being destroyed below.
			if (this.accessory == acc) {
				return;
			}

			// 変更のパターンとしてnulにしたいパターンと別のにするパターンがある

			if (this.accessory != null) {
				// リソースから取り出し使っていたいわゆるプレハブインスタンスだからなーんも考えず削除する
				Object.Destroy(this.accessory.gameObject);
				// The previous accessory's GameObject is destroyed rather than detached, so a
				// replaced accessory must not be used again.
				this.accessory = null;
			}

			if (acc != null) {
				// The new accessory stays inactive while it is reparented, constrained and given
				// its facing, and is activated only at the end.
				acc.gameObject.SetActive(false);
			}

			this.accessory = acc;
			if (this.accessory != null) {
				this.accessory.alpha = this.mAlpha;
			}


			// AccessoryEnable is told about every change, including removal to null, before the
			// early return.
			this.accessoryEnable.SetAccessory(this.accessory);

			if (this.accessory == null) {
				return;
			}

			// The accessory is reparented under the figure's root object, then constrained to
			// goFigure and given the current facing, so it matches a figure that has already
			// turned.
			Util.AddChildKeepLocalParam(this.gameObject, acc.gameObject);

			this.accessory.SetConstraint(this.goFigure);

			this.accessory.facing = this.facing;

			acc.gameObject.SetActive(true);
		}


		public void PlayAnimation(string state)
		{
			// 強制的にAnimationStateを停止しBodyをModelに一致させAnimationStateを再生させる
			this.MatchBodyPosition();

			this.animatorPlayer.playStateName = state;
			this.animatorPlayer.Play();
		}

		// スプライトを描画するオブジェクト。スプライトのみの位置をきめるためだけのオブジェクト
		public Transform bodyTransform
		{
			get;
			private set;
		}

		public Transform figureTransform
		{
			get;
			private set;
		}

		public Transform centerTransform
		{
			get;
			private set;
		}

		public override Vector2 bodyPosition
		{
			get
			{
				return this.bodyTransform.position;
			}
			set
			{
				// Only x and y are replaced; the body keeps its z, which the Vector2 value alone
				// would not carry.
				this.bodyTransform.position = new Vector3(value.x, value.y, this.bodyTransform.position.z);
			}
		}

		public Vector2 weaponPosition
		{
			get
			{
				// Reading this needs a FigureWeapon child; the assert states that precondition.
				Prirerex.Log.Assert(this.figureWeapon != null, "figureWeaponがnull");

				// x, yぞれぞれベクトルで最大値がある肯定をすると、その最改地点をポイントという
				return this.figureWeapon.transform.position;
			}
		}

		// 武器の当たり判定とコライダーの当たり判定の重なり具合
		// 武器にコライダーがある前提だからFigureWeaponに移動するかも
		public float WeakpointMagnitude(BoxCollider2D other)
		{
			// Delegates to ColliderUtil with the weapon's box collider; there is no null check
			// here, so the weapon must exist.
			return ColliderUtil.StickyMagnitude(this.figureWeapon.boxCollider2D, other, 0f);
		}

		// 左右
		public Facing facing
		{
			get;
			private set;
		}

		// 地面についているかどうか
		public bool grounded
		{
			get
			{
				return this.groundCheck.grounded;
			}
		}

		// 地面チェック
		public GroundCheck groundCheck
		{
			get;
			private set;
		}

		// 地表ヒット部分
		public FigureGroundHit groundHit
		{
			get;
			private set;
		}

		public Transform pinsTransform
		{
			get;
			set;
		}

		// 細かい物理結合をする場合に使う
		// hingejointにrb2dを結合させる
		// コンポーネントが有効になる
		public void ConnectHingeJoint(Rigidbody2D rigidbody2d)
		{
			// Only figures with a HingeJoint2D may be connected; the assert states this
			// precondition.
			Prirerex.Log.Assert(this.hingeJoint2D != null);


			// Body and figure are aligned first, so the anchor conversion below uses the figure's
			// settled position.
			MatchBodyPosition();


			// The joint's anchor is converted from the hinge's local space into the connected
			// body's local space. Its x is then forced to 0, so the connection point lies on that
			// body's local vertical axis. Example: an anchor that maps to (0.3, -1.2) becomes (0,
			// -1.2).
			Vector2 pi = Util.LocalToLocal(this.hingeJoint2D.transform, this.hingeJoint2D.anchor, rigidbody2d.transform);
			pi.x = 0f;
			this.hingeJoint2D.connectedAnchor = pi;
			// The joint is enabled and connected last, after the anchor is in place.
			this.hingeJoint2D.enabled = true;
			this.hingeJoint2D.connectedBody = rigidbody2d;
		}

		// hingejointもrb2dとの結合を外す
		// コンポーネントも無効化する
		public void ClearHingeJoint()
		{
			// Figures without a hinge just return, unlike ConnectHingeJoint, which asserts.
			if (this.hingeJoint2D == null) {
				return;
			}
			
			MatchBodyPosition();

			this.hingeJoint2D.enabled = false;

			this.hingeJoint2D.connectedBody = null;
		}



		public void MatchBodyPosition()
		{
			// The body is a descendant of the figure transform, so moving the parent to the body's
			// world position drags the body along. The body is therefore put back at the same
			// world position. The net effect moves the figure origin onto the body without moving
			// the body. Example: figure at (0,0) and body at (2,1) end with both at (2,1).
			Vector3 pos = this.bodyTransform.position;
			this.figureTransform.position = pos;
			this.bodyTransform.position = pos;
		}





		public bool isFixedFacing
		{
			get;
			private set;
		}


		public void SetFixedFacing(bool flg, Facing f)
		{
			// When locking, the lock is cleared first so that SetFacing is not rejected, then set
			// again. Example: locked to L, SetFixedFacing(true, R) unlocks, turns to R and locks.
			// Unlocking leaves the current facing as it is.
			if (flg) {
				this.isFixedFacing = false;
				this.SetFacing(f);
				this.isFixedFacing = flg;
			} else {
				this.isFixedFacing = false;
			}
		}

		public void SetFacing(Facing f)
		{
			// Returns when already facing f or while the facing is locked. Every accepted change
			// toggles the sign of the x scale once, which keeps scale and facing in step.
			if (f == this.facing || isFixedFacing) {
				return;
			}

			// Negating the scale mirrors children about the figure origin, so the origin is put on
			// the body first and the body does not jump sideways.
			MatchBodyPosition();

			this.facing = f;

			Vector3 scal = this.figureTransform.localScale;
			scal.x *= -1f;
			this.figureTransform.localScale = scal;

			this.figureUI.facing = f;

			// Each FacingRotation, the UI and any accessory receive the same facing.
			System.Array.ForEach(this.facingRotations, _r => {
				_r.SetFacing(f);
			});

			if (this.accessory != null) {
				this.accessory.facing = f;
			}
		}


		// デバッグのみ
		public FigureUI figureUI
		{
			get;
			private set;
		}

		// プラグに、このクラスはどうやってつける？
		public PlugConnection plugConnection
		{
			get;
			set;
		}


		// こんな位置に注目して狙って欲しい、こんな位置からショットを打って下さい
		// などなど
		public Vector2 GetPivotPosition(FigurePivot type)
		{
			Vector2 pos;

			// Head pivots use the head receiver's position; HeadUpper and HeadLower shift it by
			// half the collider height, taken without the transform's scale. Example: head at y=3
			// with size.y 0.8 gives 3.4 and 2.6.
			switch(type) {
			case FigurePivot.Origin:
				pos = this.bodyPosition;
				break;


			case FigurePivot.Center:
				pos = this.centerTransform.position;
				break;


			case FigurePivot.HeadCenter:
				pos = this.featureReceivers.receiverHead.transform.position;
				break;

			case FigurePivot.HeadUpper:
				pos = this.featureReceivers.receiverHead.transform.position;
				pos.y += this.featureReceivers.receiverHead.boxCollider2D.size.y * 0.5f;
				break;

			case FigurePivot.HeadLower:
				pos = this.featureReceivers.receiverHead.transform.position;
				pos.y -= this.featureReceivers.receiverHead.boxCollider2D.size.y * 0.5f;
				break;

			default:
				// An unknown value is logged and returns Vector2.zero, the world origin rather
				// than a point on the figure.
				Prirerex.Log.Error("Unknown Type:{0}", type);
				return Vector2.zero;
			}

			return pos;
		}


		// 攻撃イベントを捉える用
		public virtual void InvokeSpawnMagic(Figure target)
		{
			// Raised only when a listener is attached; with none the call does nothing. The same
			// holds for the bullet and beam methods below.
			if (this.onSpawnMagic != null) {
				this.onSpawnMagic(target);
			}
		}

		// 攻撃イベントを捉える用
		// velocityが指定できるのはDirectionShotがよく知っているから　いきなりそ事ができてなんか美味しくて気持ち悪いかも
		// とりあえず口当違いになって汚いから、FigureUnit側から攻撃オブジェクト作ってZappingにまかせるように
		// というかボディをこっち持ってきて　レッグ 本体、ウエストとか　アタマをすべてIFigureにして
		// 汎用的なレイアウト可能にしたい

		// たとえば、クローンは全体が1,2位体でアタマが増えていうまで手が伸びる
		// のであればfigureUnitのクラスはたくさんある
		// figureUnit1, figureUnit2...
		// んで、何か特殊機能が必要となればBody、Head、Arm、Legはかってに追加しちゃって
		// Armの新規生成をトリガーにFigureUnitに腕のパーツがくっつくとか
		public virtual void InvokeSpawnBullet(Vector2 pos, Vector2 velocity)
		{
			// Position and velocity pass unchanged to listeners.
			if (this.onSpawnBullet != null) {
				this.onSpawnBullet(pos, velocity);
			}
		}

		public virtual void InokeSpawnBeam(){
			if (this.onSpawnBeam != null) {
				this.onSpawnBeam();
			}
		}



		public Bounds initialBoundsFromBodyPosition {
			get;
			private set;
		}





		/// <summary>
		/// Private relays subscribed in Awake; they re-raise the action controller's death events
		/// to listeners of this Figure.
		/// </summary>
		private void OnDeadStart()
		{
			if (this.onDeadStart != null) {
				this.onDeadStart();
			}
		}

		private void OnDeadEnd()
		{
			if (this.onDeadEnd != null) {
				this.onDeadEnd();
			}
		}
		
		
		/// <summary>
		/// Water relays subscribed in Awake, re-raising the bottom and enter or exit notifications.
		/// </summary>
		private void OnWaterBttom()
		{
			if (this.onWaterBottom != null) {
				this.onWaterBottom();
			}
		}

		private void OnEnterWater(bool flg)
		{
			if (this.onEnterWater != null) {
				this.onEnterWater(flg);
			}
		}
	}
}
