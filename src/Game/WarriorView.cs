/*
 * Draws one warrior card: number badge, face, name, level, total attack and defense, the HP gauge
 * with its recovery countdown, and the prayer slots. SetParam caches the HP widgets that SetHP
 * updates. Update calls SetHP every 60th frame, so the countdown and the derived HP keep moving.
 * The HP recovery dialog sends a heal request and redraws HP from the server reply.
 */
using UnityEngine;

namespace Game
{
	public partial class WarriorView : MonoBehaviour
	{
		System.Action onEdit;
		System.Action onSave;
		System.Action onCancel;

		GameData.WarriorParam _param;

		GameObject HPrecover;
		UILabel RecoverTime;
		UILabel HPvalue;
		UISlider HPgauge;

		/// <summary>
		/// Frame counter for the throttle in Update.
		/// </summary>
		int count = 0;
		public bool recovery_flag = true;		//回復時間表示フラグ
		public void SetParam( GameData.WarriorParam param, int no = 0 ,bool flag = false)
		{
			_param = param;

			UISprite bg = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "bg", true );

			UISprite num = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "num", true );
			GameObject icon = Prirerex.Util.Find( gameObject, "icon_warrior", true );
			_PrayerSlot slot = Prirerex.Util.FindAndAddComponentIfNotExist<_PrayerSlot>( gameObject, "prayerslot" );
			UILabel name = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "name", true );
			HPgauge = Prirerex.Util.FindAndGetComponent<UISlider>( gameObject, "HP", true );
			HPvalue = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "HP/name", true );
			UILabel lv = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "warrior/lv", true );
			UILabel atk = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "atk", true );
			UILabel def = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "def", true );

			HPrecover = Prirerex.Util.Find( gameObject, "HPrecorver", true );
			RecoverTime = Prirerex.Util.FindAndGetComponent<UILabel>( HPrecover, "def", true );
			
			// The recovery area itself becomes the button that opens HPRecoverDialog for this
			// warrior.
			UIButton btn = Prirerex.Util.AddComponentIfNotExist<UIButton>( HPrecover );
			GeneUtil.SetButtonScale( btn );
			GeneUtil.SetButtonSe( btn, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(
				btn.onClick,
				delegate () {
					HPRecoverDialog(param);
				}
			);


			if( no > 0 )
			{
				// no 1 gives warrior_base_num1; 0 or less hides the badge.
				num.spriteName = string.Format( "warrior_base_num{0}", no );
			}
			num.gameObject.SetActive( no > 0 );
			

			// Warrior data is drawn only for a real warrior. An empty id or "0" leaves bg, labels
			// and HP as they were, though the prayer slots are still set.
			if( _param != null && _param.param.user_warriors_id != string.Empty &&  _param.param.user_warriors_id != "0" )
			{
				bg.spriteName = "warrior_base";
				UITexture face = Prirerex.Util.FindAndGetComponent<UITexture>( icon, "charface", true );
				GeneAsset.GetWarriorIcon( face, param );
				name.text = param.param.warrior_name;
				lv.text = string.Format( "Lv.{0}", param.param.warrior_level );
				GameData.WarriorTotalParam total_param = GameData.GetWarriorTotalParam( param );
				atk.text = string.Format( "{0}", total_param.attack );
				def.text = string.Format( "{0}", total_param.defense );

				
				SetHP();
			}

			slot.SetParam( param );
		}

		//回復ダイアログ
		public void HPRecoverDialog(GameData.WarriorParam warrior)
		{
			Prirerex.DialogParent dialogParent = null;

			//既にHP最大だったらエラーを出す
			if(warrior.param.warrior_hp_now == warrior.param.warrior_hp_max)
            {
				CommonMessageDialog msg_dialog = CommonMessageDialog.create();
				msg_dialog.SetType(CommonMessageDialog.TextType.WarriorHPMax);
				msg_dialog.Show(dialogParent);
				return;
            }

			ItemUseDialog dialog = ItemUseDialog.create();
			dialog.SetType(ItemUseDialog.DialogType.WarriorRecover);
			dialog.Show(dialogParent);
			// Heal, user info and warrior info are queued together. The callback stores the new
			// user data and copies the four HP fields from the warrior reply before redrawing HP.
			dialog.onUse = delegate (int item_type) {

				string id = warrior.param.user_warriors_id;
				WebAPI api = new WebAPI();
				api.ExecuteWarriorHeal(id, item_type);
				api.UserInfo();
				api.WarriorInfo(id);
				api.RequestAllEnd(

					delegate () {
						CommonMessageDialog msg_dialog = CommonMessageDialog.create();
						msg_dialog.SetType(CommonMessageDialog.TextType.WarriorHPRecovery);
						msg_dialog.Show(dialogParent);
						UserData.userData.SetUserData(WebAPI._UserInfoData);
						var warrior_data = WebAPI._WarriorInfoData;
						warrior.param.warrior_hp_now = warrior_data.warrior_hp_now;
						warrior.param.warrior_hp_max = warrior_data.warrior_hp_max;
						warrior.param.warrior_hp_max_remain = warrior_data.warrior_hp_max_remain;
						warrior.param.warrior_hp_max_term = warrior_data.warrior_hp_max_term;
						SetHP();
					}
				);
			};
		}
		/// <summary>
		/// Derives the displayed HP from the time left until warrior_hp_max_term. The wait is
		/// clamped at 0 and shown as minutes and seconds, e.g. 125 seconds shows 2:05. The
		/// countdown stays visible only while time remains and recovery_flag is set.
		/// </summary>
		private void SetHP()
		{
			WebAPIData.WarriorList warrior = _param.param;
			System.DateTime now = GameData.GetNow();
			System.DateTime recovert_time = GameData.StringToDate(_param.param.warrior_hp_max_term);

			var sa = recovert_time - now;
			int sec = Mathf.FloorToInt((float)sa.TotalSeconds);
			if (sec < 0)
				sec = 0;
			RecoverTime.text = string.Format("{0}:{1:D02}", sec / 60, sec % 60);


			if (sec >= 0)
			{
				// One HP is counted missing per started recovery_time interval, floored at 0. With
				// recovery_time of 60 and 125 seconds left, ceil(125/60) is 3, so HP is max minus
				// 3; at 0 seconds HP equals max.
				int loop = Mathf.CeilToInt(sec / (float)GameData.WarriorParam.recovery_time);
				warrior.warrior_hp_now = warrior.warrior_hp_max - loop;
				if (warrior.warrior_hp_now < 0)
					warrior.warrior_hp_now = 0;

			}
			//回復表示関係の処理
			RecoverTime.transform.parent.gameObject.SetActive(sec > 0&& recovery_flag);

			HPgauge.value = warrior.warrior_hp_now / (float)warrior.warrior_hp_max;
			HPvalue.text = string.Format( "{0}/{1}", warrior.warrior_hp_now, warrior.warrior_hp_max);
		}

		void Update()
		{
			// Runs SetHP on every 60th frame, and only for a real warrior.
			if (++count < 60)
				return;
			count = 0;
			if (_param != null && _param.param.user_warriors_id != string.Empty && _param.param.user_warriors_id != "0")
			{
				SetHP();
			}
		}

		/// <summary>
		/// Shows a prayer's level and up to eight life seeds; the whole param object is hidden for
		/// a null prayer.
		/// </summary>
		public class PrayerParam : MonoBehaviour
		{
			public void SetParam( GameData.PrayerParam param )
			{
				GameObject param_obj = Prirerex.Util.Find( gameObject, "param", true );
				UILabel label_level = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "label_level", true );
				param_obj.SetActive( param != null );
				if( param == null )
					return;

				label_level.text = string.Format( "{0}", param.param.prayer_level );
				// A seed is visible when its index is below life_seed_max and filled when its
				// index is below the length of life_seed, with its effect when that character is
				// '1'. Example: life_seed "1" with max 3 shows seed1 filled with effect, seeds 2
				// and 3 empty, and hides seeds 4 to 8.
				for( int i = 0; i < 8; i++ )
				{
					UISprite seed = Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "seed" + ( i + 1 ), true );
					GameObject effect = Prirerex.Util.Find( seed.gameObject, "effect", true );
					bool effect_on = false;
					if( i < param.param.life_seed.Length )
					{
						effect_on = param.param.life_seed[i] == '1';
						seed.spriteName = "chigiri_heart_on2";
					}
					else if( i < param.param.life_seed_max )
					{
						seed.spriteName = "chigiri_heart_off2";
					}
					seed.gameObject.SetActive( i < param.param.life_seed_max );
					effect.SetActive( effect_on );
				}
			}
		}
	}
}
