using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// Scene root of the party set screen: it loads the user's warriors, prayers and parties,
	/// shows the selected party and reports the home and return buttons to its task.
	/// </summary>
	public class PartySetStage2 : MonoBehaviour
	{
		public static PartySetStage2 _stage;

		public Action onHome = null;
		public Action onReturn = null;

		private GameObject UI_Main;

		void Awake()
		{
			// Debug start of this scene alone.
			if (!Root.isInitialized)
			{
				Root.Initialize(typeof(PartySetTask2));
			}
			_stage = this;
		}

		void Start()
		{
			Root.Get().InvokeSceneLoadEnd(this);
		}

		void OnDestroy()
		{
			if (_stage == this)
			{
				_stage = null;
			}
		}

		/// <summary>
		/// Loads the lists the screen shows, then builds it and calls end.
		/// </summary>
		public void WebLoad(Action end)
		{
			WebAPI api = new WebAPI();
			api.WarriorList(1, 0, 1000);
			api.PrayerList(0, 0, 1000);
			api.PartyList(0, 1000);
			api.RequestAllEnd(delegate ()
			{
				UserData user = UserData.userData;
				user.warriorList = WebAPI._WarriorListData.warrior_list;
				user.prayerList = WebAPI._PrayerListData.prayer_list;
				user.partyList = WebAPI._PartyListData.party_list;
				GameData.MakeWarriorParamList();
				GameData.MakePrayerParamList();
				user.InitSaveData();
				this.Initialize();
				if (end != null)
				{
					end();
				}
			});
		}

		private void Initialize()
		{
			this.UI_Main = Util.Find(this.gameObject, "UI Main");
			GameObject title = Util.Find(this.UI_Main, "title");
			UIButton btn_home = Util.FindAndGetComponent<UIButton>(title, "btn/btn_home");
			GeneUtil.SetButtonScale(btn_home);
			GeneUtil.SetButtonSe(btn_home, GeneSound.SE.CLICK, false);
			GeneUtil._EventDelegate.Set(btn_home.onClick, delegate () {
				if (this.onHome != null)
				{
					this.onHome();
				}
			});
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(title, "btn/btn_return");
			GeneUtil.SetButtonScale(btn_return);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL, false);
			GeneUtil._EventDelegate.Set(btn_return.onClick, delegate () {
				if (this.onReturn != null)
				{
					this.onReturn();
				}
			});
			this.updateParty();
		}

		public void OnStart()
		{
			this.updateParty();
		}

		/// <summary>
		/// The party being edited: the one of the selected slot.
		/// </summary>
		public WebAPIData.PartyList getPartyList()
		{
			UserData user = UserData.userData;
			return user.partyList[user.selectSlot];
		}

		/// <summary>
		/// Shows the warriors of the party being edited in the three warrior views.
		/// </summary>
		public void updateParty()
		{
			WebAPIData.PartyList party = this.getPartyList();
			string[] ids = new string[] { party.warrior1_serial_id, party.warrior2_serial_id, party.warrior3_serial_id };
			for (int i = 0; i < ids.Length; i++)
			{
				WarriorView view = Util.FindAndAddComponentIfNotExist<WarriorView>(this.UI_Main, string.Format("party/warrior_base{0:D2}/warrior", i + 1));
				GameData.WarriorParam warrior = GameData.GetWarriorParam(ids[i]);
				if (warrior != null)
				{
					view.SetParam(warrior, i + 1, false);
				}
				view.gameObject.SetActive(warrior != null);
			}
		}
	}
}
