/*
 * Debug login path. When active, Login skips the normal flow: it either loads only master data, or
 * logs in with a stored unique name and loads the whole player state, and then runs the given
 * action. Two switches control this. Stub mode can only be turned on while a profile is set. Web
 * mode is turned off by Login once its full load completes. With neither a profile nor web mode,
 * Login just runs the action.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using _Debug;

using Game;

namespace _Debug {
	public class DebugWebAPI {
		public class Profile {
			public string unique_name { get; set; }
			public string project_root { get; set; }
		}
		private static Profile profile = null;
		private static bool stub_on = false;
		private static bool web_mode = false;
		/// <summary>
		/// PlayerPrefs keys that hold a stored login string; Login reads only the android one.
		/// </summary>
		private const string ios_login_key = "yuba.ios_login_key";
		private const string android_login_key = "yuba.android_login_key";
		private static readonly Dictionary<string, Profile> profiles
			= new Dictionary<string, Profile> {
				{
					"devmachine7-PC",
					new Profile {
						unique_name = "TEST0001",
						project_root = @"C:\gene_client\Yuba",
					}
				},
			};

		public static void SetLocalMode(bool _stub_on = true)
		{
			// Stub mode is turned on only when a profile is set, whatever flag is passed.
			stub_on = (null != profile) && _stub_on;
		}

		public static void SetWebMode(bool flag = true)
		{
			web_mode = flag;
		}

		public static bool IsActive()
		{
			return (profile != null) || web_mode;
		}

		public static bool IsStubOn()
		{
			return stub_on;
		}

		public static void Login(Action action)
		{
			if (!IsActive()) {
				action();
				return;
			}

			// Stub mode loads the settings and master tables only, with no login and no user data.
			if (stub_on) {
				int charge_type = 3;
				var api = new WebAPI ();
				api.MasterSetting ();
				api.MasterArticle (charge_type, 0, 1000);
				api.MasterWarrior (0, 1000);
				api.MasterPrayer (0, 1000);
				api.MasterMemoryPiece (0, 1000);
				api.RequestAllEnd( () => {
					Game.GameData.SetSetting(WebAPI._MasterSettingData);
					GeneDB.MasterArticle.Initialize(WebAPI._MasterArticleData.master_article_list);
					GeneDB.MasterWarrior.Initialize(WebAPI._MasterWarriorData.master_warrior_list);
					GeneDB.MasterPrayer.Initialize(WebAPI._MasterPrayerData.master_prayer_list);

					action();
				});
			} else if (web_mode) {
				string uuid = string.Empty, _user_unique_name = string.Empty;
				int charge_type = 3;    // 3:amazon

				// Reads the unique name stored under the login key; the uuid part is not used.
				GetLoginKey(out uuid, out _user_unique_name, android_login_key);
				WebAPI.user_unique_name = _user_unique_name;
				var api = new WebAPI ();
				api.DebugUserLoginUnique_name (WebAPI.user_unique_name, charge_type);
				api.SetErrorFunction (code => {
					return false;
				});
                api.RequestAllEnd( () => {
                    // This second batch is queued only after the login batch ends.
                    var api2 = new WebAPI ();
					api2.MasterSetting ();
					api2.MasterArticle (charge_type, 0, 1000);
					api2.MasterWarrior (0, 1000);
					api2.MasterPrayer (0, 1000);
					api2.MasterMemoryPiece (0, 1000);
					api2.AlbumPrayerList (0, 1000);
					api2.UserInfo ();
					api2.HomeInfo ();
					api2.OrdealList (0, 1000); // アチーブ情報を初期化するのに必要
					api2.AchievementList (0, 1000);
					api2.WarriorList (1, 0, 1000);
					api2.PrayerList (0, 0, 1000);
					api2.PartyList (0, 1000);
					api2.QuestList (0, 1000);
					api2.AnnounceMessage (0, 1000);

					api2.RequestAllEnd(() => {
						Game.GameData.SetSetting(WebAPI._MasterSettingData);

						GeneDB.MasterArticle.Initialize(WebAPI._MasterArticleData.master_article_list);
						GeneDB.MasterWarrior.Initialize(WebAPI._MasterWarriorData.master_warrior_list);
						GeneDB.MasterPrayer.Initialize(WebAPI._MasterPrayerData.master_prayer_list);

						// Order matters here. User info and lists are stored before the param
						// lists are built, and InitSaveData reads the user info and party list set
						// just above.
						Game.PrayerCollection.MakeCollection(WebAPI._AlbumPrayerListData);
						UserData ud = UserData.userData;
						ud.SetUserData(WebAPI._UserInfoData);
						ud.SetHomeInfoData(WebAPI._HomeInfoData);
						ud.warriorList = WebAPI._WarriorListData.warrior_list;
						ud.prayerList = WebAPI._PrayerListData.prayer_list;
						ud.partyList = WebAPI._PartyListData.party_list;

						Game.GameData.MakeWarriorParamList();
						Game.GameData.MakePrayerParamList();

						UserData.userData.InitSaveData();

						MasterQuestData.SetQuestData(WebAPI._QuestListData);

						Game.GameData.CheckFirstPrayer(
							() => {

								// Turning web mode off means IsActive falls back to the profile
								// check on later calls.
								web_mode = false;
								Game.AssetResourceControl.Initialize(() => {
									ValriNex.ActionTableUtil.Initialize(()=>{
										GeneAsset.Initialize();
										if(null != action)
											action();
									});
								});
							}
						);
					});
				});
			}
		}

		public static bool CallStub(string api,
			Func<string, bool> verification = null)
		{
			// Returns false at once unless stub mode is on. Otherwise it passes the path to
			// verification, if one is given, and returns true.
			if (!stub_on)
				return false;
			string path = string.Empty;
			try {
				
			} catch {
				return false;
			}
			if (null != verification)
				verification (path);
			return true;
		}

		/*
		 * ローカルに保存しているユーザーID・ユニークネームを取得する
		 */
		public static void GetLoginKey(out string uuid, out string user_unique_name, string key) {
			// The stored string has the form uuid:unique name, and missing parts become empty. For
			// example, "abc" gives uuid abc and an empty name.
			string login_key = PlayerPrefs.GetString(key);
			string[] v = login_key.Split(':');
			uuid = (0 < v.Length) ? v[0] : string.Empty;
			user_unique_name = (1 < v.Length) ? v[1] : string.Empty;
		}
	}
}
