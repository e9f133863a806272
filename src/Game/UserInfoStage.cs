/*
 * Shows the player's profile screen: name, pyramid level, play statistics, capacity limits and
 * ticket counts. WebLoad fetches home and user info only if either is missing, then fills the
 * labels. Each number counts up from zero through coroutines that step one digit place per frame.
 * The warrior-experience helpers use the same stepping scheme or a ten-step sprite bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prirerex;
using WebAPIResponse;

namespace Game
{
	public class UserInfoStage : MenuMain
	{
		public System.Action		onHome;
		public System.Action		onCollection;

		void Awake()
		{
			Prirerex.Log.Info( "UserInfoStage::Awake" );
			// When the scene is started on its own, Root is set up with UserInfoTask and local
			// debug mode, so it can run without the usual flow.
			if( Root.isInitialized == false )
			{
				Root.Initialize( typeof(UserInfoTask) );
				_Debug.DebugWebAPI.SetLocalMode( true );
			}
		}
 
		/// <summary>
		/// Requests only the missing data sets and waits for all requests before Initialize. end is
		/// always called after the labels are set, whether a fetch happened or not.
		/// </summary>
		public void WebLoad( System.Action end )
		{
			if( WebAPI._HomeInfoData == null || WebAPI._UserInfoData == null )
			{
				_Debug.DebugWebAPI.Login(new System.Action(() => {
					var webapi		= new WebAPI();
					if( WebAPI._HomeInfoData == null ) { webapi.HomeInfo(); }
					if( WebAPI._UserInfoData == null ) { webapi.UserInfo(); }
					webapi.RequestAllEnd(() => {
						Initialize();
						if( end != null ) { end(); }
					});
				}));
			}
			else
			{
				Initialize();
				if( end != null ) { end(); }
			}
		}

		void Initialize()
		{
			// The object is activated first because the counting coroutines started below cannot
			// run on an inactive GameObject.
			gameObject.SetActive( true );
			var btn_return		= Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "title/btn_return" );
			GeneUtil.SetButtonScale( btn_return );

			GeneUtil.SetButtonSe( btn_return, GeneSound.SE.CLICK, false );
			GeneUtil._EventDelegate.Set( btn_return.onClick, delegate()
			{
				if( onHome != null ) { onHome(); }
			});

			btn_return.gameObject.SetActive( true );
			
			var homeInfo		= WebAPI._HomeInfoData;
			var userInfo		= WebAPI._UserInfoData;
			int puramidExpMax	= 100;
			
			SetText("objectUserName/labelUserName", WebAPI.user_unique_name);
			
			// The level is capped at puramidExpMax, 100, and padded to two characters by "{0,2}".
			SetNumericText("objectPyramidInfo/labelVal1", "Lv.{0,2}", userInfo.pyramid_level, puramidExpMax);
			
			SetNumericText("labelStatics/labelVal1", "{0}人", homeInfo.total_sacrifice_prayer_num);
			SetNumericText("labelStatics/labelVal2", "{0}回", homeInfo.total_sharebed_num);
			SetNumericText("labelStatics/labelVal3", "{0}回", homeInfo.total_quest_num);
			SetNumericText("labelStatics/labelVal4", "{0}回", homeInfo.total_quest_clear);
			SetNumericText("labelStatics/labelVal5", "{0}％", CalcQuestClearRate(homeInfo.total_quest_clear, homeInfo.total_quest_num));
			
			// Each capacity shown is the base maximum plus the charged extra.
			SetNumericText("labelStatics2/labelVal2", "{0}人", userInfo.user_warrior_max + userInfo.user_warrior_charge_add);
			SetNumericText("labelStatics2/labelVal3", "{0}人", userInfo.user_prayer_max + userInfo.user_prayer_charge_add);
			SetNumericText("labelStatics2/labelVal4", "{0}人", userInfo.pregnant_max + userInfo.pregnant_charge_add);
			
			SetNumericText("labelStatics3/labelVal1", "{0}個", userInfo.user_ticket1);
			SetNumericText("labelStatics3/labelVal2", "{0}個", userInfo.user_ticket2);
			SetNumericText("labelStatics3/labelVal3", "{0}個", userInfo.user_ticket3);
			SetNumericText("labelStatics3/labelVal4", "{0}個", userInfo.user_ticket4);
			SetNumericText("labelStatics3/labelVal5", "{0}個", userInfo.user_ticket5);
			SetNumericText("labelStatics3/labelVal6", "{0}個", userInfo.user_ticket6);
		}
		
		private void SetText(string objname, string text)
		{
			UILabel			label = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, objname );
			label.text			= text;
		}
		
		/// <summary>
		/// Adds to num the largest power of ten, up to 100000000, that fits into the gap to limit.
		/// A gap of zero leaves num unchanged. For limit 345 the steps go 0, 100, 200, 300, 310,
		/// ..., 340, 341, ..., 345, filling in one digit place at a time.
		/// </summary>
		private int nextInt(int num, int limit)
		{
			int			d		= limit - num;
			
			for (int i = 100000000; 0 < i; i /= 10)
			{
				if (d / i != 0)
				{
					num			+= i;
					break;
				}
			}
			return	num;
		}
		
		/// <summary>
		/// Writes one value per frame until it reaches num. A target of 0 is written once and the
		/// loop stops.
		/// </summary>
		private IEnumerator coSetNumericText(string objname, string format, int num)
		{
			int			keta	= nextInt(0, num);
			
			for (;;)
			{
				SetText(objname, string.Format(format, keta));
				yield return null;
				
				if (keta == num)
				{
					break;
				}
				
				keta		= nextInt(keta, num);
			}
		}
		
		private void SetNumericText(string objname, string format, int num, int limit = 0)
		{
			if( limit != 0 )
			{
				num			= System.Math.Min(num, limit);
			}
			StartCoroutine(coSetNumericText(objname, format, num));
		}
		
		private IEnumerator coSetNumericTextWarriorExp(string objname, string format, int num1, int num2)
		{
			int				keta	= nextInt(0, num1);
			
			for (;;)
			{
				SetText(objname, string.Format(format, keta, num2));
				yield return null;
				if (keta == num1)
				{
					break;
				}
				
				keta			= nextInt(keta, num1);
			}
		}
		
		/// <summary>
		/// Only the ones digit is shown. With num 23 the remainder is 3, so spriteExp1 to
		/// spriteExp3 are shown and spriteExp4 to spriteExp9 are hidden.
		/// </summary>
		private void SetSpriteWarriorExp(string objname, int num)
		{
			num					%= 10;
			
			for (int i = 1; i < 10; ++i)
			{
				string			s = string.Format("{0}/spriteExp{1}", objname, i);
				Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, s ).gameObject.SetActive(i <= num);
			}
		}
		
		/// <summary>
		/// Counts from 0 to num, one step every 0.05 seconds. The label shows the count rounded
		/// down to tens, with 0 below ten, so 23 shows 20, and the sprites show the ones digit.
		/// </summary>
		private IEnumerator coSetSpriteWarriorExp(string objname, string format, int num)
		{
			for (int i = 0; i <= num; ++i)
			{
				SetText(objname + "/labelExp", string.Format(format, 10 <= i ? i - (i % 10) : 0));
				SetSpriteWarriorExp(objname, i);
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		private void SetNumericTextPyramidExp(string objname, string format, int num1, int num2, int limit = 0)
		{
			if( limit != 0 )
			{
				num1		= System.Math.Min(num1, limit);
			}
			StartCoroutine(coSetNumericTextWarriorExp(objname, format, num1, num2));
		}
		
		private void SetNumericTextWarriorExp(string objname, int num1, int num2, int limit = 0)
		{
			if( limit != 0 )
			{
				num1		= System.Math.Min(num1, limit);
			}
			StartCoroutine(coSetSpriteWarriorExp(objname + "/objectExps", "{0,2}", num1));
		}
		
		/// <summary>
		/// An empty quest count is treated as 1 so the division cannot fail, and zero clears give
		/// 0%. Integer division truncates: 7 clears of 9 gives 700 / 9 = 77. The result is then
		/// clamped to the range 0 to 100.
		/// </summary>
		private int CalcQuestClearRate(int total_quest_clear, int total_quest_num)
		{
			total_quest_num		= total_quest_num == 0 ? 1 : total_quest_num;
			return Prirerex.Util.Clamp<int>(total_quest_clear * 100 / total_quest_num, 0, 100);
		}

		void Start()
		{
			Root.Get().InvokeSceneLoadEnd( this );
		}

		void Update()
		{
		}

		void SceneChangeBeforeFlow()
		{
		}
		
		public override string stMenuTitle { get { return "【設定】"; } }
		public override string stMenuDetail { get { return string.Empty; } }
	}
}
