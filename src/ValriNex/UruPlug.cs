/*
 * Handles one uru pickup. It is built either from a stage article, whose matter type falls back to
 * the stage default and whose special variant gets the special point value, or from an enemy drop,
 * with a position and a head transform. StartMain picks the body variant by input mode, places it
 * and hooks touch events. For drops it also animates from the enemy head to the camera's target
 * fighter. A fighter touch registers the catch and ends the plug after the get animation.
 */
using UnityEngine;

namespace ValriNex {
	public class UruPlug : Plug {

		UruBody uruBody;
		MatterType matterType;
		bool specialUru;
		Vector2 putPosition;
		Transform enemyHeadTransform;

		public UruPlug (ArticleUru article) : base ()
		{
			matterType = article.GetMatterType (Logic.status.stageInfo.defaultMatterType);
			specialUru = article.isSpecial;
			putPosition = article.transform.position;
			uruInfo = Logic.request.AddUru (matterType);
			if (article.isSpecial) {
				uruInfo.point = DefActionSetting.specialUruPoint;
			}
			SetKeyObject (uruInfo);
		}

		public UruPlug (MatterType matter, Vector2 pos, Transform head) : base()
		{
			matterType = matter;
			specialUru = false;
			putPosition = pos;
			enemyHeadTransform = head;
			uruInfo = Logic.request.AddUru (matterType);

			SetKeyObject (uruInfo);
		}

		public UruInfo uruInfo {
			get;
			private set;
		}

		protected override void StartMain ()
		{
			if (Logic.status.stageInfo.isYubaInput) {
				uruBody = UruBody.MakeUruBodyYuba (specialUru, matterType);
			} else {
				uruBody = UruBody.MakeUruBody (specialUru, matterType);
			}
			uruBody.SetViewVolume (Service.serviceAsset.actionTool.actionToolCamera);

			Context.segment.uruBodyParent.AddUruBody (uruBody, putPosition);

			uruBody.onFighterTouch += OnFighterTouch;
			uruBody.onCircleTouch += OnCircleTouch;

			plugConnection.Connect (uruBody);

			// Only the enemy-drop constructor sets a head transform, and the move runs only when a
			// target fighter with a figure exists.
			if (enemyHeadTransform != null) {
				FighterPlug fighterPlug = Service.GetCtl<CameraCtl> ().targetFighterPlug;
				if (fighterPlug != null && fighterPlug.figure != null) {
					uruBody.MoveAnimation2 (fighterPlug.figure.centerTransform, enemyHeadTransform);
				}
			}
		}

		protected override void EndMain ()
		{
			uruBody.onFighterTouch -= OnFighterTouch;
			uruBody.onCircleTouch -= OnCircleTouch;

			uruBody.gameObject.SetActive (false);
			Prirerex.Util.DestroyAndMoveRoot (uruBody.gameObject);

			Logic.request.RemoveUru (uruInfo);
		}

		void OnFighterTouch (FighterFigure figure)
		{
			// Touches on an ended plug or on an uru already marked caught are ignored.
			if (!isActive || uruInfo.catched) {
				return;
			}

			// When CatchUru returns true, a circle effect sized to the fighter's uru get radius
			// plays and the HUD score for this matter type is refreshed. In both cases the get
			// animation plays and the plug then ends.
			bool isUruReach = Logic.request.CatchUru (figure.fighterPlug.fighterInfo, uruInfo);
			if (isUruReach) {
				UruGetCircleEffect uruGetCircleEffect = Service.serviceAsset.effectMaker.MakeOtherEffect<UruGetCircleEffect> ("URUGETCIRCLE", true);
				uruGetCircleEffect.radius = figure.figureActionController.actionParamInfo.uruGetRadius;
				uruGetCircleEffect.anchorTransform = figure.centerTransform;
				uruGetCircleEffect.PlayAndDestroy ();

                MatterType matter = uruInfo.matterType;
                int uruScore = Logic.status.stageScore.uruSkullScore.GetUruScore(matter);
				Context.hud.uruScore.SetUruScore (matter, uruScore, true);
			}

			uruBody.GetAnimation (() => {
				End ();
			});
		}

		void OnCircleTouch ()
		{
			// With no target fighter or figure, the circle touch does nothing.
			FighterPlug fighterPlug = Service.GetCtl<CameraCtl> ().targetFighterPlug;
			if (fighterPlug == null || fighterPlug.figure == null) {
				return;
			}
			uruBody.MoveAnimation1 (fighterPlug.figure.centerTransform);
		}
	}
}
