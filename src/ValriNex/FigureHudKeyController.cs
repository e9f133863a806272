/*
 * Drives one Figure from the debug HUD keys between Start and End. Start subscribes to the HUD's
 * attack and jump events and starts a repeat timer, which copies the HUD's axes and attack flags
 * onto the figure on each tick. End undoes both and zeroes movement. Attacks are routed by figure
 * type: fighters and enemies request an AttackInfo from Logic.request and attack only when one is
 * returned.
 */
namespace ValriNex
{
	// HUDのキーに対しFigureをコントロールするクラス
	public class FigureHudKeyController
	{
		private Prirerex.RepeatTimerFrame repeatTimer;

		// グローバルな変数を参照する　というか．hudKeyController→Figure という流し込みはよくない
		// とりあえず今回はこれでやるけど
		private Figure targetFigure;

		private HudDebugKey hudKeyController;


		// 攻撃を受ける場合Figureを取得しないといけない、どのFigureが攻撃しているのか終わったら無効にしないといけない
		
		public FigureHudKeyController()
		{
			this.repeatTimer = new Prirerex.RepeatTimerFrame();
		}


		public void Start(Figure player)
		{
			// Start must not be called again before End; the assert checks that no figure is
			// already held.
			Prirerex.Log.Assert(this.targetFigure == null);

			this.targetFigure = player;
			this.hudKeyController = Context.hud.debugKey;

			// 参照を切っておかないとFigureだけ３回呼ばれる始末
			this.hudKeyController.onAttack += OnHudAttack;
			this.hudKeyController.onJump += OnHudJump;

			// OnHudUpdate runs on each tick of the timer, started with an interval of 1.
			this.repeatTimer.Start(1, OnHudUpdate);
		}


		public void End()
		{
			// End expects a prior Start, because hudKeyController is read without a null check.
			// Removing the handlers stops them firing, and keeps the next Start from adding them a
			// second time.
			this.hudKeyController.onAttack -= OnHudAttack;
			this.hudKeyController.onJump -= OnHudJump;

			if (this.targetFigure != null) {
				// Movement is zeroed so that the figure does not keep acting on the last HUD input
				// after control is released.
				this.targetFigure.horizontalMove = 0;
				this.targetFigure.verticalMove = 0;
			}

			this.repeatTimer.Clear();
			this.targetFigure = null;
			this.hudKeyController = null;
		}


		private void OnHudUpdate(int n)
		{
			if (this.targetFigure == null) {
				return;
			}

			this.targetFigure.horizontalMove = hudKeyController.horizontal;
			this.targetFigure.verticalMove = hudKeyController.vertical;
			
			this.targetFigure.attackReady = this.hudKeyController.attackReady;
			this.targetFigure.attackWatch = this.hudKeyController.attackWatch;
		}
		
		private void OnHudAttack()
		{
			if (this.targetFigure == null) {
				return;
			}

			
			// No attack is requested while the action controller reports that the figure cannot
			// attack, so no AttackInfo is created then.
			if (this.targetFigure.attackExecutable == false) {
				return;
			}

			if (this.targetFigure as FighterFigure != null) {
				FighterFigure fig = this.targetFigure as FighterFigure;
				
				
				// 攻撃情報を作って攻撃命令。実際に作成した弾数はAttackInfoをみてね
				AttackInfo attackInfo = Logic.request.StartFighterAttack(fig.fighterPlug.fighterInfo);

				// When the request returns null, no attack is issued.
				if (attackInfo != null) {
					AttackActionInfo info = new AttackActionInfo();
					info.SetAttackManual(fig, attackInfo, attackInfo.bulletInfo);
					fig.Attack(info);
				}

			}

			else if (this.targetFigure as EnemyFigure != null) {
				EnemyFigure fig = this.targetFigure as EnemyFigure;
				
				AttackInfo attackInfo = Logic.request.StartEnemyAttack(fig.enemyPlug.enemyInfo);
				
				if (attackInfo != null) {
					AttackActionInfo info = new AttackActionInfo();
					info.SetAttackManual(fig, attackInfo, attackInfo.bulletInfo);
					fig.Attack(info);
				}
				
			}
			
			else {
				Prirerex.Log.Error("戦士でも敵でもない");
			}
		}

		private void OnHudJump()
		{
			if (this.targetFigure == null) {
				return;
			}

			// Jumps straight up at the figure's maxJumpVelocityY; the boolean result of Jump is
			// ignored.
			this.targetFigure.Jump(new UnityEngine.Vector2(0f, this.targetFigure.figureActionController.actionParamInfo.maxJumpVelocityY));
		}
	}
}
