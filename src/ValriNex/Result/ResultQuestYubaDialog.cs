/*
 * Shows quest results for three stats (hp, atk, def) read from Game.GameData.questResult: each
 * stat's gained amount is added to its experience and drawn as a filling gauge, with a level-up
 * effect each time a threshold is crossed. Show fills labels and gauges with the pre-quest state
 * through SetParam and InitGauge, then opens the dialog. StartAnim chains SetGauge for stats 1, 2
 * and 3 through callbacks, and SetGauge recurses once per level gained via SetGaugeAnime and
 * LevelUp. When the chain ends, or SkipAnimation clears isAnim, the remaining callbacks run
 * straight through and SkipGauge redraws the final state from GeneDB.MasterYubaLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValriNex.Result
{
	public class ResultQuestYubaDialog : MonoBehaviour
	{		
		private Prirerex.FrameCoroutine frameCoroutine;
		private EventItemPowerPrayers eventItemPowerPrayers;
		private UILabel labelName;
		private ItemInfoIcon itemInfoIcon;
		private ScoreCounter scoreCounter;
		private Game.SoundMaker soundMaker = null;
		private Prirerex.Dialog dialog;
		private Action endAction;
		private EventItemPowerValue totalPowerValue;
		private GameResult gameResult;
		private int seSerial;

		[Header("数値変化最大アニメーション時間")]
		public float scoreAnimMaxDulation = 2.0f;
		[Header("数値が1変化するときのアニメーション時間")]
		public float scoreAnimDulationPerValue = 0.01f;
		[Header("数値が変化するときの音")]
		[SoundSEIDAttribute]
		public string seID = string.Empty;

		private UILabel label_get01;
		private UILabel label_get02;
		private UILabel label_get03;
		private UISprite gauge01;
		private UISprite gauge02;
		private UISprite gauge03;
		private GameObject levelup01;
		private GameObject levelup02;
		private GameObject levelup03;
		private UILabel label_param01;
		private UILabel label_param02;
		private UILabel label_param03;
		private UILabel label_yuba;
		/// <summary>
		/// True while the gauge chain runs; SetGauge and coWaitAnime check it, so clearing it makes
		/// every pending step pass on to its continuation at once.
		/// </summary>
		private bool isAnim;

		/// <summary>
		/// Overall level, the sum of the three stat levels minus 2; it rises by one per level-up
		/// during the animation.
		/// </summary>
		private int yuba_level;
		private int get_uru01;
		private int get_uru02;
		private int get_uru03;
		private int hp_exp;
		private int atk_exp;
		private int def_exp;
		private int hp_level;
		private int atk_level;
		private int def_level;
		/// <summary>
		/// Displayed stat values: a fixed base plus the param of the stat's current level row.
		/// </summary>
		private int hp_param;
		private int atk_param;
		private int def_param;

		private void Awake()
		{
			frameCoroutine = new Prirerex.FrameCoroutine();
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
			label_yuba = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "level/label_job", true);
			label_get01 = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "param01/uru01/label_get", true);
			label_get02 = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "param02/uru02/label_get", true);
			label_get03 = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "param03/uru03/label_get", true);

			gauge01 = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "param01/gauge_exp/gauge", true);
			gauge02 = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "param02/gauge_exp/gauge", true);
			gauge03 = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "param03/gauge_exp/gauge", true);

			levelup01 = Prirerex.Util.Find(gameObject, "param01/gauge_exp/levelup", true);
			levelup02 = Prirerex.Util.Find(gameObject, "param02/gauge_exp/levelup", true);
			levelup03 = Prirerex.Util.Find(gameObject, "param03/gauge_exp/levelup", true);

			label_param01 = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "param01/exp01/label_param", true);
			label_param02 = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "param02/exp02/label_param", true);
			label_param03 = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "param03/exp03/label_param", true);
		}

		private void SetParam()
		{
			isAnim = true;

			// 現在のユーザー情報
			Game.GameData.QuestResult data = Game.GameData.questResult;
			get_uru01 = data.yuba_uru1;
			get_uru02 = data.yuba_uru2;
			get_uru03 = data.yuba_uru3;

			WebAPIResponse.YubaInfoData yubaData = WebAPI._YubaInfoData;
			hp_exp = data.yuba_info.hp_exp;
			atk_exp = data.yuba_info.atk_exp;
			def_exp = data.yuba_info.def_exp;
			hp_level = data.yuba_info.hp_level;
			atk_level = data.yuba_info.atk_level;
			def_level = data.yuba_info.def_level;
			// Type 1, 2 and 3 select the hp, atk and def rows; the same numbering picks the gauge,
			// label and param throughout the class.
			WebAPIData.MasterYubaLevelList hpYubaLevel = GeneDB.MasterYubaLevel.getDataByLevel(1, hp_level);
			WebAPIData.MasterYubaLevelList atkYubaLevel = GeneDB.MasterYubaLevel.getDataByLevel(2, atk_level);
			WebAPIData.MasterYubaLevelList defYubaLevel = GeneDB.MasterYubaLevel.getDataByLevel(3, def_level);
			hp_param = 150 + hpYubaLevel.param;
			atk_param = 100 + atkYubaLevel.param;
			def_param = 20 + defYubaLevel.param;
			// E.g. levels 3, 2 and 1 give 1 + 2 + 1 + 0 = 4.
			yuba_level = 1 + (hp_level - 1) + (atk_level - 1) + (def_level - 1);
			
			label_yuba.text = string.Format("レベル {0}" , yuba_level);
			
			label_get01.text = string.Format("+{0}", get_uru01);
			label_get02.text = string.Format("+{0}", get_uru02);
			label_get03.text = string.Format("+{0}", get_uru03);
			
			// Gauges start at the experience held before the quest; the gained amounts are only
			// added by StartAnim.
			InitGauge(1, hp_level, hp_exp);
			InitGauge(2, atk_level, atk_exp);
			InitGauge(3, def_level, def_exp);

		}

		private void StartAnim()
		{
			// Each stat animates from its old experience to old plus gained before the next one
			// starts; the innermost callback clears isAnim and lets SkipGauge write the final
			// numbers, which also covers a chain cut short by a skip.
			SetGauge(1, hp_level, hp_level, hp_exp, hp_exp + get_uru01, () => {
				SetGauge (2, atk_level, atk_level, atk_exp, atk_exp + get_uru02, () => {
					SetGauge (3, def_level, def_level, def_exp, def_exp + get_uru03, () => {
						isAnim = false;
						SkipGauge();
					});
				});
			});
		}

		/// <summary>
		/// Sets one stat's gauge fill, threshold label and param text for a given level and
		/// experience, without animating.
		/// </summary>
		private void InitGauge(int type, int level, int exp)
		{
			WebAPIData.MasterYubaLevelList expData = GeneDB.MasterYubaLevel.getDataByExp(type, exp);
			WebAPIData.MasterYubaLevelList levelData = GeneDB.MasterYubaLevel.getDataByLevel(type, level);
			// The gauge fills from whichever of the level row and the experience row has the lower
			// threshold.
			WebAPIData.MasterYubaLevelList currentData = levelData.experience < expData.experience ? levelData : expData;
			WebAPIData.MasterYubaLevelList nextYubaLevel = GeneDB.MasterYubaLevel.getDataByLevel(type, currentData.level + 1);
			UISprite gauge = type == 1 ? gauge01 : type == 2 ? gauge02 : gauge03;
			UILabel gaugeLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gauge.transform.parent.gameObject.gameObject, "param", true);

			if(nextYubaLevel != null)
			{
				// If experience already exceeds the next threshold the gauge shows empty;
				// otherwise the fill is the share of the current step, e.g. thresholds 100 and 200
				// with 150 experience give 0.5, and the label shows 100.
				int getExp = nextYubaLevel.experience < exp ? currentData.experience : exp;
				int divideExp = nextYubaLevel.experience - currentData.experience;
				float rate = (float)(getExp - currentData.experience) / (float)divideExp;
				gauge.fillAmount = rate;
				gaugeLabel.text = string.Format("{0}", divideExp);
			}
			else
			{
				// When the table returns no next level, the gauge is emptied and the label says
				// the growth limit has been reached.
				gauge.fillAmount = 0;
				gaugeLabel.text = string.Format("成長限界に達しています");
			}

			UILabel param = type == 1 ? label_param01 : type == 2 ? label_param02 : label_param03;
			int param_num = type == 1 ? hp_param : type == 2 ? atk_param : def_param;
			param.text = string.Format("{0}", param_num);
		}

		private void SkipGauge()
		{
			// Looks up the level reached by experience before and after the gain for each stat,
			// redraws the gauges at the final experience and recomputes the overall level from the
			// final levels.
			WebAPIData.MasterYubaLevelList hpExpData = GeneDB.MasterYubaLevel.getDataByExp(1, hp_exp);
			WebAPIData.MasterYubaLevelList atkExpData = GeneDB.MasterYubaLevel.getDataByExp(2, atk_exp);
			WebAPIData.MasterYubaLevelList defExpData = GeneDB.MasterYubaLevel.getDataByExp(3, def_exp);
			WebAPIData.MasterYubaLevelList hpGetData = GeneDB.MasterYubaLevel.getDataByExp(1, hp_exp + get_uru01);
			WebAPIData.MasterYubaLevelList atkGetData = GeneDB.MasterYubaLevel.getDataByExp(2, atk_exp + get_uru02);
			WebAPIData.MasterYubaLevelList defGetData = GeneDB.MasterYubaLevel.getDataByExp(3, def_exp + get_uru03);

			InitGauge(1, hpGetData.level, hp_exp + get_uru01);
			InitGauge(2, atkGetData.level, atk_exp + get_uru02);
			InitGauge(3, defGetData.level, def_exp + get_uru03);
			yuba_level = 1 + (hpGetData.level - 1) + (atkGetData.level - 1) + (defGetData.level - 1);
			label_yuba.text = string.Format("レベル {0}" , yuba_level);

			// Only stats that levelled up get the before→after form; the new value swaps the old
			// row's param for the new one, e.g. 180 with rows 30 and 45 shows 180→195.
			if(hpExpData.level < hpGetData.level)
			{
				label_param01.text = string.Format("{0}→{1}", hp_param, (hp_param - hpExpData.param) + hpGetData.param);	
			}
			if(atkExpData.level < atkGetData.level)
			{
				label_param02.text = string.Format("{0}→{1}", atk_param, (atk_param - atkExpData.param) + atkGetData.param);	
			}
			if(defExpData.level < defGetData.level)
			{
				label_param03.text = string.Format("{0}→{1}", def_param, (def_param - defExpData.param) + defGetData.param);	
			}
		}


		private void SetGauge(int type, int start_level, int level, int exp, int end_exp, Action end)
		{
			// After a skip, each pending step calls its continuation immediately so the outer
			// callbacks still reach the end of the chain.
			if(!isAnim)
			{
				if(end != null){ end(); }
				return;
			}

			WebAPIData.MasterYubaLevelList nowData = GeneDB.MasterYubaLevel.getDataByExp(type, exp);
			WebAPIData.MasterYubaLevelList levelData = GeneDB.MasterYubaLevel.getDataByLevel(type, level);
			WebAPIData.MasterYubaLevelList currentData = levelData.experience < nowData.experience ? levelData : nowData;
			WebAPIData.MasterYubaLevelList nextYubaLevel = GeneDB.MasterYubaLevel.getDataByLevel(type, currentData.level + 1);

			UISprite gauge = type == 1 ? gauge01 : type == 2 ? gauge02 : gauge03;
			UILabel gaugeLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gauge.transform.parent.gameObject, "param", true);

			if(nextYubaLevel != null)
			{
				int getExp = nextYubaLevel.experience < exp ? currentData.experience : exp;
				int divideExp = nextYubaLevel.experience - currentData.experience;
				float beforeRate = (float)(getExp - currentData.experience) / (float)divideExp;
				// endRate can exceed 1 when the gain passes the next threshold; it is clamped so
				// the tween stops at a full gauge, and the remainder is animated by the recursive
				// call.
				float endRate = (float)(end_exp - currentData.experience) / (float)divideExp;
				gaugeLabel.text = string.Format("{0}", divideExp);
				SetGaugeAnime(gauge.gameObject, beforeRate, endRate < 1f ? endRate : 1f, () => {
					
					// Reaching the threshold exactly counts as a level-up.
					if(nextYubaLevel.experience <= end_exp)
					{
						WebAPIData.MasterYubaLevelList startYubaLevel = GeneDB.MasterYubaLevel.getDataByLevel(type, start_level);
						UILabel param = type == 1 ? label_param01 : type == 2 ? label_param02 : label_param03;
						int param_num = type == 1 ? hp_param : type == 2 ? atk_param : def_param;
						// start_level stays fixed across recursion, so after two level-ups the
						// right side already includes both.
						param.text = string.Format("{0}→{1}", param_num, (param_num - startYubaLevel.param) + nextYubaLevel.param);
						yuba_level++;
						label_yuba.text = string.Format("レベル {0}" , yuba_level);
						GameObject levelup = type == 1 ? levelup01 : type == 2 ? levelup02 : levelup03;

						LevelUp(levelup, ()=> {
							// Continues from the start of the next level, using its threshold as
							// the current experience, until end_exp falls short of a threshold or
							// the table has no next level.
							SetGauge(type, start_level, nextYubaLevel.level, nextYubaLevel.experience, end_exp, end);
						});
					}
					else
					{
						if(end != null) {
							end();
						}
					}

				});
			}
			else
			{
				// At the level cap the chain moves on without animating.
				gauge.fillAmount = 0;
				gaugeLabel.text = string.Format("成長限界に達しています");
				if(end != null) {
					end();
				}
			}
		}

		private void SetSkip()
		{
			UIEventListener SkipCollision = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener>(gameObject, "Result/SkipCollision");
			SkipCollision.gameObject.SetActive(true);
			
			SkipCollision.onClick = delegate (GameObject go)
			{
				SkipCollision.gameObject.SetActive(false);
				SkipAnimation();
			};
		}

		private void SetGaugeAnime(GameObject gauge, float from, float to, Action end = null)
		{
			gauge.SetActive(true);
			TweenGauge tween = Prirerex.Util.AddComponentIfNotExist<TweenGauge>(gauge);
			Action action = null;
			// The handler removes itself before calling end, because the TweenGauge component is
			// reused across calls and a left-over handler would fire again on the next tween.
			action = () => {
				tween.onChangeFinished -= action;
				if(end != null) {end();}
			};
			tween.onChangeFinished += action;
			// The duration argument equals the fill distance, so 0.25 to 0.75 passes 0.5 and a
			// full gauge passes 1.
			tween.TweenStart(from, to, (to - from) * 1f);
		}

		private void LevelUp(GameObject levelup, Action end = null)
		{
			GameObject levelup_anim = Prirerex.Util.Find(levelup, "LevelupAnim", true);
			levelup_anim.SetActive(true);
			Animator anim = levelup_anim.GetComponent<Animator>();
			anim.Play("YubaLevelup");
			// The continuation is run by coWaitAnime, either when the state completes or as soon
			// as a skip is seen.
			StartCoroutine(coWaitAnime(anim, () => {if(end != null){end();}}));		
		}

		private IEnumerator coWaitAnime(Animator anim, Action end)
		{
			AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
			// normalizedTime reaches 1 at the end of one play of the state; it is re-read after
			// every frame.
			while(state.normalizedTime < 1.0f)
			{
				// On a skip the continuation runs once right away, while the loop keeps waiting so
				// the effect still hides itself when it finishes.
				if(!isAnim && end != null)
				{
					end();
					end = null;
				}
				yield return 0;
				state = anim.GetCurrentAnimatorStateInfo(0);
			}

			anim.gameObject.SetActive(false);
			if(end != null) {end();}
		}

		private void OnDestroy()
		{
			if(frameCoroutine != null){frameCoroutine.Clear();}
			Prirerex.SoundUtil.Stop(seSerial);
			seSerial = -1;
		}

		private void OnDialogShowAnimationEnd()
		{
			StartAnim();
		}

		public void Show(Prirerex.DialogParent dlgparent, Game.SoundMaker sound, GameResult gameresult, Action endaction)
		{

			gameResult = gameresult;
			soundMaker = sound;
			endAction = endaction;

			HudSEPlayer.InitializeChildren(gameObject, sound);
			HudAnimatorEvent.InitializeChildren(gameObject, sound);

			// Labels and gauges are filled before the dialog opens, so the show animation displays
			// the pre-quest state.
			SetParam();


			// Matches the dialog's layer to the parent's before showing it.
			Prirerex.Util.SetLayerRecursive(gameObject, dlgparent.gameObject.layer);
			dialog.Show(dlgparent);
		}

		public void SkipAnimation()
		{
			// Clearing isAnim makes pending SetGauge and coWaitAnime steps jump to their
			// continuations, and the three gauge tweens are given zero duration.
			if(!isAnim){return;}
			isAnim = false;
			TweenGauge tg1 = Prirerex.Util.AddComponentIfNotExist<TweenGauge>(gauge01.gameObject);
			TweenGauge tg2 = Prirerex.Util.AddComponentIfNotExist<TweenGauge>(gauge02.gameObject);
			TweenGauge tg3 = Prirerex.Util.AddComponentIfNotExist<TweenGauge>(gauge03.gameObject);
			tg1.duration = 0.0f;
			tg2.duration = 0.0f;
			tg3.duration = 0.0f;			
		}

		public bool nowAnimation
		{
			get
			{
				return ( isAnim );
			}
		}

		public void HideAndDestroy()
		{
			dialog.HideAndDestroy();
			// Drops the end callback so nothing can call it once the dialog is being destroyed.
			endAction = null;
		}

		private IEnumerator AnimationEndCoroutine()
		{
			yield return 0;
			if(endAction != null)
			{
				endAction();
				endAction = null;
			}
		}

		public static ResultQuestYubaDialog MakeDialog()
		{
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Result/ResultQuestYubaDialog");
			return Prirerex.Util.GetComponent<ResultQuestYubaDialog>(prefab, true);
		}
	}
}
