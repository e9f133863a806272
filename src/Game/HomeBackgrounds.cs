/*
 * Plays the home-screen pyramid background through an Animator on AnimController. It is driven by
 * the integer parameters Level, Dedicate and Sacrifice, and by animation events that arrive
 * through AnimationEventRecv. setLevel should come before the play methods, which start the WaitLv
 * state for the current Level. Sacrifice advances with clicks on DummyCollider until the step
 * passes 3. The dedicate flow runs from a DedicateStep1 event to a balloon dialog, then to a
 * confirm dialog whose OK calls onEvolutionAPI; startEvolution then runs the skull-count tween and
 * sets Dedicate to 2. The sacrifice, evolution and cancel endings call their public callback and
 * then destroy this GameObject.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class HomeBackgrounds : MonoBehaviour
	{
		
		#region public
		
		/// <summary>生贄をささげる終了コールバック</summary>
		public System.Action onSacrificeEnd;
		/// <summary>合体する終了コールバック</summary>
		public System.Action onEvolutionEnd;
		/// <summary>呼吸する終了コールバック</summary>
		public System.Action onKokyuEnd;
		/// <summary>進化する合体API実行</summary>
		public System.Action onEvolutionAPI;
		
		#endregion
		
		#region private
		// アニメーション	
		private Animator	anim	= null;
		
		/// <summary>
		/// The current sacrifice step. SacrificeNextStep re-reads it from the animator instead of
		/// using this field.
		/// </summary>
		private int			step	= 1;
		
		private GameData.WarriorParam _data;

		//ふるふる最終確認か
		private bool bShake = false;
		//次のピラミッドレベル
		private int next_pyramid_level = 0;

		/// <summary>
		/// setEvolution stores these for the later confirm dialog and the skull-count tween.
		/// </summary>
		private bool _level_up;
		private int _pyramid_level_next = 0;

		private bool bEnd;

		private TweenValue tweenValue;

		/// <summary>
		/// The two ends of the skull-count tween, set in startEvolution.
		/// </summary>
		private float stopValue;
		private float startValue = 1.0f;

		#endregion
		
		#region パブリック
		
		void OnDestroy()
		{
		}
		
		private void Awake() {
			// コールバック登録
			AnimEvent animEvent = Util.FindAndAddComponentIfNotExist<AnimEvent>(gameObject, "AnimController");
			// Registered in Awake so animation events reach AnimationEventRecv before any state
			// plays.
			animEvent.funcAnimEventRecv = AnimationEventRecv;
			anim	= Util.FindAndGetComponent<Animator>(gameObject, "AnimController");
			anim.SetInteger("Level", 1);
		}
		
		public void setCameraDepth(int depth){
			Util.FindAndGetComponent<Camera>(gameObject, "PyramidCamera").depth = depth;
		}

		private int getEvolutionLevel(int pyramid_level)
		{
			// Thresholds are checked in rising order and the last one passed wins. Below 2 gives
			// 1, 2 to 4 gives 2, 5 to 9 gives 3, and 10 to 19 gives 4. After that there is one
			// stage per ten levels, reaching 13 at 100 and above; for example, 37 gives 6.
			int ret = 1;

			if (pyramid_level >= 1)
			{
				ret = 1;
			}
			if (pyramid_level >= 2)
			{
				ret = 2;
			}	
			if (pyramid_level >= 5)
			{
				ret = 3;
			}
			if (pyramid_level >= 10)
			{
				ret = 4;
			}
			if (pyramid_level >= 20)
			{
				ret = 5;
			}
			if (pyramid_level >= 30)
			{
				ret = 6;
			}
			if (pyramid_level >= 40)
			{
				ret = 7;
			}
			if (pyramid_level >= 50)
			{
				ret = 8;
			}
			if (pyramid_level >= 60)
			{
				ret = 9;
			}
			if (pyramid_level >= 70)
			{
				ret = 10;
			}
			if (pyramid_level >= 80)
			{
				ret = 11;
			}
			if (pyramid_level >= 90)
			{
				ret = 12;
			}
			if (pyramid_level >= 100)
			{
				ret = 13;
			}

			return ret;
		}


		public void setLevel(int pyramid_level){

			next_pyramid_level = pyramid_level + 1;

			int Level = getEvolutionLevel(pyramid_level);

			anim.SetInteger("Level", Level);

			// True when the next level stays in the same stage. For example, 3 to 4 stays in stage
			// 2, so bShake is true; 4 to 5 moves from stage 2 to 3, so it is false, and
			// DedicateEnd switches Level instead of showing the dialog.
			if (getEvolutionLevel(pyramid_level) == getEvolutionLevel(next_pyramid_level))
			{
				bShake = true;
			}
			else
			{
				bShake = false;
			}

		}

		/// <summary>ホーム背景にする</summary>
		public void setHomeBG(bool bDummyCollider = false)
		{
			step	= 1;
			// Plays the waiting state for the current Level, for example "WaitLv3".
			string strPlayState = string.Format("WaitLv{0}", anim.GetInteger("Level"));
			playState(strPlayState);
		}

		/// <summary> 進化する</summary>
		public void setEvolution(bool level_up, int pyramid_level_next)
		{

			_level_up = level_up;
			_pyramid_level_next = pyramid_level_next;
			step	= 1;
			int nowLevel = anim.GetInteger("Level");
			anim.SetInteger("Dedicate", 1);
			string strPlayState = string.Format("WaitLv{0}", nowLevel);
			playState(strPlayState);
		}
		
		/// <summary>生贄をささげる（Stepは1が通常）1:Sacrifice4 2:Sacrifice1 3:Sacrifice2</summary>
		public void setSacrifice(GameData.WarriorParam data, int _step = 1) {
			
			_data = data;
			
			// Moves the whole hierarchy onto the "UI Effect" layer.
			Util.SetLayerRecursive(gameObject, Util.NameToLayer("UI Effect"));

			step	= _step;
			anim.SetInteger("Sacrifice", step);
			string strPlayState = string.Format("WaitLv{0}", anim.GetInteger("Level"));
			playState(strPlayState);
			
			
			UIEventListener listener = Util.AddComponentIfNotExist<UIEventListener>(Util.Find(gameObject, "DummyCollider"));
			// The listener is reused and onClick is assigned rather than added, so repeated calls
			// do not stack handlers.
			listener.onClick = (go) => {SacrificeNextStep();};
		}
		
		/// <summary>呼吸する</summary>
		public void setKokyu(bool bBackShrine){
			bEnd = false;
			anim.SetBool("BackShrine", bBackShrine);
		}
		
		private void SacrificeNextStep() {
			// Reads the step back from the animator. Starting at 1, clicks move it to 2, then 3,
			// and the third click raises SacrificeEnd.
			step	= anim.GetInteger("Sacrifice");
			if(++step > 3) {
				AnimationEventRecv("SacrificeEnd");
			} else {
				anim.SetInteger("Sacrifice", step);
			}
		}
		
		private void AnimationEventRecv(string strTag){
			if(strTag == "SacrificeScream"){
				// Needs _data from setSacrifice; otherwise this throws.
				GeneAsset.WarriorVoicePlay(_data.master.warrior_type, 6);
			}else if(strTag == "SacrificeEnd"){
				if(onSacrificeEnd != null) {
					onSacrificeEnd();
				}
				DestroyObject(gameObject);
			
			}else if(strTag == "EvolutionEnd"){

				DedicateDialog dialog = DedicateDialog.create();
				dialog.setComplete(true, next_pyramid_level);
				dialog.onOk = () => {
					
					if(onEvolutionEnd != null) {
						onEvolutionEnd();
					}
					DestroyObject(gameObject);
					
				};
				dialog.Show();

			}else if(strTag == "DedicateEnd"){

				// Shows the completion dialog when the next level is below 2 or stays in the same
				// stage. Otherwise it raises Level to the next stage and resets Dedicate to 0; the
				// same dialog is handled on EvolutionEnd.
				if(next_pyramid_level < 2 || bShake)
				{
					DedicateDialog dialog = DedicateDialog.create();
					dialog.setComplete(true, next_pyramid_level);
					dialog.onOk = () => {
						
						if(onEvolutionEnd != null) {
							onEvolutionEnd();
						}
						DestroyObject(gameObject);
						
					};
					dialog.Show();
				}
				else
				{
					anim.SetInteger("Level", getEvolutionLevel(next_pyramid_level));
                	anim.SetInteger("Dedicate", 0);
				}
			}
			else if (strTag == "KokyuEnd")
			{

				if(onKokyuEnd != null) {
					onKokyuEnd();
				}

			}
			else if (strTag == "DedicateStep1")
			{
				PyramidBalloonDialog dialog = PyramidBalloonDialog.create();
				dialog.SetMessageType(1);

				dialog.onSkip = () =>
				{
					// Skip and end behave the same: both destroy the balloon and continue to the
					// confirm dialog.
					DestroyObject(dialog.gameObject);
					EvolutionNextStep(dialog);
				};

				dialog.onEnd = () =>
				{
					DestroyObject(dialog.gameObject);
					EvolutionNextStep(dialog);
				};
				dialog.Show();
				
			}
		}

		private void EvolutionNextStep(PyramidBalloonDialog dialog)
		{
			
			// Shows DedicateInfo with the user's current level and skull counts.
			Util.Find(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo").SetActive(true);

			UserData userData = UserData.userData;
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_pyraamidlv/Label_lv").text = string.Format("{0}", userData.data.pyramid_level);
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_dokuro/Label_cnt").text = string.Format("{0}", userData.data.user_dokuro);
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_dokurogold/Label_cnt").text = string.Format("{0}", userData.data.user_dokuro_gold);
			
			
			

			DedicateDialog dialog_ = DedicateDialog.create();
			dialog_.setConfirm(_level_up, next_pyramid_level, _pyramid_level_next);
			// OK only calls onEvolutionAPI and leaves this object alive. Cancel ends the balloon,
			// calls onEvolutionEnd and destroys the object.
			dialog_.onOk = () => {

				if (onEvolutionAPI != null)
				{
					onEvolutionAPI();
				}

			};
			dialog_.onCancel = () => {

				dialog.EndDialog();
				if(onEvolutionEnd != null) {
					onEvolutionEnd();
				}
				DestroyObject(gameObject);
				
			};
			dialog_.Show();
		}

		public void playStart(){
			anim.Play("Select");
		}
		
		/// <summary>指定アニメーションの先頭から再生する</summary>
		/// <param name="strName">アニメーションのステート名</param>
		public void playState(string strName){
			anim.Play(strName);
		}

		// ドクロ数の表示を更新
		private void OnChangeValue()
		{
			// Maps nowValue onto the range: 1 gives startValue and 0 gives stopValue, and the cast
			// drops any fraction.
			int value = (int)(tweenValue.nowValue * (startValue - stopValue) + stopValue);
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_dokuro/Label_cnt").text = string.Format("{0}", value);
		}

		// ドクロ数の更新終了
		private void OnFinishedValue()
		{
			UserData userData = UserData.userData;
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_pyraamidlv/Label_lv").text = string.Format("{0}", userData.data.pyramid_level);
		}

		/// <summary>進化を開始する</summary>
		public void startEvolution(WebAPIResponse.UserInfoData before = null)
		{
			UserData userData = UserData.userData;
			// Shows one less than the stored pyramid_level until OnFinishedValue writes the stored
			// value when the tween ends.
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_pyraamidlv/Label_lv").text = string.Format("{0}", userData.data.pyramid_level - 1);
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_dokuro/Label_cnt").text = string.Format("{0}", userData.data.user_dokuro);
			Util.FindAndGetComponent<UILabel>(gameObject, "HomeBGUIRoot/HomeBGUI/DedicateInfo/Info/info_dokurogold/Label_cnt").text = string.Format("{0}", before != null ? before.user_dokuro_gold : userData.data.user_dokuro_gold);

			// ドクロ数のカウント演出
			tweenValue = Util.GetComponent<TweenValue>(gameObject, true);
			// Added with +=, so calling this twice on one object registers each handler twice.
			tweenValue.onChangeValue += OnChangeValue;
			tweenValue.onChangeFinished += OnFinishedValue;
			// For example, user_dokuro 10 and _pyramid_level_next 4 give startValue 15 and
			// stopValue 10.
			startValue = userData.data.user_dokuro + _pyramid_level_next + 1;
			stopValue = startValue - _pyramid_level_next - 1f;
			tweenValue.ResetToBeginning();
			tweenValue.PlayForward();

			anim.SetInteger("Dedicate", 2);
		}

		/// <summary>破棄する</summary>
		public void Destroy()
		{
			DestroyObject(gameObject);
		}


		#endregion

	}
}
