using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class WebAPI {
	/// <summary>
	/// Starting value of the static common_key and the value RestCommonkey restores before each
	/// login or account creation. InitBuffer keys the AES converter from common_key as it stands
	/// when a buffer is built, so a buffer built straight after a reset uses this value.
	/// </summary>
	private const string common_key_org = "YOUR_COMMON_KEY";
	public const string ReciveUnity = "reciveUnity";

	/// <summary>
	/// Shared by every instance and read on each SendMessage and RequestAllEnd call. Changing it
	/// affects only requests issued afterwards; requests already queued keep the verifier and
	/// handlers they were built with.
	/// </summary>
	public static MODE apimode = MODE.normal;

	/// <summary>
	/// SendMessage treats local and tutorial alike: a recorded reply for the endpoint path goes
	/// straight to the verifier, and only when none is found does the request go to the network.
	/// Record sends normally but wraps the verifier so that each raw reply is written first. Normal
	/// uses neither path.
	/// </summary>
	public enum MODE : int
	{
		normal = 0,
		local = 1,
		record = 2,	//共通処理はそのままで、結果だけローカルファイルから取り出して実行する
		tutorial = 3,
	}

	// バッファ
	private Prirerex.RequestWWWBuffer buf;

	// バッファのグループ
	private Prirerex.RequestWWWGroup group;

	//　暗号化
	private Gene.GeneAes aes;

	// 全リクエスト終了時に呼ばれるアクション
	private Action AllEndAction;

	// 通信中断時に呼ばれるアクション
	private Action AbortAction;
	/// <summary>
	/// The stored action is one-shot: OnAbort clears the field before invoking it, so it has to be
	/// set again before each request whose abort should be observed.
	/// </summary>
	public void SetAbortAction(Action action)
	{
		AbortAction = action;
	}

	// APIに任意のエラーが返ってきた時のActionセット
	private Func<int,bool> ErrorFunction;
	/// <summary>
	/// Consulted only for status codes that ShowErrorDialog has no dedicated case for. Returning
	/// true means the caller handled the error: only the wait overlay is hidden and the queue is
	/// left as it is. Returning false, or having no function set, falls back to the generic message
	/// dialog, whose button clears the queue.
	/// </summary>
	public void SetErrorFunction(Func<int,bool> func)
	{
		ErrorFunction = func;
	}

	// セッションキー
	public static string session_key = string.Empty;

	// 接続中表示
	public static bool show_connection;

	// 受信データ
	public static LoginData _LoginData;
	/// <summary>
	/// Apart from _UserInfoData, which verifyUserInfo writes only on success, each of these is
	/// passed by out to its endpoint's verifier, and that verifier assigns null first. A failed,
	/// version-rejected or unparsable reply therefore replaces the previous result with null
	/// instead of leaving it intact, so readers must check for null after RequestAllEnd fires.
	/// </summary>
	public static WebAPIResponse.DmmPreloginData _DmmPreloginData;
	public static WebAPIResponse.UserLoginDmmData _UserLoginDmmData;
	public static WebAPIResponse.UserCreateIosData _UserCreateIosData;
	public static WebAPIResponse.UserLoginIosData _UserLoginIosData;
	public static WebAPIResponse.UserCreateAndroidData _UserCreateAndroidData;
	public static WebAPIResponse.UserLoginAndroidData _UserLoginAndroidData;
	public static WebAPIResponse.UserSessionRefreshData _UserSessionRefreshData;
	public static WebAPIResponse.UserInfoData _UserInfoData;
	/// <summary>
	/// Written only by verifyUserInfo from a successful user info reply. The user_unique_name
	/// parameters of UserLoginIos, UserLoginAndroid and PasscodePut2 shadow this field, so those
	/// methods send their argument and never read this value.
	/// </summary>
	public static string user_unique_name;
	public static WebAPIResponse.ExecuteCampaignCodeData _ExecuteCampaignCodeData;
	public static WebAPIResponse.ExecuteUserExtendData _ExecuteUserExtendData;
	public static WebAPIResponse.MasterSettingData _MasterSettingData;
	public static WebAPIResponse.MasterArticleData _MasterArticleData;
	public static WebAPIResponse.MasterWarriorData _MasterWarriorData;
	public static WebAPIResponse.MasterPrayerData _MasterPrayerData;
	public static WebAPIResponse.MasterMemoryPieceData _MasterMemoryPieceData;
	public static WebAPIResponse.MasterYubaLevelListData _MasterYubaLevelListData;
	public static WebAPIResponse.PasscodeGetData _PasscodeGetData;
	public static WebAPIResponse.PasscodePutData _PasscodePutData;
	public static WebAPIResponse.PresentListData _PresentListData;
	public static WebAPIResponse.PresentGetData _PresentGetData;
	public static WebAPIResponse.HomeInfoData _HomeInfoData;
	public static WebAPIResponse.HomeStampcardData _HomeStampcardData;
	public static WebAPIResponse.ExecutePyramidLevelupData _ExecutePyramidLevelupData;
	public static WebAPIResponse.CoupleListData _CoupleListData;
	public static WebAPIResponse.PregnancyListData _PregnancyListData;
	public static WebAPIResponse.ExecuteSharebedData _ExecuteSharebedData;
	public static WebAPIResponse.ExecuteChildbearingData _ExecuteChildbearingData;
	public static WebAPIResponse.WarriorListData _WarriorListData;
	public static WebAPIResponse.WarriorInfoData _WarriorInfoData;
	public static WebAPIResponse.ExecuteWarriorSacrificeData _ExecuteWarriorSacrificeData;
	public static WebAPIResponse.ExecuteWarriorHealData _ExecuteWarriorHealData;
	public static WebAPIResponse.ExecuteWarriorSlotData _ExecuteWarriorSlotData;
	public static WebAPIResponse.ExecuteWarriorLockData _ExecuteWarriorLockData;
	public static WebAPIResponse.PrayerListData _PrayerListData;
	public static WebAPIResponse.PrayerInfoData _PrayerInfoData;
	public static WebAPIResponse.ExecutePrayerLevelupData _ExecutePrayerLevelupData;
	public static WebAPIResponse.ExecutePrayerEvolutionData _ExecutePrayerEvolutionData;
	public static WebAPIResponse.ExecutePrayerSacrificeData _ExecutePrayerSacrificeData;
	public static WebAPIResponse.ExecutePrayerLifeseedData _ExecutePrayerLifeseedData;
	public static WebAPIResponse.ExecutePrayerLevelmaxupData _ExecutePrayerLevelmaxupData;
	public static WebAPIResponse.ExecutePrayerCuretirednessData _ExecutePrayerCuretirednessData;
	public static WebAPIResponse.ExecutePrayerCureGroupData _ExecutePrayerCureGroupData;
	public static WebAPIResponse.ExecutePrayerLockData _ExecutePrayerLockData;
	public static WebAPIResponse.ExecutePrayerFavoriteData _ExecutePrayerFavoriteData;
	public static WebAPIResponse.YubaInfoData _YubaInfoData;
	public static WebAPIResponse.ExecuteYubaLevelupData _ExecuteYubaLevelupData;
	public static WebAPIResponse.PartyListData _PartyListData;
	public static WebAPIResponse.PartySlotData _PartySlotData;
	public static WebAPIResponse.PartySetData _PartySetData;
	public static WebAPIResponse.PartyReleaseData _PartyReleaseData;
	public static WebAPIResponse.PartyPresetData _PartyPresetData;
	public static WebAPIResponse.PartyPrelistData _PartyPrelistData;
	public static WebAPIResponse.PartySelectData _PartySelectData;
	public static WebAPIResponse.ExecutePartyRecoveryData _ExecutePartyRecoveryData;
	public static WebAPIResponse.QuestChecknewData _QuestChecknewData;
	public static WebAPIResponse.QuestListData _QuestListData;
	public static WebAPIResponse.QuestStartData _QuestStartData;
	public static WebAPIResponse.QuestEndData _QuestEndData;
	public static WebAPIResponse.QuestPrayerCandidateData _QuestPrayerCandidateData;
	public static WebAPIResponse.GachaStartData _GachaStartData;
	public static WebAPIResponse.GachaEndData _GachaEndData;
	public static WebAPIResponse.EventListData _EventListData;
	public static WebAPIResponse.EventRewardListData _EventRewardListData;
	public static WebAPIResponse.EventEpisodeGetData _EventEpisodeGetData;
	public static WebAPIResponse.AlbumListData _AlbumListData;
	public static WebAPIResponse.AlbumWarriorListData _AlbumWarriorListData;
	public static WebAPIResponse.AlbumPrayerListData _AlbumPrayerListData;
	public static WebAPIResponse.AlbumWarriorSacrificeData _AlbumWarriorSacrificeData;
	public static WebAPIResponse.OrdealListData _OrdealListData;
	public static WebAPIResponse.OrdealRewardData _OrdealRewardData;
	public static WebAPIResponse.AchievementListData _AchievementListData;
	public static WebAPIResponse.AchievementRewardData _AchievementRewardData;
	public static WebAPIResponse.ExecuteAchievementReviewData _ExecuteAchievementReviewData;
	public static WebAPIResponse.PyramidEpisodeData _PyramidEpisodeData;
	public static WebAPIResponse.FriendCodeGetData _FriendCodeGetData;
	public static WebAPIResponse.FriendCodePutData _FriendCodePutData;
	public static WebAPIResponse.FriendRewardListData _FriendRewardListData;
	public static WebAPIResponse.FriendAchievementListData _FriendAchievementListData;
	public static WebAPIResponse.FriendRewardGetData _FriendRewardGetData;
	public static WebAPIResponse.FriendAchievementGetData _FriendAchievementGetData;
	public static WebAPIResponse.TutorialGetData _TutorialGetData;
	public static WebAPIResponse.ExecuteTutorialStepData _ExecuteTutorialStepData;
	public static WebAPIResponse.ExecuteTutorialSaveData _ExecuteTutorialSaveData;
	public static WebAPIResponse.EpisodeListData _EpisodeListData;
	public static WebAPIResponse.EpisodeGetData _EpisodeGetData;
	public static WebAPIResponse.ExecuteEpisodeReleaseData _ExecuteEpisodeReleaseData;
	public static WebAPIResponse.AnnounceMessageData _AnnounceMessageData;
	public static WebAPIResponse.AnnounceAdvertiseData _AnnounceAdvertiseData;
	public static WebAPIResponse.AnnounceBannerData _AnnounceBannerData;
	public static WebAPIResponse.PaymentDmmReserveData _PaymentDmmReserveData;
	public static WebAPIResponse.PaymentDmmExecuteData _PaymentDmmExecuteData;
	public static WebAPIResponse.PaymentIosReserveData _PaymentIosReserveData;
	public static WebAPIResponse.PaymentIosExecuteData _PaymentIosExecuteData;
	public static WebAPIResponse.PaymentAndroidReserveData _PaymentAndroidReserveData;
	public static WebAPIResponse.PaymentAndroidExecuteData _PaymentAndroidExecuteData;
	public static WebAPIResponse.PaymentHistoryData _PaymentHistoryData;
	public static WebAPIResponse.DmmPaymentData _DmmPaymentData;
	public static WebAPIResponse.DmmLifecycleData _DmmLifecycleData;
	public static WebAPIResponse.DebugTypeData _DebugTypeData;
	public static WebAPIResponse.DebugUserCreateData _DebugUserCreateData;
	public static WebAPIResponse.DebugUserLoginData _DebugUserLoginData;
	public static WebAPIResponse.DebugUserLoginUnique_nameData _DebugUserLoginUnique_nameData;
	public static WebAPIResponse.DebugUserLogoutData _DebugUserLogoutData;
	public static WebAPIResponse.DebugEncryptData _DebugEncryptData;
	public static WebAPIResponse.DebugDecryptData _DebugDecryptData;
	public static WebAPIResponse.DebugDmmapiCallbackData _DebugDmmapiCallbackData;
	public static WebAPIResponse.TextMessageData _TextMessageData;
	
	//--------------------------------------
	//

	// APIURLを決める
	static string loadedAPIURL = string.Empty;
	/// <summary>
	/// Resolved lazily from the text resource APIServerURL and cached in loadedAPIURL. When no
	/// usable line is found, the empty result is not cached, so the resource is read again on the
	/// next access.
	/// </summary>
	public static string apiURL
	{ 
		get
		{
			// A non-empty cache short-circuits the lookup, so edits to the resource are not seen
			// once a URL has been cached.
			if(!string.IsNullOrEmpty(loadedAPIURL))
				return loadedAPIURL;
			
			var api_server_urls = Prirerex.Util.ResourceLoadString("APIServerURL");
			// Splitting on '\n' alone leaves a trailing '\r' on lines from CRLF files; the Trim
			// below removes it along with any other surrounding whitespace.
			var list = api_server_urls.Split('\n');
			foreach(var url in list)
			{
				var trim = url.Trim();
				if(string.IsNullOrEmpty(trim))
					continue;
				// Blank lines and lines whose first non-space character is '#' are skipped, and
				// the first remaining line wins. For the lines '# staging', '' and then a URL, the
				// URL is chosen and the loop breaks.
				if(trim[0] == '#')
					continue;
				// The chosen line passes through Prirerex.Util.RemoveSlashTail before caching.
				// Every endpoint path in this class begins with '/' and is appended to this base
				// by plain concatenation.
				loadedAPIURL = Prirerex.Util.RemoveSlashTail(trim);
				break;
			}
			return loadedAPIURL;
		}
	}

	//--------------------------------------
	//- WebAPIリクエスト

	// WebAPIを呼ぶ
	public void SendMessage(string api, Dictionary<string, string> param, Func<string, bool> verification = null)
	{
		// Builds the buffer and group on first use, or after RestCommonkey has discarded them. It
		// runs before the stub check, so even a stubbed call leaves a buffer in place.
		InitBuffer ();

		// ダミー(デバッグ用に)
		if(_Debug.DebugWebAPI.CallStub(api, verification))
		{
			// When the debug stub takes the call, SendMessage ends here: nothing is recorded, read
			// from local files or queued, and this method shows no wait overlay.
			return;
		}

		// The request URL is the cached base plus the endpoint path; a base ending in '/api' and
		// the path '/user/info' give a URL ending in '/api/user/info'.
		Gene.GeneRequestParam rp = new Gene.GeneRequestParam (apiURL + api);

		// URLエンコード
		foreach (var p in param)
		{
			// Copies every caller parameter into the request's variable table in the dictionary's
			// enumeration order. The keys are already unique, so no entry overwrites another.
			rp.GetVariable () [p.Key] = p.Value;
		}

		// リクエストパラメータにベリフィケーションが無かったら備え付けのものをセット
		if(verification != null)
			rp.verification = verification;
		else
			rp.verification = Verification;
		// ベリフィケーションを後付で条件増やす

		// 呼んだ後でレコードする
		if(apimode == MODE.record)
		{
			// The wrapper captures whichever verifier was chosen above, custom or Verification,
			// and writes the raw reply before calling it. Failed and rejected replies are
			// therefore recorded too, and the wrapped verifier's result is returned unchanged.
			var org = rp.verification;
			
			rp.verification = (str)=>
			{
				WebAPIRecord.Write(str);
				return org(str);
			};
		}

		// ローカルでローカルファイルを使う場合
		if(apimode == MODE.local || apimode == MODE.tutorial)
		{
			// Load runs before every lookup. The lookup is keyed by the endpoint path alone, so
			// two calls to the same path with different parameters get the same recorded reply.
			WebAPIRecord.Load();
			var s = WebAPIRecord.Get(api);
			// An empty or missing recording falls through to a real network request, even in local
			// or tutorial mode.
			if(!string.IsNullOrEmpty(s))
			{
				// The verifier runs synchronously inside SendMessage, so its static result field
				// is set before this call returns. Its bool result is ignored, no abort handler is
				// attached and nothing is queued, which lets RequestAllEnd find the queue empty
				// and run its action at once.
				rp.verification(s);
				return;
			}
		}
		
		// 通信中止用
		rp.onAbort = OnAbort;

		// 通信が無い(上で終わらなかった)場合は、縛り終了のタイミングも感知するように
		group.Push(rp);

		// After every push the empty-queue wait is cleared and then registered again with
		// OnRequestAllEnd, so a batch of several SendMessage calls ends up with one registration
		// tied to the latest push instead of one per request.
		group.ClearWaitRequestEmpty ();
		group.WaitRequestEmpty (OnRequestAllEnd);
	}

	// バッファを初期化する
	private void InitBuffer()
	{
		// Everything in this block is created together, and only while buf is null. The AES key,
		// cookies, timeout and event handlers therefore all belong to one buffer lifetime, which
		// RestCommonkey ends.
		if(buf == null)
		{
			// AESを作っておく
			aes = new Gene.GeneAes ();
			// The key comes from the static common_key as it stands when the buffer is built; this
			// is the only place in the class that calls SetKey.
			aes.SetKey (common_key);

			buf = new Prirerex.RequestWWWBuffer ();

			// A push shows the wait overlay, the removed and send handlers do nothing, and errors
			// go to OnError, which chooses between retry, session refresh, a return to the title,
			// or a message.
			buf.onRequestPushed += OnRequestPushed;
			buf.onRequestRemoved += OnRequestRemoved;
			buf.onSend += OnSend;
			buf.onError += OnError;

			// Request data for this buffer is converted through RequestDataConvertAES using this
			// aes instance, so the converter and the key share the buffer's lifetime.
			var conv = new Prirerex.RequestDataConvertAES ();
			conv.aes = aes;
			buf.requestHttp.requestDataConvert = conv;

			// 30 × 1000 gives 30000, which is assigned to connectionTimeout below.
			int timeout = 30 * 1000;

			// Each buffer gets a fresh cookie container, so any cookies from the server are
			// dropped whenever RestCommonkey discards the buffer.
			var cc = new System.Net.CookieContainer ();
			buf.requestHttp.cookieContainer = cc;

			buf.requestHttp.connectionTimeout = timeout;

			// 証明書関係のデリゲートを設定
			// コレ実装無くともとりあえず動作するが
			// ノートPC(オムニブック)とXperia(TL)だと動作しないため、必要です
			System.Net.ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;
		}

		// The group wraps the current buffer. RestCommonkey nulls both fields together, so a
		// rebuilt group is never attached to a discarded buffer.
		if (group == null)
		{
			group = new Prirerex.RequestWWWGroup (buf);
		}
	}

	// 共通鍵およびセッションキーの無効化
	void RestCommonkey()
	{
		// Restores the original key and empties session_key. Callers that add a key parameter
		// after this, such as UserLoginDmm and the debug login calls, therefore send an empty key.
		common_key = common_key_org;
		session_key = string.Empty;

		// バッファを捨ててしまう
		this.buf = null;
		// Dropping buf and group abandons any queued requests and their end-wait registration, and
		// the next SendMessage builds new ones through InitBuffer. insertSessionRefresh, and
		// RequestAllEnd in local or tutorial mode, dereference these fields, so they need a
		// SendMessage to have run first.
		this.group = null;
	}


	//--------------------------------------
	//- グループ操作

	// リクエストキューが全て終わった時に呼ばれるアクション
	public void RequestAllEnd(Action action)
	{
		// In local or tutorial mode each recorded reply was already verified inside SendMessage,
		// so an empty queue means all the work is done. The action then runs at once, no overlay
		// is shown and AllEndAction is left unchanged. group must already exist here, or this
		// check throws.
		if ((apimode == MODE.local || apimode == MODE.tutorial) && group.requestCount == 0)
		{
			action ();
			return;
		}

		// Shows the wait overlay. It is hidden again by OnRequestAllEnd when the queue drains, or
		// by the error-dialog paths.
		ShowWaitDialog ();

		// デバッグのスタブオンの場合、リクエストは一切されない。終わりません。
		if(_Debug.DebugWebAPI.IsStubOn())
		{
			// With the debug stub on, no request reaches the queue, so the action runs right away;
			// it is still stored as AllEndAction on the next line.
			action ();
		}

		// A single slot: a later RequestAllEnd replaces an earlier action. OnRequestAllEnd does
		// not clear it, so it stays registered until it is replaced or RequestAllClear nulls it.
		AllEndAction = action;
	}

	// リクエストキューを終わらせる
	public void RequestAllClear()
	{
		// group is null before the first SendMessage and after RestCommonkey, hence the check. The
		// pending action is dropped either way, so a cleared batch never reports completion.
		if(group != null)
			group.Clear ();
		AllEndAction = null;
	}


	//--------------------------------------
	//-

	// グロバスの拡張メソッドのCoroutineは使いたくないので
	public void MastarLoad(Action action = null)
	{
		// Runs coMastarLoad on the object returned by Root.Get(), so the caller need not own a
		// coroutine runner. action runs only after all master data is installed.
		var root = Root.Get();
		root.StartCoroutine(coMastarLoad(action));
	}
	// Coroutineで通信したデータを受け取る(通信には時間がかかるので)
	public IEnumerator coMastarLoad(Action action = null)
	{
		// Set to true just before the wait and cleared by the RequestAllEnd action; the loop below
		// yields until then.
		bool wait_flag=false;

		// タイプ無しの情報はデフォルトでファイコインを取る
		int charge_type = 3;

		//-- マスター取得
		MasterSetting ();
		// Passes 3 explicitly; MasterArticle would also turn the default 0 into 3.
		MasterArticle (charge_type);
		MasterWarrior ();
		MasterPrayer ();
		MasterMemoryPiece ();
		MasterYubaLevel();

		AlbumPrayerList(); // 残留?
		
		// All seven requests are queued before waiting, so a single RequestAllEnd covers the whole
		// batch. In local or tutorial mode with every reply recorded, the action runs inside this
		// call and the loop below is skipped.
		wait_flag = true;
		RequestAllEnd (() =>
		{
			wait_flag = false;
		});
		// yield return 0 resumes the coroutine on the next frame, so the flag is checked once per
		// frame.
		while(wait_flag) {
			yield return 0;
		}

		//-- マスター受け取り。

		//-- マスターをどこかに登録する
		Game.GameData.SetSetting(_MasterSettingData);
		GeneDB.MasterArticle.Initialize (_MasterArticleData.master_article_list);
		GeneDB.MasterWarrior.Initialize (_MasterWarriorData.master_warrior_list);
		GeneDB.MasterPrayer.Initialize (_MasterPrayerData.master_prayer_list);
		GeneDB.MasterYubaLevel.Initialize (_MasterYubaLevelListData.master_yuba_level_list);

		// 一応残留
		Game.PrayerCollection.MakeCollection(WebAPI._AlbumPrayerListData);

		// action is optional; with null the coroutine simply ends after installation.
		if (action != null)
		{
			action ();
		}
	}

	/// <summary>
	/// Coroutine connectivity check: it queues a user info request, waits frame by frame until
	/// RequestAllEnd's action clears the flag, and then asserts that _UserInfoData is set.
	/// verifyUserInfo only assigns that field on success and never resets it, so a value left by an
	/// earlier successful call also satisfies the assertion.
	/// </summary>
	public IEnumerator test()
	{
		bool wait = true;

		UserInfo ();

		RequestAllEnd(()=>
		{
			// 待ち終了
			wait = false;

		});

		// 終了待ち待ち
		while (wait)
		{
			yield return 0;
		}

		//-- WebAPIのテストとして、ユーザ情報にアクセスできてたらテストサーバに接続できてるってこと

		var info = WebAPI._UserInfoData;
		Prirerex.Log.Assert (info != null);

	}

	//--
	//==========================================================

	/******************************
	 * WebAPI : ユーザー作成
	 *
	 * @param string  login_id     ログインID     
	 * @param string  user_name    ユーザ名
	 * @param string  password     パスワード
	 * @return ユーザseq
	 ******************************/
	public void UserCreate(string login_id, string user_name, string password)
	{
		// Uses the capitalised path '/User/Create' and no custom verifier, so SendMessage falls
		// back to Verification: success only means an ok envelope, and nothing from the reply is
		// stored.
		string api = "/User/Create";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["login_id"] = login_id;
		param["user_name"] = user_name;
		param["password"] = password;
		SendMessage (api, param);
	}

	/******************************
	 * WebAPI : ログイン
	 *
	 * @param string  user_id          
	 ******************************/
	public void Login(string user_id, string onetime_key = "")
	{
		// 共通鍵をここでリセットさせる
		RestCommonkey();

		// RestCommonkey has just emptied session_key and restored the original key, so this
		// request goes out through a fresh buffer keyed with that key. It shares its path with
		// UserLoginDmm but sends user_id and is checked by verifyLogin.
		string api = "/user/login/dmm";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["user_id"] = user_id;
		param["onetime_key"] = onetime_key;
		SendMessage (api, param, verifyLogin);
	}
	/**
	 * ログインの検証
	 */
	public bool verifyLogin(string recv)
	{
		// Returns false for a version mismatch, a non-ok status, or data that does not parse as
		// LoginData. In those cases _LoginData, session_key and common_key keep their current
		// values, which right after RestCommonkey are the reset ones.
		bool res = false;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			// The envelope's data field is itself JSON text and is parsed a second time into
			// LoginData. This call passes true as the second ToObject argument; verifyRecive
			// passes none.
			var data = Prirerex.JsonUtil.ToObject<LoginData> (recv_json.data, true);
			if(data !=null)
			{
				_LoginData = data;
				// Every later call sends the new session key as its key parameter. The new common
				// key reaches the AES converter only when InitBuffer next builds a buffer.
				session_key = data.key;
				common_key = data.common_key;
				res = true;
			}
		}

		return res;
	}
	//.post login
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : セッションリフレッシュ
	 *
	 * @param string  key        
	 ******************************/
	public void SessionRefresh()
	{
		// Sends the current session_key and, through verifySessionRefresh, replaces it with the
		// key from the reply; the reply object itself is not kept.
		string api = "/user/session/refresh";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, verifySessionRefresh);
	}
	/**
	 * 
	 * @return 
	 */
	public bool verifySessionRefresh(string recv)
	{
		// On any failure session_key is left untouched, so later calls keep sending the old key.
		bool res = false;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			// Only key is read from the payload, through SessionData; any other fields in it are
			// ignored.
			var data = Prirerex.JsonUtil.ToObject<SessionData> (recv_json.data, true);
			if(data !=null)
			{
				session_key = data.key;
				res = true;
			}
		}

		return res;
	}
	//.post verifySessionRefresh
	//--
	//==========================================================

	/******************************
	 * WebAPI : セッションリフレッシュ(リクエストキューに積む処理)
	 ******************************/
	public void insertSessionRefresh()
	{
		// Builds the refresh request by hand instead of through SendMessage, so no debug stub,
		// record wrapper or local-file lookup applies and InitBuffer is not called. buf must
		// already exist, as it does when this runs from the error path.
		string api = "/user/session/refresh";

		Gene.GeneRequestParam rp = new Gene.GeneRequestParam (apiURL + api);
		
		// The key is session_key at the moment the request is built, which is the key the server
		// just reported as expired; verifySessionRefresh replaces it when the reply arrives.
		rp.GetVariable () ["key"] = session_key;
		
		// リクエストパラメータにベリフィケーションが無かったら備え付けのものをセット
		rp.verification = verifySessionRefresh;

		// 通信中止用
		rp.onAbort = OnAbort;

		// The onSend hook only writes a log line when the refresh goes out.
		rp.onSend = () =>
		{
			Prirerex.Log.Info( "On Send SessionRefresh" );
		};

		// Goes to buf.Insert rather than group.Push, and the empty-queue wait is not re-registered
		// as it is in SendMessage.
		buf.Insert (rp);
	}
	//.post insertSessionRefresh
	//--
	//==========================================================

	/******************************
	 * WebAPI : ユーザーネーム変更
	 *
	 * @param string  user_name    ユーザ名
	 ******************************/
	public void UserRename(string user_name)
	{
		// verifyUserRename checks only the version and the status; nothing from the reply is
		// stored, and the caller learns the outcome only through the verifier's return value.
		string api = "/user/rename";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_name"] = user_name;
		SendMessage (api, param, verifyUserRename);
	}
	/**
	 * 
	 * @return 
	 */
	public bool verifyUserRename(string recv)
	{
		bool res = false;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {
			res = true;
		}

		return res;
	}
	//.post verifyUserRename
	//--
	//==========================================================

	public bool verifyRecive<T>(string recv, out T data) where T : class
	{
		// Generic verifier used by most endpoints. It returns true and sets data only when the
		// version check passes, the status is ok and the inner JSON parses as T. Because data is
		// assigned null first and callers pass a static field by out, any failure clears that
		// field.
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) 
		{
			// No second argument is passed to ToObject here, unlike verifyLogin and
			// verifyUserInfo.
			var d = Prirerex.JsonUtil.ToObject<T> (recv_json.data);
			if(d !=null)
			{
				data = d;
				res = true;
			}
		}

		return res;
	}
	/**
	 * バージョンの検証
	 * パッチサーバーと差がある場合、返す用のデータを作る。
	 */
	private bool verifyVersion(Recv recv)
	{
		// Starts out accepted: a null envelope, or one with a null or empty version, skips every
		// check and passes without touching code or difftick.
		bool res = true;

		if(recv != null &&
		   recv.version != null &&
		   recv.version != string.Empty)
		{
			// クライアントのバージョン
			var verClient = Game.GeneUtil.GetVersion();

			// Both versions are split on '.' and compared part by part as integers. A part that is
			// not a number parses as 0 through TryParse, so a part 'x' compares equal to '0'.
			string[] param = recv.version.Split('.');
			string[] clientParam = verClient.Split('.');

			// Worked cases: server 1.2.0 against client 1.3 returns true at the second part (2 <
			// 3) before any later step runs. Server 1.4 against client 1.3 fails at the second
			// part. Server 1.3.1 against client 1.3 stops at the third part because the client has
			// none, then fails the length check. Server 1.3 against client 1.3.5 matches both
			// parts and passes.
			for (int i=0; i<param.Length; ++i)
			{
				if(clientParam.Length <= i)
					break;

				int nowValue = 0;
				int clientValue = 0;
				int.TryParse(param[i], out nowValue);
				int.TryParse(clientParam[i], out clientValue);

				// A server part lower than the client's accepts at once with res still true, which
				// also skips the length check and the clock update below.
				if(nowValue < clientValue)
					return res;

				// A higher server part marks the client as outdated, and the remaining parts are
				// not examined.
				if(nowValue > clientValue)
				{
					res = false;
					break;
				}
			}

			// 配列の数が大きい時もFalse
			if(param.Length > clientParam.Length)
			{
				// More parts on the server than on the client also counts as outdated, even when
				// every shared part matched.
				res = false;
			}

			// バージョンアップが必要
			if(!res)
			{
				// On rejection the envelope's code is rewritten to VersionError, so OnError and
				// ShowErrorDialog show the version dialog; a TermsNotAgree code from the server is
				// kept. On acceptance the else branch stores the server's datetime minus the local
				// DateTime.Now, in ticks, as difftick; a server clock 10 seconds ahead gives
				// 100,000,000 ticks.
				if(recv.code != (int)WebAPIStatus.CODE.TermsNotAgree)
					recv.code = (int)WebAPIStatus.CODE.VersionError;
			}
			else
			{
				// みんなバージョンが一緒なら多分時間も近い
				Game.GameData.difftick = (Game.GameData.StringToDate(recv.datetime) - DateTime.Now).Ticks;
			}
		}
		return res;
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : フロントプレログイン
	 *
	 * @param string  oauth_version                oauthバージョン
	 * @param string  oauth_nonce                  ノンス
	 * @param int     oauth_timestamp              タイムスタンプ    
	 * @param string  oauth_consumer_key           oauth_consumer_key
	 * @param int     opensocial_owner_id          opensocial_owner_id
	 * @param int     opensocial_viewer_id         opensocial_viewer_id
	 * @param int     opensocial_app_id            opensocial_app_id
	 * @param string  opensocial_app_url           opensocial_app_url
	 * @param string  oauth_token                  oauthトークン
	 * @param string  xoauth_signature_publickey   xoauth_signature_publickey
	 * @param string  xoauth_public_key            xoauth_public_key
	 * @param string  oauth_signature_method       oauth_signature_method
	 * @param string  oauth_signature              oauthシグニチャ
	 * @param string  user_st                      user_st
	 ******************************/
	public void DmmPrelogin(string oauth_version,
 	string oauth_nonce,
 	int oauth_timestamp,
 	string oauth_consumer_key,
 	int opensocial_owner_id,
 	int opensocial_viewer_id,
 	int opensocial_app_id,
 	string opensocial_app_url,
 	string oauth_token,
 	string xoauth_signature_publickey,
 	string xoauth_public_key,
 	string oauth_signature_method,
 	string oauth_signature,
 	string user_st)
	{
		// Forwards the caller's OAuth and OpenSocial fields unchanged, together with the current
		// session_key. The int fields are formatted with ToString, and a null string argument
		// throws NullReferenceException at its ToString call before anything is sent.
		string api = "/dmm/prelogin";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["oauth_version"] = oauth_version.ToString();
		param["oauth_nonce"] = oauth_nonce.ToString();
		param["oauth_timestamp"] = oauth_timestamp.ToString();
		param["oauth_consumer_key"] = oauth_consumer_key.ToString();
		param["opensocial_owner_id"] = opensocial_owner_id.ToString();
		param["opensocial_viewer_id"] = opensocial_viewer_id.ToString();
		param["opensocial_app_id"] = opensocial_app_id.ToString();
		param["opensocial_app_url"] = opensocial_app_url.ToString();
		param["oauth_token"] = oauth_token.ToString();
		param["xoauth_signature_publickey"] = xoauth_signature_publickey.ToString();
		param["xoauth_public_key"] = xoauth_public_key.ToString();
		param["oauth_signature_method"] = oauth_signature_method.ToString();
		param["oauth_signature"] = oauth_signature.ToString();
		param["user_st"] = user_st.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DmmPreloginData>(str, out _DmmPreloginData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : DMMログイン
	 *
	 * @param uint64  dmm_id                
	 * @param string  onetime_key           DMMからのログイン時に送られるワンタイム
	 ******************************/
	public void UserLoginDmm(string dmm_id,
 	string onetime_key)
	{
		// 共通鍵をここでリセットさせる
		RestCommonkey();

		// RestCommonkey ran just above, so the key parameter is always empty here. The reply is
		// checked by verifyUserLoginDmm, which also fills _LoginData.
		string api = "/user/login/dmm";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["dmm_id"] = dmm_id.ToString();
		param["onetime_key"] = onetime_key.ToString();
		SendMessage (api, param, (string str)=>{ return verifyUserLoginDmm(str, out _UserLoginDmmData); });
	}
	/**
	 * ログインの検証
	 */
	public bool verifyUserLoginDmm(string recv, out WebAPIResponse.UserLoginDmmData data)
	{
		// Logs on entry and on success only; a failure returns false with no further log line from
		// this method.
		Prirerex.Log.Info("verifyUserLoginDmm");
		bool res = false;
		// data starts as null and the caller passes _UserLoginDmmData by out, so a failed login
		// clears that field, while _LoginData and both keys keep their earlier values.
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.UserLoginDmmData> (recv_json.data);
			if(d !=null)
			{
				Prirerex.Log.Info("verifyUserLoginDmm:OK");
				data = d;

				// staticに保存しておく
				_LoginData = new LoginData();
				// A fresh LoginData is filled field by field from the reply rather than parsed
				// directly, so code that reads _LoginData sees the same shape whether verifyLogin
				// or one of the platform login verifiers ran.
				_LoginData.user_name = d.user_name;
				_LoginData.key = d.key;
				_LoginData.common_key = d.common_key;
				_LoginData.is_gacha = d.is_gacha;
				_LoginData.tutorial_no = d.tutorial_no;

				// The session key and the common key are replaced together, and only after the
				// payload has parsed, just as in verifyLogin.
				session_key = d.key;
				common_key = d.common_key;

				res = true;
			}
		}

		return res;
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : iOS端末からユーザーの作成
	 *
	 * @param string  uuid                 端末を一意に識別するキー
	 ******************************/
	public void UserCreateIos(string uuid)
	{
		// 共通鍵をここでリセットさせる
		RestCommonkey();
		
		// Resets the keys first, so the request carries no session key. The reply goes to
		// _UserCreateIosData through verifyRecive and does not change session_key or common_key.
		string api = "/user/create/ios";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["uuid"] = uuid.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.UserCreateIosData>(str, out _UserCreateIosData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : iOS端末からユーザー情報を取り出す
	 *
	 * @param string  uuid                 端末を一意に識別するキー
	 ******************************/
	public void UserLoginIos(string uuid, string user_unique_name)
	{
		// 共通鍵をここでリセットさせる
		RestCommonkey();
		
		// Sends the device uuid with a unique name. The user_unique_name parameter shadows the
		// static field of the same name, so the argument is sent, not the cached value; a null
		// argument throws at its ToString.
		string api = "/user/login/ios";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["uuid"] = uuid.ToString();
		param["user_unique_name"] = user_unique_name.ToString();
		SendMessage (api, param, (string str)=>{ return verifyUserLoginIos(str, out _UserLoginIosData); });
	}
	/**
	 * 
	 * @return 
	 */
	public bool verifyUserLoginIos(string recv, out WebAPIResponse.UserLoginIosData data)
	{
		// Same steps as verifyUserLoginDmm with the iOS payload type: success rebuilds _LoginData
		// and replaces both keys, and failure only nulls the out field.
		Prirerex.Log.Info("verifyUserLoginIos");
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.UserLoginIosData> (recv_json.data);
			if(d !=null)
			{
				Prirerex.Log.Info("verifyUserLoginIos:OK");
				data = d;
				
				// staticに保存しておく
				_LoginData = new LoginData();
				_LoginData.user_name = d.user_name;
				_LoginData.key = d.key;
				_LoginData.common_key = d.common_key;
				_LoginData.is_gacha = d.is_gacha;
				_LoginData.tutorial_no = d.tutorial_no;
				
				session_key = d.key;
				common_key = d.common_key;
				
				res = true;
			}
		}

		return res;
	}
	//--
	//==========================================================

	public void UserCreateAndroid(string uuid)
	{
		// 共通鍵をここでリセットさせる
		RestCommonkey();

		// Android counterpart of UserCreateIos: the keys are reset, only uuid is sent, and the
		// result is stored without changing either key.
		string api = "/user/create/android";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["uuid"] = uuid.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.UserCreateAndroidData>(str, out _UserCreateAndroidData); });
	}
	//--
	//==========================================================

	public void UserLoginAndroid(string uuid, string user_unique_name)
	{
		// 共通鍵をここでリセットさせる
		RestCommonkey();
		
		// Android counterpart of UserLoginIos; the shadowing user_unique_name argument is what
		// gets sent.
		string api = "/user/login/android";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["uuid"] = uuid.ToString();
		param["user_unique_name"] = user_unique_name.ToString();
		SendMessage (api, param, (string str)=>{ return verifyUserLoginAndroid(str, out _UserLoginAndroidData); });
	}
	/// <summary>
	/// Same steps as verifyUserLoginIos for the Android payload: success replaces _LoginData,
	/// session_key and common_key, and failure nulls only the out field.
	/// </summary>
	public bool verifyUserLoginAndroid(string recv, out WebAPIResponse.UserLoginAndroidData data)
	{
		Prirerex.Log.Info("verifyUserLoginAndroid");
		bool res = false;
		data = null;
		
		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;
		
		if (WebAPIStatus.IsOk (recv_json)) {
			
			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.UserLoginAndroidData> (recv_json.data);
			if(d !=null)
			{
				Prirerex.Log.Info("verifyUserLoginAndroid:OK");
				data = d;
				
				// staticに保存しておく
				_LoginData = new LoginData();
				_LoginData.user_name = d.user_name;
				_LoginData.key = d.key;
				_LoginData.common_key = d.common_key;
				_LoginData.is_gacha = d.is_gacha;
				_LoginData.tutorial_no = d.tutorial_no;
				
				session_key = d.key;
				common_key = d.common_key;
				
				res = true;
			}
		}
		
		return res;
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : セッションリフレッシュ
	 *
	 * @param string  key        
	 ******************************/
	public void UserSessionRefresh()
	{
		// Calls the same path as SessionRefresh but through verifyRecive, so the reply is kept in
		// _UserSessionRefreshData and session_key is not updated by this call.
		string api = "/user/session/refresh";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.UserSessionRefreshData>(str, out _UserSessionRefreshData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ユーザ情報を取得する
	 ******************************/
	public void UserInfo()
	{
		// verifyUserInfo writes _UserInfoData and user_unique_name only on success, so a failed
		// request leaves the previous values in place instead of nulling them.
		string api = "/user/info";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, verifyUserInfo);
	}
	
	/**
	 * ユーザ情報の検証
	 */
	public bool verifyUserInfo(string recv)
	{
		bool res = false;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			// Parsed with the second ToObject argument set to true, as in verifyLogin.
			var info = Prirerex.JsonUtil.ToObject<WebAPIResponse.UserInfoData> (recv_json.data, true);
			if(info !=null)
			{
				_UserInfoData = info;
				user_unique_name = info.user_unique_name;
				res = true;
			}
		}

		return res;
	}
	//.post UserInfo
	//--
	//==========================================================
	/******************************
	 * WebAPI : キャンペーンコード実行
	 *
	 * @param string  campaign_code        
	 ******************************/
	public void ExecuteCampaignCode(string campaign_code)
	{
		// campaign_code is placed in the dictionary without ToString, so a null code does not
		// throw here.
		string api = "/execute/campaign/code";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["campaign_code"] = campaign_code;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteCampaignCodeData>(str, out _ExecuteCampaignCodeData); });
	}
	//.post ExecuteCampaignCode
	//--
	//==========================================================
	/******************************
	 * WebAPI : ユーザ拡張
	 *
	 * @param int  extend_type        
	 ******************************/
	public void ExecuteUserExtend(int extend_type)
	{
		// extend_type is sent as its decimal text, for example "2" for 2.
		string api = "/execute/user/extend";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["extend_type"] = extend_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteUserExtendData>(str, out _ExecuteUserExtendData); });
	}
	//.post ExecuteUserExtend
	//--
	//==========================================================
	/******************************
	 * WebAPI : マスター : マスター情報
	 ******************************/
	public void MasterSetting()
	{
		// coMastarLoad hands _MasterSettingData to Game.GameData.SetSetting once its batch has
		// finished.
		string api = "/master/setting";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.MasterSettingData>(str, out _MasterSettingData); });
	}
	//.post MasterSetting
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : マスター : アイテム(単品)一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void MasterArticle(int charge_type = 0, int offset = 0, int count = 1000)
	{
		// A charge_type of 0 is replaced with 3 before sending, so calling with no arguments and
		// coMastarLoad's explicit 3 send the same value.
		if( charge_type == 0 )
			charge_type = 3;
		
		string api = "/master/article";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["charge_type"] = charge_type.ToString();
		// offset and count default to 0 and 1000 and are sent as given. There is no paging loop
		// here, so a caller needing rows past count has to issue further calls with a larger
		// offset.
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.MasterArticleData>(str, out _MasterArticleData); });
	}
	
	//.post MasterArticle
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : マスター : 戦士
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void MasterWarrior( 
 	int offset = 0,
 	int count = 1000)
	{
		// Same offset and count pair as MasterArticle; coMastarLoad passes master_warrior_list
		// from this result to GeneDB.MasterWarrior.Initialize.
		string api = "/master/warrior";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.MasterWarriorData>(str, out _MasterWarriorData); });
	}
	//.post MasterWarrior
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : マスター : 祈り人
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void MasterPrayer( 
 	int offset = 0,
 	int count = 1000)
	{
		// coMastarLoad passes master_prayer_list from this result to
		// GeneDB.MasterPrayer.Initialize.
		string api = "/master/prayer";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.MasterPrayerData>(str, out _MasterPrayerData); });
	}
	//.post MasterPrayer
	//--
	//==========================================================
	/******************************
	 * WebAPI : マスター : 祈り人の形見
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void MasterMemoryPiece( 
 	int offset = 0,
 	int count = 1000)
	{
		// Queued by coMastarLoad with the other master requests; its result is kept in
		// _MasterMemoryPieceData.
		string api = "/master/memorypiece";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.MasterMemoryPieceData>(str, out _MasterMemoryPieceData); });
	}
	//.post MasterMemoryPiece
	//--
	//==========================================================
	/******************************
	 * WebAPI : マスター : ユバレベル情報
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void MasterYubaLevel( 
 	int offset = 0,
 	int count = 1000)
	{
		// Its master_yuba_level_list feeds GeneDB.MasterYubaLevel.Initialize in coMastarLoad.
		string api = "/master/yubalevel";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.MasterYubaLevelListData>(str, out _MasterYubaLevelListData); });
	}
	//.post MasterYubaLevel
	//--
	//==========================================================

	/******************************
	 * WebAPI : パスコード取得処理
	 *
	 * @param string  key          
	 ******************************/
	public void PasscodeGet()
	{
		// PasscodeGet and PasscodeGet2 both write _PasscodeGetData, so whichever reply is verified
		// last is the one kept.
		string api = "/passcode/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PasscodeGetData>(str, out _PasscodeGetData); });
	}

	//--
	//==========================================================
	/******************************
	 * WebAPI : パスコード紐付け処理
	 *
	 * @param string  key          
	 * @param string  pass_code    
	 ******************************/
	public void PasscodePut(string pass_code)
	{
		// pass_code is added without ToString, so null passes through here. PasscodePut2 writes
		// the same _PasscodePutData field.
		string api = "/passcode/put";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["pass_code"] = pass_code;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PasscodePutData>(str, out _PasscodePutData); });
	}
	//.post PasscodePut
	//--
	//==========================================================
	/******************************
	 * WebAPI : パスコード取得処理2
	 *
	 * @param string  key          
	 ******************************/
	public void PasscodeGet2()
	{
		// A different path from PasscodeGet, with the same result type and the same static field.
		string api = "/passcode/get2";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PasscodeGetData>(str, out _PasscodeGetData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : パスコード紐付け処理2
	 *
	 * @param string  key          
	 * @param string  user_unique_name    
	 * @param string  pass_code    
	 ******************************/
	public void PasscodePut2(string user_unique_name, string pass_code)
	{
		// Adds user_unique_name to PasscodePut's parameters; the argument shadows the static
		// user_unique_name and is sent as given.
		string api = "/passcode/put2";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_unique_name"] = user_unique_name;
		param["pass_code"] = pass_code;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PasscodePutData>(str, out _PasscodePutData); });
	}

	//--
	//==========================================================

	/******************************
	 * WebAPI : プレゼント一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void PresentList(
 	int offset = 0,
 	int count = 1000)
	{
		// offset and count are forwarded unchanged and no further pages are requested
		// automatically.
		string api = "/present/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PresentListData>(str, out _PresentListData); });
	}
	//.post PresentList
	//--
	//==========================================================

	/******************************
	 * WebAPI : プレゼントを受ける
	 *
	 * @param int     present_get_all         プレゼント全受け取りフラグ
	 * @param uint64  user_present_box_id     受け取るプレゼントのシリアルキー(present_get_all==1の場合は不要)
	 ******************************/
	public void PresentGet(
 	int present_get_all,
 	string user_present_box_id)
	{
		// user_present_box_id is always sent, even when present_get_all is 1. A null id throws at
		// its ToString, so pass an empty string when the id is not needed.
		string api = "/present/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["present_get_all"] = present_get_all.ToString();
		param["user_present_box_id"] = user_present_box_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PresentGetData>(str, out _PresentGetData); });
	}
	//.post PresentGet
	//--
	//==========================================================

	/******************************
	 * WebAPI : ホーム情報
	 ******************************/
	public void HomeInfo()
	{
		// Checked by verifyHomeInfo, which runs the same checks as verifyRecive and stores the
		// result in _HomeInfoData.
		string api = "/home/info";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyHomeInfo(str, out _HomeInfoData); });
	}
	/**
	 * 
	 * @return 
	 */
	public bool verifyHomeInfo(string recv, out WebAPIResponse.HomeInfoData data)
	{
		// data is nulled first, so any failure clears _HomeInfoData through the caller's out
		// argument.
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.HomeInfoData> (recv_json.data);
			if(d !=null)
			{
				data = d;
				res = true;

				System.Text.StringBuilder buf = new System.Text.StringBuilder();
			}
		}

		return res;
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ホームの押せる場所(スタンプカード)
	 ******************************/
	public void HomeStampcard()
	{
		// Only the session key is sent; the reply lands in _HomeStampcardData through
		// verifyRecive.
		string api = "/home/stampcard";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.HomeStampcardData>(str, out _HomeStampcardData); });
	}

	/******************************
	 * WebAPI : ピラミッドランクを一つ上げる
	 ******************************/
	public void ExecutePyramidLevelup()
	{
		// Takes no input besides the session key; each call queues one more separate request.
		string api = "/execute/pyramid/levelup";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePyramidLevelupData>(str, out _ExecutePyramidLevelupData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 夫婦一覧
	 *
	 * @param uint64  user_warriors_id   戦士シリアルID
	 * @param int     offset             取得開始オフセット
	 * @param int     count              取得件数
	 ******************************/
	public void CoupleList(
		string user_warriors_id = "",
		int offset = 0,
 		int count = 1000)
	{
		// user_warriors_id defaults to an empty string, which is still sent as an empty parameter
		// rather than omitted.
		string api = "/couple/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_warriors_id"] = user_warriors_id.ToString();
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.CoupleListData>(str, out _CoupleListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 妊婦一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void PregnancyList(
 	int offset = 0,
 	int count = 1000)
	{
		// offset and count are sent as given, with the same defaults as the other list calls.
		string api = "/pregnancy/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PregnancyListData>(str, out _PregnancyListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 相席のみ実行
	 *
	 * @param uint64  user_warriors_id        戦士シリアルキー
	 * @param uint64  user_prayers_id         祈り人シリアルキー
	 ******************************/
	public void ExecuteSharebed(string user_warriors_id,
 	string user_prayers_id)
	{
		// Both ids are strings passed through ToString, so each must be non-null.
		string api = "/execute/sharebed";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_warriors_id"] = user_warriors_id.ToString();
		param["user_prayers_id"] = user_prayers_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteSharebedData>(str, out _ExecuteSharebedData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 生命の種を援助
	 *
	 * @param uint64  user_child_warriors_id        戦士シリアルキー
	 * @param bool    is_force
	 ******************************/
	public void ExecuteChildbearing(string user_child_warriors_id,
 	int is_force)
	{
		// is_force is an int on the wire, sent as its decimal text.
		string api = "/execute/childbearing";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_child_warriors_id"] = user_child_warriors_id.ToString();
		param["is_force"] = is_force.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteChildbearingData>(str, out _ExecuteChildbearingData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士一覧
	 *
	 * @param get_type   0：全て / 1：希望するステータスのみ(ステータスタイプ必須、競合があるのでなにか修正を)
	 * @param int        status_type   取得ステータスタイプ   0：出撃中 / 1：待機中 / 2：回復中 / 9：除隊
	 * @param int        offset        取得開始オフセット
	 * @param int        count         取得件数
	 ******************************/
	public void WarriorList(
 	int status_type = 1,
 	int offset = 0,
 	int count = 1000)
	{
		// Only status_type, offset and count are sent, with status_type defaulting to 1; the reply
		// is checked by verifyWarriorList.
		string api = "/warrior/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["status_type"] = status_type.ToString();
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyWarriorList(str, out _WarriorListData); });
	}
	/**
	 * 戦士一覧
	 */
	public bool verifyWarriorList(string recv, out WebAPIResponse.WarriorListData data)
	{
		// Runs the same checks as verifyRecive and then walks warrior_list on success; if the
		// payload parsed but warrior_list is null, the foreach throws inside the verifier.
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.WarriorListData> (recv_json.data);
			if(d !=null)
			{
				data = d;
				res = true;

				foreach(var record in data.warrior_list)
				{
					var buf = new System.Text.StringBuilder();
					buf.AppendLine("シリアルID:" + record.user_warriors_id);
					buf.AppendLine("戦士マスターID:" + record.master_warrior_id);
					buf.AppendLine("状態:" + record.status);
					buf.AppendLine("名前:" + record.warrior_name);
					buf.AppendLine("戦士レベル:" + record.warrior_level);
					buf.AppendLine("スロット数:" + record.warrior_slot_max);
					buf.AppendLine("HP最大:" + record.warrior_hp_max);
					buf.AppendLine("HP現在:" + record.warrior_hp_now);
					buf.AppendLine("HP回復完了時間:" + record.warrior_hp_max_term);
					buf.AppendLine("HP回復完了残時間(秒):" + record.warrior_hp_max_remain);
					buf.AppendLine("攻撃力:" + record.warrior_attack);
					buf.AppendLine("防御力:" + record.warrior_defense);
				}
			}
		}

		return res;
	}
	
	/******************************
	 * WebAPI : 戦士情報
	 *
	 * @param uint64  user_warriors_id         戦士シリアルキー
	 ******************************/
	public void WarriorInfo(
 	string user_warriors_id)
	{
		// The single id string is passed through ToString; the reply goes to _WarriorInfoData.
		string api = "/warrior/info";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_warriors_id"] = user_warriors_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.WarriorInfoData>(str, out _WarriorInfoData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 戦士を生贄に送る
	 *
	 * @param uint64  warrior_serial_id        生贄にする戦士のシリアルキー
	 ******************************/
	public void ExecuteWarriorSacrifice(string warrior_serial_id)
	{
		// The id is sent under the parameter name warrior_serial_id.
		string api = "/execute/warrior/sacrifice";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["warrior_serial_id"] = warrior_serial_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteWarriorSacrificeData>(str, out _ExecuteWarriorSacrificeData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士のHP回復実行処理
	 *
	 * @param uint64  warrior_serial_id        戦士シリアルキー
	 ******************************/
	public void ExecuteWarriorHeal(string warrior_serial_id, int item_type = 2)
	{
		// item_type defaults to 2 and is sent as text next to the id.
		string api = "/execute/warrior/heal";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["warrior_serial_id"] = warrior_serial_id.ToString();
		param["item_type"] = item_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteWarriorHealData>(str, out _ExecuteWarriorHealData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 戦士スロット追加実行
	 *
	 * @param uint64  warrior_serial_id        戦士シリアルキー
	 ******************************/
	public void ExecuteWarriorSlot(string warrior_serial_id, int item_type = 1)
	{
		// item_type defaults to 1 here, unlike the 2 used by ExecuteWarriorHeal.
		string api = "/execute/warrior/slot";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["warrior_serial_id"] = warrior_serial_id.ToString();
		param["item_type"] = item_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteWarriorSlotData>(str, out _ExecuteWarriorSlotData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 戦士ロック実行
	 *
	 * @param uint64  warrior_serial_id        戦士シリアルキー
	 ******************************/
	public void ExecuteWarriorLock(string warrior_serial_id, int is_lock)
	{
		// is_lock is sent exactly as given; no range check is made here.
		string api = "/execute/warrior/lock";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["warrior_serial_id"] = warrior_serial_id.ToString();
		param["is_lock"] = is_lock.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteWarriorLockData>(str, out _ExecuteWarriorLockData); });
	}
	//.post ExecuteWarriorLock
	//--
	//==========================================================
	/******************************
	 * WebAPI : 祈り人一覧
	 *
	 * @param get_type   0：全て / 1：希望するステータスのみ(ステータスタイプ必須、競合があるのでなにか修正を)
	 * @param int        status_type    取得ステータスタイプ   0：出撃中 / 1：待機中 / 9：除隊
	 * @param int        offset         取得開始オフセット        
	 * @param int        count          取得件数
	 ******************************/
	public void PrayerList( 
 	int get_type = 0,
 	int offset = 0,
 	int count = 1000)
	{
		// Sends get_type, offset and count, with defaults 0, 0 and 1000; the reply is checked by
		// verifyPrayerList.
		string api = "/prayer/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["get_type"] = get_type.ToString();
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyPrayerList(str, out _PrayerListData); });
	}
	/**
	 * 祈り人一覧
	 */
	public bool verifyPrayerList(string recv, out WebAPIResponse.PrayerListData data)
	{
		// Same checks as verifyRecive, then walks prayer_list on success; a parsed payload with a
		// null prayer_list throws in the loop.
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.PrayerListData> (recv_json.data);
			if(d !=null)
			{
				data = d;
				res = true;

				foreach(var record in data.prayer_list)
				{
					var buf = new System.Text.StringBuilder();
					buf.AppendLine("シリアルID:" + record.user_prayers_id);
					buf.AppendLine("祈り人マスターID:" + record.master_prayer_id);
					buf.AppendLine("状態:" + record.status);
					buf.AppendLine("進化レベル:" + record.prayer_evolution_level);
					buf.AppendLine("進化可能フラグ:" + record.upto_evolution);
					buf.AppendLine("祈り人レベル:" + record.prayer_level);
					buf.AppendLine("経験値:" + record.prayer_experience);
					buf.AppendLine("次のレベルへの経験値:" + record.prayer_experience_next);
					buf.AppendLine("経験値スロット数:" + record.prayer_experience_slot);
					buf.AppendLine("生命の種:" + record.life_seed);
					buf.AppendLine("生命の種最大値:" + record.life_seed_max);
					buf.AppendLine("戦士シリアルID:" + record.user_warriors_id);
				}
			}
		}

		return res;
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 祈り人情報
	 *
	 * @param uint64  user_prayers_id     祈り人シリアルキー
	 ******************************/
	public void PrayerInfo(
 	string user_prayers_id)
	{
		// The id is sent under user_prayers_id; the reply goes to _PrayerInfoData.
		string api = "/prayer/info";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_prayers_id"] = user_prayers_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PrayerInfoData>(str, out _PrayerInfoData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 祈り人経験値を入れてレベルを上げる
	 *
	 * @param uint64  user_prayers_id     育成対象者の祈り人シリアルキー
	 * @param int     levelup             育てる回数
	 ******************************/
	public void ExecutePrayerLevelup(string user_prayers_id,
 	int levelup = 1)
	{
		// levelup defaults to 1 and is sent as text alongside the id.
		string api = "/execute/prayer/levelup";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_prayers_id"] = user_prayers_id.ToString();
		param["levelup"] = levelup.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerLevelupData>(str, out _ExecutePrayerLevelupData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 進化するのに十分なレベルを経ていてかつ、遺伝子的に進化できるようであれば進化する
	 *
	 * @param uint64  user_prayers_id     ユーザ祈り人シリアルキー
	 ******************************/
	public void ExecutePrayerEvolution(string user_prayers_id)
	{
		// Only the session key and the id are sent.
		string api = "/execute/prayer/evolution";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_prayers_id"] = user_prayers_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerEvolutionData>(str, out _ExecutePrayerEvolutionData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 祈り人を生贄に送る
	 *
	 * @param uint64  user_prayers_id     祈り人シリアルキー
	 ******************************/
	public void ExecutePrayerSacrifice(string prayer_serial_id)
	{
		// The id is sent under the parameter name prayer_serial_id.
		string api = "/execute/prayer/sacrifice";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["prayer_serial_id"] = prayer_serial_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerSacrificeData>(str, out _ExecutePrayerSacrificeData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : 生命の種を全回復する
	 *
	 * @param uint64  prayer_serial_id        祈り人シリアルキー
	 ******************************/
	public void ExecutePrayerLifeseed(string prayer_serial_id, int item_type = 2)
	{
		// item_type defaults to 2, matching ExecutePrayerCuretiredness.
		string api = "/execute/prayer/lifeseed";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["prayer_serial_id"] = prayer_serial_id.ToString();
		param["item_type"] = item_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerLifeseedData>(str, out _ExecutePrayerLifeseedData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 祈り人レベルを最大に上げるドーピング
	 *
	 * @param uint64  prayer_serial_id        祈り人シリアルキー
	 ******************************/
	public void ExecutePrayerLevelmaxup(string prayer_serial_id)
	{
		// Only the session key and prayer_serial_id are sent.
		string api = "/execute/prayer/levelmaxup";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["prayer_serial_id"] = prayer_serial_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerLevelmaxupData>(str, out _ExecutePrayerLevelmaxupData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 祈り人の疲労度を回復する
	 *
	 * @param uint64  prayer_serial_id        祈り人シリアルキー
	 ******************************/
	public void ExecutePrayerCuretiredness(string prayer_serial_id, int item_type = 2)
	{
		// item_type defaults to 2 and is sent with the id.
		string api = "/execute/prayer/curetiredness";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["prayer_serial_id"] = prayer_serial_id.ToString();
		param["item_type"] = item_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerCuretirednessData>(str, out _ExecutePrayerCuretirednessData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ユーザの持つすべての祈り人の疲労度を回復する
	 *
	 * @param int     item_type        アイテムタイプ
	 ******************************/
	public void ExecutePrayerCureGroup(int item_type = 2)
	{
		// No prayer id is sent, only the key and item_type.
		string api = "/execute/prayer/curegroup";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["item_type"] = item_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerCureGroupData>(str, out _ExecutePrayerCureGroupData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 祈り人ロック実行
	 *
	 * @param uint64  prayer_serial_id        祈り人シリアルキー
	 * @param int     is_lock                 ロック実行値    0：開放 / 1：ロック
	 ******************************/
	public void ExecutePrayerLock(string prayer_serial_id,
 	int is_lock)
	{
		string api = "/execute/prayer/lock";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["prayer_serial_id"] = prayer_serial_id.ToString();
		param["is_lock"] = is_lock.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerLockData>(str, out _ExecutePrayerLockData); });
	}
	//.post ExecutePrayerLock
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : 祈り人お気に入り実行
	 *
	 * @param uint64  祈り人シリアルキー
	 ******************************/
	public void ExecutePrayerFavorite(string prayer_serial_id)
	{
		// There is no on/off argument; only the id is sent, and the reply goes to
		// _ExecutePrayerFavoriteData.
		string api = "/execute/prayer/favorite";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["prayer_serial_id"] = prayer_serial_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePrayerFavoriteData>(str, out _ExecutePrayerFavoriteData); });
	}
	//.post ExecutePrayerFavorite
	//--
	//==========================================================

	/******************************
	 * WebAPI : ユバレベル情報
	 ******************************/
	public void YubaInfo()
	{
		// Only the session key is sent; the reply goes to _YubaInfoData.
		string api = "/yuba/info";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.YubaInfoData>(str, out _YubaInfoData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ユバのステータスをパワーアップ
	 *
	 * @param int     hp_exp         ユバのHPレベルを上げる為に与えるアイテム数
	 * @param int     atk_exp        ユバのATKレベルを上げる為に与えるアイテム
	 * @param int     def_exp        ユバのDEFレベルを上げる為に与えるアイテム
	 ******************************/
	public void ExecuteYubaLevelup(int hp_exp,
 	int atk_exp,
 	int def_exp)
	{
		// The three counts are sent independently, so a stat given 0 is still sent as "0".
		string api = "/execute/yuba/levelup";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["hp_exp"] = hp_exp.ToString();
		param["atk_exp"] = atk_exp.ToString();
		param["def_exp"] = def_exp.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteYubaLevelupData>(str, out _ExecuteYubaLevelupData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : パーティ一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void PartyList( 
 	int offset = 0,
 	int count = 1000)
	{
		// Paged with offset and count; the reply is checked by verifyPartyList.
		string api = "/party/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyPartyList(str, out _PartyListData); });
	}
	/// <summary>
	/// Same checks as verifyRecive, then walks party_list on success; a null party_list in a parsed
	/// payload throws in the loop.
	/// </summary>
	public bool verifyPartyList(string recv, out WebAPIResponse.PartyListData data)
	{
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.PartyListData> (recv_json.data);
			if(d !=null)
			{
				data = d;
				res = true;

				foreach(var record in data.party_list)
				{
					var buf = new System.Text.StringBuilder();
					buf.AppendLine("パーティID:" + record.party_id);
					buf.AppendLine("戦士1シリアルID:" + record.warrior1_serial_id);
					buf.AppendLine("戦士1スロット1祈り人ID:" + record.warrior1_slot1_prayer_id);
					buf.AppendLine("戦士1スロット2祈り人ID:" + record.warrior1_slot2_prayer_id);
					buf.AppendLine("戦士1スロット3祈り人ID:" + record.warrior1_slot3_prayer_id);
					buf.AppendLine("戦士1スロット4祈り人ID:" + record.warrior1_slot4_prayer_id);
					buf.AppendLine("戦士2シリアルID:" + record.warrior2_serial_id);
					buf.AppendLine("戦士2スロット1祈り人ID:" + record.warrior2_slot1_prayer_id);
					buf.AppendLine("戦士2スロット2祈り人ID:" + record.warrior2_slot2_prayer_id);
					buf.AppendLine("戦士2スロット3祈り人ID:" + record.warrior2_slot3_prayer_id);
					buf.AppendLine("戦士2スロット4祈り人ID:" + record.warrior2_slot4_prayer_id);
					buf.AppendLine("戦士3シリアルID:" + record.warrior3_serial_id);
					buf.AppendLine("戦士3スロット1祈り人ID:" + record.warrior3_slot1_prayer_id);
					buf.AppendLine("戦士3スロット2祈り人ID:" + record.warrior3_slot2_prayer_id);
					buf.AppendLine("戦士3スロット3祈り人ID:" + record.warrior3_slot3_prayer_id);
					buf.AppendLine("戦士3スロット4祈り人ID:" + record.warrior3_slot4_prayer_id);
				}
			}
		}

		return res;
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士をパーティに入れる処理
	 *
	 * @param string  user_warriors_id   対象となる戦士シリアルID 
	 * @param string  slot1_serial_id    戦士スロット1にはめる祈り人シリアルID
	 * @param string  slot2_serial_id    戦士スロット2にはめる祈り人シリアルID
	 * @param string  slot3_serial_id    戦士スロット3にはめる祈り人シリアルID
	 * @param string  slot4_serial_id    戦士スロット4にはめる祈り人シリアルID
	 ******************************/
	public void PartySlot(string user_warriors_id,
 	string slot1_serial_id = "",
 	string slot2_serial_id = "",
 	string slot3_serial_id = "",
 	string slot4_serial_id = "")
	{
		// Unused slots default to empty strings and are still sent, so every request carries all
		// four slot parameters.
		string api = "/party/slot";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_warriors_id"] = user_warriors_id.ToString();
		param["slot1_serial_id"] = slot1_serial_id.ToString();
		param["slot2_serial_id"] = slot2_serial_id.ToString();
		param["slot3_serial_id"] = slot3_serial_id.ToString();
		param["slot4_serial_id"] = slot4_serial_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PartySlotData>(str, out _PartySlotData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : パーティのセット
	 *
	 * @param int              party_id               設定するパーティID
	 * @param uint64           warrior1_serial_id     戦士1シリアルキー
	 * @param uint64           warrior2_serial_id     戦士2シリアルキー
	 * @param uint64           warrior3_serial_id     戦士3シリアルキー
	 ******************************/
	public void PartySet(
		int party_id,
 		string warrior1_serial_id,
 		string warrior2_serial_id = "",
 		string warrior3_serial_id = "")
	{
		// warrior1_serial_id is required and must be non-null; warrior2 and warrior3 default to
		// empty strings and are sent empty.
		string api = "/party/set";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["party_id"] = party_id.ToString();
		param["warrior1_serial_id"] = warrior1_serial_id.ToString();
		param["warrior2_serial_id"] = warrior2_serial_id.ToString();
		param["warrior3_serial_id"] = warrior3_serial_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PartySetData>(str, out _PartySetData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : パーティの登録を外す
	 ******************************/
	public void PartyRelease()
	{
		// Only the session key is sent.
		string api = "/party/release";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PartyReleaseData>(str, out _PartyReleaseData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士のプリセットの登録
	 *
	 * @param int              preset_id              設定するプリセットID
	 * @param string           warrior1_serial_id     戦士1シリアルキー
	 * @param string           warrior1_slot1_prayer_id     戦士1スロット1祈祷人キー
	 * @param string           warrior1_slot2_prayer_id     戦士1スロット2祈祷人キー
	 * @param string           warrior1_slot3_prayer_id     戦士1スロット3祈祷人キー
	 * @param string           warrior1_slot4_prayer_id     戦士1スロット4祈祷人キー
	 * @param string           warrior2_serial_id     戦士2シリアルキー
	 * @param string           warrior2_slot1_prayer_id     戦士2スロット1祈祷人キー
	 * @param string           warrior2_slot2_prayer_id     戦士2スロット2祈祷人キー
	 * @param string           warrior2_slot3_prayer_id     戦士2スロット3祈祷人キー
	 * @param string           warrior2_slot4_prayer_id     戦士2スロット4祈祷人キー
	 * @param string           warrior3_serial_id     戦士3シリアルキー
	 * @param string           warrior3_slot1_prayer_id     戦士3スロット1祈祷人キー
	 * @param string           warrior3_slot2_prayer_id     戦士3スロット2祈祷人キー
	 * @param string           warrior3_slot3_prayer_id     戦士3スロット3祈祷人キー
	 * @param string           warrior3_slot4_prayer_id     戦士3スロット4祈祷人キー
	 ******************************/
	public void PartyPreset(
		int preset_id,
 		string warrior1_serial_id,
 		string warrior1_slot1_prayer_id,
 		string warrior1_slot2_prayer_id,
 		string warrior1_slot3_prayer_id,
 		string warrior1_slot4_prayer_id,
 		string warrior2_serial_id,
 		string warrior2_slot1_prayer_id,
 		string warrior2_slot2_prayer_id,
 		string warrior2_slot3_prayer_id,
 		string warrior2_slot4_prayer_id,
 		string warrior3_serial_id,
 		string warrior3_slot1_prayer_id,
 		string warrior3_slot2_prayer_id,
 		string warrior3_slot3_prayer_id,
 		string warrior3_slot4_prayer_id)
	{
		// Sends 17 parameters: key, preset_id, and then for each of three warriors a serial id
		// followed by four slot ids. Every string must be non-null because each passes through
		// ToString.
		string api = "/party/preset";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;

		param["preset_id"] = preset_id.ToString();
		param["warrior1_serial_id"] = warrior1_serial_id.ToString();
		param["warrior1_slot1_prayer_id"] = warrior1_slot1_prayer_id.ToString();
		param["warrior1_slot2_prayer_id"] = warrior1_slot2_prayer_id.ToString();
		param["warrior1_slot3_prayer_id"] = warrior1_slot3_prayer_id.ToString();
		param["warrior1_slot4_prayer_id"] = warrior1_slot4_prayer_id.ToString();
		param["warrior2_serial_id"] = warrior2_serial_id.ToString();
		param["warrior2_slot1_prayer_id"] = warrior2_slot1_prayer_id.ToString();
		param["warrior2_slot2_prayer_id"] = warrior2_slot2_prayer_id.ToString();
		param["warrior2_slot3_prayer_id"] = warrior2_slot3_prayer_id.ToString();
		param["warrior2_slot4_prayer_id"] = warrior2_slot4_prayer_id.ToString();
		param["warrior3_serial_id"] = warrior3_serial_id.ToString();
		param["warrior3_slot1_prayer_id"] = warrior3_slot1_prayer_id.ToString();
		param["warrior3_slot2_prayer_id"] = warrior3_slot2_prayer_id.ToString();
		param["warrior3_slot3_prayer_id"] = warrior3_slot3_prayer_id.ToString();
		param["warrior3_slot4_prayer_id"] = warrior3_slot4_prayer_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PartyPresetData>(str, out _PartyPresetData); });
	}
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : 戦士プリセット一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void PartyPrelist( 
 	int offset = 0,
 	int count = 1000)
	{
		// Paged with offset and count like the other list calls.
		string api = "/party/prelist";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PartyPrelistData>(str, out _PartyPrelistData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士プリセットの読み込み
	 *
	 * @param int              preset_id              取得プリセットID
	 ******************************/
	public void PartySelect(
		int preset_id)
	{
		// preset_id is sent as its decimal text.
		string api = "/party/select";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["preset_id"] = preset_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PartySelectData>(str, out _PartySelectData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : パーティのHP回復
	 *
	 * @param int              party_id               回復するパーティID
	 ******************************/
	public void ExecutePartyRecovery(int party_id = 1)
	{
		// party_id defaults to 1 when omitted.
		string api = "/execute/party/recovery";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["party_id"] = party_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecutePartyRecoveryData>(str, out _ExecutePartyRecoveryData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : クエストの新規発生チェック
	 ******************************/
	public void QuestChecknew()
	{
		// Only the session key is sent; the reply goes to _QuestChecknewData.
		string api = "/quest/checknew";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.QuestChecknewData>(str, out _QuestChecknewData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : クエスト一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void QuestList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged with offset and count; the reply is checked by verifyQuestList.
		string api = "/quest/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyQuestList(str, out _QuestListData); });
	}
	/**
	 * クエスト一覧
	 */
	public bool verifyQuestList(string recv, out WebAPIResponse.QuestListData data)
	{
		// Same checks as verifyRecive, then walks quest_list on success; a null quest_list in a
		// parsed payload throws in the loop.
		bool res = false;
		data = null;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;

		if (WebAPIStatus.IsOk (recv_json)) {

			var d = Prirerex.JsonUtil.ToObject<WebAPIResponse.QuestListData> (recv_json.data);
			if(d !=null)
			{

				data = d;
				res = true;

				foreach(var record in data.quest_list)
				{
					var buf = new System.Text.StringBuilder();
					buf.AppendLine("クエストID:" + record.master_quest_id);
					buf.AppendLine("ステージID:" + record.quest_stage_id);
					buf.AppendLine("クエスト名:" + record.quest_name);
					buf.AppendLine("クエストタイプ:" + record.quest_type);
					buf.AppendLine("ステータス:" + record.quest_status);
					buf.AppendLine("ガイド祈り人ID:" + record.quest_guide_master_prayer_id);
				}
			}
		}

		return res;
	}
	//--
	//==========================================================
	
	/******************************
	 * WebAPI : クエスト開始処理
	 *
	 * @param int                    master_event_id        (イベント内クエストでない場合は、'0')
	 * @param int                    master_event_quest_id  (詳細イベント内クエスト一覧から取得するクエスト'ID'。イベント内クエストでない場合は、'0')
	 * @param int                    master_quest_id        (詳細クエスト一覧から取得するクエスト'ID')
	 * @param int                    party_id               (戦士パーティID)
	 ******************************/
	public void QuestStart(
 	int master_event_id,
 	int master_event_quest_id,
 	int master_quest_id,
 	int party_id)
	{
		// All four ids are ints and are sent as text.
		string api = "/quest/start";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["master_event_id"] = master_event_id.ToString();
		param["master_event_quest_id"] = master_event_quest_id.ToString();
		param["master_quest_id"] = master_quest_id.ToString();
		param["party_id"] = party_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.QuestStartData>(str, out _QuestStartData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : クエスト終了処理
	 *
	 * @param int     is_escape        撤退フラグ
	 * @param int     quest_boss_hp    クエストボスの残りHP
	 * @param int     rank             クエストランク
	 * @param int     time             回答にかかった時間
	 * @param int     warrior1_hp      戦士1のHP
	 * @param int     warrior2_hp      戦士2のHP
	 * @param int     warrior3_hp      戦士3のHP
	 * @param int     uru1             コモンウルの総数
	 * @param int     uru2             レアウルの総数
	 * @param int     uru3             SレアウルのHP
	 * @param int     uru4             SSレアウルのHP
	 * @param int     dokuro           ドクロゴールドの個数
	 * @param int     get_prayer_count 祈り人取得への数
	 * @param candidate_id            祈り人候補者抽選ID
	 ******************************/
	public void QuestEnd(int is_escape,
 	int quest_boss_hp,
 	int rank,
 	int time,
 	int warrior1_hp,
 	int warrior2_hp,
 	int warrior3_hp,
 	int uru1,
 	int uru2,
 	int uru3,
 	int uru4,
 	int dokuro,
 	int get_prayer_count,
	List<WebAPIData.PrayerGetList> get_prayer_list)
	{
		// Thirteen scalar fields are sent as text, followed by one candidate_id parameter for each
		// obtained prayer.
		string api = "/quest/end";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["is_escape"] = is_escape.ToString();
		param["quest_boss_hp"] = quest_boss_hp.ToString();
		param["rank"] = rank.ToString();
		param["time"] = time.ToString();
		param["warrior1_hp"] = warrior1_hp.ToString();
		param["warrior2_hp"] = warrior2_hp.ToString();
		param["warrior3_hp"] = warrior3_hp.ToString();
		param["uru1"] = uru1.ToString();
		param["uru2"] = uru2.ToString();
		param["uru3"] = uru3.ToString();
		param["uru4"] = uru4.ToString();
		param["dokuro"] = dokuro.ToString();
		param["get_prayer_count"] = get_prayer_count.ToString();

		// get_prayer_count drives the loop, not the list length: the list must hold at least that
		// many entries or indexing throws ArgumentOutOfRangeException, and any extra entries are
		// ignored. A count of 2 adds candidate_id0 and candidate_id1.
		if (get_prayer_count > 0)
		{
			for(int i = 0;i< get_prayer_count;i++)
			{
				var record = get_prayer_list[i];
				param["candidate_id"+ i] = record.candidate_id.ToString();
			}
		}
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.QuestEndData>(str, out _QuestEndData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : スタンプカード通常爆殺オーバーキルに挑戦するのに必要な追加情報
	 ******************************/
	public void QuestPrayerCandidate()
	{
		// Only the session key is sent.
		string api = "/quest/prayer/candidate";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.QuestPrayerCandidateData>(str, out _QuestPrayerCandidateData); });
	}

	// --
	// =========================================================
	/******************************
	 * WebAPI : ガチャ処理開始
	 *
	 * @param int     gacha_type    ガチャタイプ(＊0：はじめて通常ガチャ/1：普通に通常ガチャ/2：無料通常ガチャ/4：5回ガチャ/5：ギャランティガチャ/6：はじめてガチャ/7：FG限定ガチャ)
	 * @param string  gacha_update  (ピックアップガチャ指定)
	 ******************************/
	public void GachaStart(
 	int gacha_type,
 	string gacha_update = "")
	{
		// gacha_type is sent as text together with the optional gacha_update.
		string api = "/gacha/start";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["gacha_type"] = gacha_type.ToString();
		// A null gacha_update becomes an empty string, so the parameter is always present and no
		// ToString is called on null.
		param["gacha_update"] = gacha_update==null?string.Empty:gacha_update.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.GachaStartData>(str, out _GachaStartData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ガチャ処理開始情報(終了時のパラメータ)
	 *
	 * @param int	 	get_prayer_count	祈り人取得回数
	 * @param candidate_id			祈り人候補者抽選ID
	 ******************************/
	public void GachaEnd(
		List<WebAPIData.PrayerGetList> get_prayer_list)
	{
		// The list must be non-null, because its Count is read at once.
		string api = "/gacha/end";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		// get_prayer_count is taken from the list, so the count and the candidate parameters
		// always agree; three entries give get_prayer_count=3 and candidate_id0 through
		// candidate_id2.
		param["get_prayer_count"] = get_prayer_list.Count.ToString();
		
		// An empty list still sends get_prayer_count=0 with no candidate parameters.
		if (get_prayer_list.Count > 0)
		{
			for(int i = 0;i< get_prayer_list.Count;i++)
			{
				var record = get_prayer_list[i];
				param["candidate_id"+ i] = record.candidate_id.ToString();
			}
		}
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.GachaEndData>(str, out _GachaEndData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : イベント一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void EventList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged with offset and count; the reply goes to _EventListData.
		string api = "/event/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.EventListData>(str, out _EventListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : イベント報酬一覧
	 *
	 * @param int     master_event_id        マスターID
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void EventRewardList(int master_event_id,
 	int offset = 0,
 	int count = 1000)
	{
		// master_event_id comes before the usual offset and count.
		string api = "/event/reward/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["master_event_id"] = master_event_id.ToString();
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.EventRewardListData>(str, out _EventRewardListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : イベントエピソード一覧
	 *
	 * @param int     master_event_id        マスターID
	 * @param int     event_episode_type        エピソードタイプ
	 ******************************/
	public void EventEpisodeGet(int master_event_id,
 	int event_episode_type)
	{
		// Both ints are sent as text; the reply goes to _EventEpisodeGetData.
		string api = "/event/episode/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["master_event_id"] = master_event_id.ToString();
		param["event_episode_type"] = event_episode_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.EventEpisodeGetData>(str, out _EventEpisodeGetData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 祈り人アルバム一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AlbumList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _AlbumListData.
		string api = "/album/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AlbumListData>(str, out _AlbumListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士アルバム一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AlbumWarriorList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _AlbumWarriorListData.
		string api = "/album/warrior/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AlbumWarriorListData>(str, out _AlbumWarriorListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 祈り人アルバム一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AlbumPrayerList(
 	int offset = 0,
 	int count = 1000)
	{
		// coMastarLoad queues this call and passes _AlbumPrayerListData to
		// Game.PrayerCollection.MakeCollection.
		string api = "/album/prayer/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AlbumPrayerListData>(str, out _AlbumPrayerListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士アルバム戦士生贄可能一覧
	 *
	 * @param int     warrior_type	(戦士図鑑を生贄にしたいデータの指定(戦士タイプ)※ユーザが持っている個数より多く選ぶとエラー！)
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AlbumWarriorSacrifice(int warrior_type,
 	int offset = 0,
 	int count = 1000)
	{
		// warrior_type precedes the usual offset and count.
		string api = "/album/warrior/sacrifice";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["warrior_type"] = warrior_type.ToString();
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AlbumWarriorSacrificeData>(str, out _AlbumWarriorSacrificeData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士の試練(オルディール)一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void OrdealList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _OrdealListData.
		string api = "/ordeal/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.OrdealListData>(str, out _OrdealListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士の試練(オルディール)の報酬獲得
	 *
	 * @param int     user_ordeal_id
	 ******************************/
	public void OrdealReward(string user_ordeal_id)
	{
		// The id is taken as a string and passed through ToString, so it must be non-null.
		string api = "/ordeal/reward";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_ordeal_id"] = user_ordeal_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.OrdealRewardData>(str, out _OrdealRewardData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 戦士の栄冠(アチーブメント)一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AchievementList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _AchievementListData.
		string api = "/achievement/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AchievementListData>(str, out _AchievementListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : アチーブメントの報酬を受け取り
	 *
	 * @param int     user_achievements_id
	 ******************************/
	public void AchievementReward(string user_achievements_id)
	{
		// The id is a string here and must be non-null.
		string api = "/achievement/reward";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_achievements_id"] = user_achievements_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AchievementRewardData>(str, out _AchievementRewardData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : アプリストアレビュー実行
	 ******************************/
	public void ExecuteAchievementReview()
	{
		// Only the session key is sent.
		string api = "/execute/achievement/review";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteAchievementReviewData>(str, out _ExecuteAchievementReviewData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 各種エピソード取得
	 *
	 * @param int     pyramid_episode_type
	 * @param int     pyramid_episode_type_id
	 ******************************/
	public void PyramidEpisode(int pyramid_episode_type,
 	int pyramid_episode_type_id)
	{
		// Both ints are sent as text.
		string api = "/pyramid/episode";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["pyramid_episode_type"] = pyramid_episode_type.ToString();
		param["pyramid_episode_type_id"] = pyramid_episode_type_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PyramidEpisodeData>(str, out _PyramidEpisodeData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : フレンドコード確認処理
	 ******************************/
	public void FriendCodeGet()
	{
		// Only the session key is sent; the reply goes to _FriendCodeGetData.
		string api = "/friend/code/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.FriendCodeGetData>(str, out _FriendCodeGetData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : フレンドコード入力実行
	 *
	 * @param string  friendcode
	 ******************************/
	public void FriendCodePut(string friendcode)
	{
		// friendcode must be non-null because of its ToString call.
		string api = "/friend/code/put";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["friendcode"] = friendcode.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.FriendCodePutData>(str, out _FriendCodePutData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : フレンド報酬一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void FriendRewardList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _FriendRewardListData.
		string api = "/friend/reward/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.FriendRewardListData>(str, out _FriendRewardListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : フレンドコードアチーブメント一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void FriendAchievementList(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _FriendAchievementListData.
		string api = "/friend/achievement/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.FriendAchievementListData>(str, out _FriendAchievementListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : フレンド報酬ゲット
	 *
	 * @param string  user_friend_reward_id
	 ******************************/
	public void FriendRewardGet(string user_friend_reward_id)
	{
		// The id string must be non-null.
		string api = "/friend/reward/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_friend_reward_id"] = user_friend_reward_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.FriendRewardGetData>(str, out _FriendRewardGetData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : フレンドアチーブメントゲット
	 *
	 * @param string  user_friend_achievements_id
	 ******************************/
	public void FriendAchievementGet(string user_friend_achievements_id)
	{
		// The id string must be non-null.
		string api = "/friend/achievement/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_friend_achievements_id"] = user_friend_achievements_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.FriendAchievementGetData>(str, out _FriendAchievementGetData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : チュートリアル全取得
	 *
	 * @param string  key
	 ******************************/
	public void TutorialGet()
	{
		// Only the session key is sent; the reply goes to _TutorialGetData.
		string api = "/tutorial/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.TutorialGetData>(str, out _TutorialGetData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : チュートリアルセーブ
	 *
	 * @param string  key
	 ******************************/
	[Obsolete("削除予定")]
	public void ExecuteTutorialStep()
	{
		// Marked Obsolete. It sends only the key, whereas ExecuteTutorialSave also sends
		// tutorial_no.
		string api = "/execute/tutorial/step";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteTutorialStepData>(str, out _ExecuteTutorialStepData); });
	}
	
	/******************************
	 * WebAPI : チュートリアル	セーブ
	 *
	 * @param int	tutorial_no       チュートリアルの現在位置
	 ******************************/
	public void ExecuteTutorialSave(int tutorial_no)
	{
		// tutorial_no is sent as its decimal text.
		string api = "/execute/tutorial/save";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["tutorial_no"] = tutorial_no.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteTutorialSaveData>(str, out _ExecuteTutorialSaveData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : エピソード一覧
	 ******************************/
	public void EpisodeList(int master_prayer_id = 0, int prayer_evolution_level = 99)
	{
		// The defaults 0 and 99 are sent literally when omitted.
		string api = "/episode/list";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["master_prayer_id"] = master_prayer_id.ToString();
		param["prayer_evolution_level"] = prayer_evolution_level.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.EpisodeListData>(str, out _EpisodeListData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : エピソード取得
	 *
	 * @param int     master_prayer_episode_id
	 ******************************/
	public void EpisodeGet(int master_prayer_episode_id)
	{
		// The episode id is sent as text.
		string api = "/episode/get";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["master_prayer_episode_id"] = master_prayer_episode_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.EpisodeGetData>(str, out _EpisodeGetData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : エピソード解放
	 *
	 * @param int     master_prayer_episode_id         解放対象のエピソードID
	 * @param int     item_type        アイテムタイプ
	 ******************************/
	public void ExecuteEpisodeRelease(int master_prayer_episode_id, int item_type = 1)
	{
		// item_type defaults to 1 here.
		string api = "/execute/episode/release";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["master_prayer_episode_id"] = master_prayer_episode_id.ToString();
		param["item_type"] = item_type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.ExecuteEpisodeReleaseData>(str, out _ExecuteEpisodeReleaseData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : メッセージ一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AnnounceMessage(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _AnnounceMessageData.
		string api = "/announce/message";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AnnounceMessageData>(str, out _AnnounceMessageData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 広告一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AnnounceAdvertise(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _AnnounceAdvertiseData.
		string api = "/announce/advertise";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AnnounceAdvertiseData>(str, out _AnnounceAdvertiseData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : バナー一覧
	 *
	 * @param int     offset   { get; set; }
	 * @param int     count    { get; set; }
	 ******************************/
	public void AnnounceBanner(
 	int offset = 0,
 	int count = 1000)
	{
		// Paged list; the reply goes to _AnnounceBannerData.
		string api = "/announce/banner";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.AnnounceBannerData>(str, out _AnnounceBannerData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : DMM課金予約
	 *
	 * @param int	charge_article_id           購入する課金商品ID
	 * @param int	charge_num                  購入する課金商品の個数 ※マルチ購入などを行わないので不要　1を固定で送ればOK
	 ******************************/
	public void PaymentDmmReserve(int charge_article_id,
 	int charge_num)
	{
		// Both ints are sent as text; no count check is made here.
		string api = "/payment/dmm/reserve";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["charge_article_id"] = charge_article_id.ToString();
		param["charge_num"] = charge_num.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentDmmReserveData>(str, out _PaymentDmmReserveData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : DMM課金実行
	 *
	 * @param int	status                  決済状態　1がOK
	 * @param string	sku_id                課金予約時に取得したDMMの商品ID
	 * @param string	payment_id            課金予約時に取得したDMMのpaymentId
	 ******************************/
	public void PaymentDmmExecute(int status,
 	string sku_id,
 	string payment_id)
	{
		// status is an int and the two ids are strings; a null id throws at its ToString before
		// anything is sent.
		string api = "/payment/dmm/execute";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["status"] = status.ToString();
		param["sku_id"] = sku_id.ToString();
		param["payment_id"] = payment_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentDmmExecuteData>(str, out _PaymentDmmExecuteData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : iOS課金予約
	 *
	 * @param string	charge_article_item_id      購入する課金アイテムID
	 * @param int   	charge_num                  購入する個数
	 ******************************/
	public void PaymentIosReserve(string charge_article_item_id,
 	int charge_num)
	{
		// The item id must be non-null; charge_num is sent as given.
		string api = "/payment/ios/reserve";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["charge_article_item_id"] = charge_article_item_id.ToString();
		param["charge_num"] = charge_num.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentIosReserveData>(str, out _PaymentIosReserveData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : iOS課金実行(レシート処理)
	 *
	 * @param int	    status                      決済状態　1がOK
	 * @param string	charge_article_item_id      課金アイテムID
	 * @param string	transaction_id              トランザクションID
	 * @param string	receipt                     レシート（base64でエンコードされていることが前提)
	 * @param int	    portal_point                コイン数
	 ******************************/
	public void PaymentIosExecute(int status,
 	string charge_article_item_id,
 	string transaction_id,
 	string receipt,
 	int portal_point)
	{
		// The receipt text is forwarded as is and no encoding is done here, so the caller must
		// supply it already encoded; all strings must be non-null.
		string api = "/payment/ios/execute";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["status"] = status.ToString();
		param["charge_article_item_id"] = charge_article_item_id.ToString();
		param["transaction_id"] = transaction_id.ToString();
		param["receipt"] = receipt.ToString();
		param["portal_point"] = portal_point.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentIosExecuteData>(str, out _PaymentIosExecuteData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : Android課金予約
	 *
	 * @param string	charge_article_item_id      購入する課金アイテムID
	 * @param int	    charge_num                  購入する個数
	 ******************************/
	public void PaymentAndroidReserve(string charge_article_item_id,
 	int charge_num)
	{
		// The item id must be non-null; charge_num is sent as given.
		string api = "/payment/android/reserve";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["charge_article_item_id"] = charge_article_item_id.ToString();
		param["charge_num"] = charge_num.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentAndroidReserveData>(str, out _PaymentAndroidReserveData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : Android課金実行(レシート処理)
	 *
	 * @param int	    status                      決済状態　1がOK
	 * @param string	charge_article_item_id      課金アイテムID
	 * @param string	receipt                     レシート（base64でエンコードされていることが前提)
	 * @param string	signature                   署名　（base64でエンコードされていることが前提)
	 * @param int	    portal_point                コイン数
	 ******************************/
	public void PaymentAndroidExecute(int status,
 	string charge_article_item_id,
 	string receipt,
 	string signature,
 	int portal_point)
	{
		// receipt and signature are forwarded without any encoding step here; all strings must be
		// non-null.
		string api = "/payment/android/execute";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["status"] = status.ToString();
		param["charge_article_item_id"] = charge_article_item_id.ToString();
		param["receipt"] = receipt.ToString();
		param["signature"] = signature.ToString();
		param["portal_point"] = portal_point.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentAndroidExecuteData>(str, out _PaymentAndroidExecuteData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 課金履歴
	 *
	 * @param int      charge_type                 課金タイプ 1:DMM 2:iOS 3:andoroid 4:API(ガチャの対価)　
	 * @param int      offset_month                何ヶ月前分から取得するかのオフセット　0なら、今月分
	 * @param int      offset                      表示オフセット
	 * @param int      count                       表示数
	 ******************************/
	public void PaymentHistory(int charge_type,
 	int offset_month,
 	int offset,
 	int count)
	{
		// All four ints are required, with no defaults, unlike the list calls.
		string api = "/payment/history";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["charge_type"] = charge_type.ToString();
		param["offset_month"] = offset_month.ToString();
		param["offset"] = offset.ToString();
		param["count"] = count.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.PaymentHistoryData>(str, out _PaymentHistoryData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 課金時の処理
	 *
	 * @param string	payment_id
	 * @param string	opensocial_app_id
	 * @param string	opensocial_app_url
	 * @param string	opensocial_viewer_id
	 * @param string	opensocial_owner_id
	 ******************************/
	public void DmmPayment(string payment_id,
 	string opensocial_app_id,
 	string opensocial_app_url,
 	string opensocial_viewer_id,
 	string opensocial_owner_id)
	{
		// Five string ids, each passed through ToString, plus the session key.
		string api = "/dmm/payment";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["payment_id"] = payment_id.ToString();
		param["opensocial_app_id"] = opensocial_app_id.ToString();
		param["opensocial_app_url"] = opensocial_app_url.ToString();
		param["opensocial_viewer_id"] = opensocial_viewer_id.ToString();
		param["opensocial_owner_id"] = opensocial_owner_id.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DmmPaymentData>(str, out _DmmPaymentData); });
	}
	//--
	//==========================================================
	/******************************
	 * WebAPI : サーバーの状態を取得する
	 *
	 * @param string	eventtype
	 * @param string	opensocial_app_id
	 ******************************/
	public void DmmLifecycle(string eventtype,
 	string opensocial_app_id)
	{
		string api = "/dmm/lifecycle";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["eventtype"] = eventtype.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DmmLifecycleData>(str, out _DmmLifecycleData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 型サンプル返却
	 *
	 * @param int     _bool      bool型
	 * @param int     _tinyint   [-128  : 127]
	 * @param int     _utinyint  [  0   : 255]
	 * @param int     _smallint  [-32768: 32767]
	 * @param int     _usmallint [  0   : 65535]
	 * @param int     _int       [-2147483648  : 2147483647]
	 * @param int     _uint      [  0          : 4294967295]
	 * @param int     _bigint    [-9223372036854775808: 9223372036854775807]
	 * @param int     _ubigint   [  0                : 18446744073709551615]
	 * @param string  _string    文字列
	 ******************************/
	public void DebugType(int _bool,
 	int _tinyint,
 	int _utinyint,
 	int _smallint,
 	int _usmallint,
 	int _int,
 	int _uint,
 	string _bigint,
 	string _ubigint,
 	string _string)
	{
		// The ranges listed in the header are not checked here; the two 64-bit values are taken as
		// strings, so they reach the server exactly as typed.
		string api = "/debug/type";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["_bool"] = _bool.ToString();
		param["_tinyint"] = _tinyint.ToString();
		param["_utinyint"] = _utinyint.ToString();
		param["_smallint"] = _smallint.ToString();
		param["_usmallint"] = _usmallint.ToString();
		param["_int"] = _int.ToString();
		param["_uint"] = _uint.ToString();
		param["_bigint"] = _bigint.ToString();
		param["_ubigint"] = _ubigint.ToString();
		param["_string"] = _string.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DebugTypeData>(str, out _DebugTypeData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ユーザー作成
	 *
	 * @param string  user_name     ユーザーネーム
	 * @param int     user_type     性別         1:男性 2:女生 
	 * @param int     login_client  ログイン端末 1:PC 2:Android, 3:iOS
	 ******************************/
	public void DebugUserCreate(string user_name,
 	int user_type,
 	int login_client)
	{
		// Resets the keys like the real logins and then uses verifyLogin, so a successful debug
		// create installs its session_key and common_key and fills _LoginData;
		// _DebugUserCreateData is not written by this call.
		RestCommonkey();
		
		string api = "/debug/user/create";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_name"] = user_name.ToString();
		param["user_type"] = user_type.ToString();
		param["login_client"] = login_client.ToString();
		SendMessage (api, param, verifyLogin);
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ログイン
	 *
	 * @param uint    user_id      ユーザID             
	 ******************************/
	public void DebugUserLogin(int user_id)
	{
		// Same reset and verifyLogin path as DebugUserCreate, with an int user_id.
		RestCommonkey();
		
		string api = "/debug/user/login";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_id"] = user_id.ToString();
		SendMessage (api, param, verifyLogin);
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ログイン(ユーザーネーム検索)
	 *
	 * @param string  user_unique_name      ユーザーネーム             
	 * @param int     login_client          ログイン端末 1:PC 2:Android, 3:iOS
	 ******************************/
	public void DebugUserLoginUnique_name(string user_unique_name,
 	int login_client)
	{
		// Same reset and verifyLogin path, looking the user up by unique name and client type.
		RestCommonkey();
		
		string api = "/debug/user/login/unique_name";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["user_unique_name"] = user_unique_name.ToString();
		param["login_client"] = login_client.ToString();
		SendMessage (api, param, verifyLogin);
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ログアウト
	 ******************************/
	public void DebugUserLogout()
	{
		// Unlike the debug logins, this neither resets the keys nor clears session_key on success.
		string api = "/debug/user/logout";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DebugUserLogoutData>(str, out _DebugUserLogoutData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 暗号化テスト
	 *
	 * @param string  plain        暗号化する文字列
	 * @param string  common_key   AESに使用する共通鍵
	 ******************************/
	public void DbugEncrypt(string plain,
 	string common_key)
	{
		// The common_key parameter shadows the static field, so the argument is what gets sent; no
		// session key is included.
		string api = "/debug/encrypt";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["plain"] = plain.ToString();
		param["common_key"] = common_key.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DebugEncryptData>(str, out _DebugEncryptData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : 復号化テスト
	 *
	 * @param string  encrypt      復号化する文字列
	 * @param string  common_key   AESに使用する共通鍵
	 ******************************/
	public void DebugDecrypt(string encrypt,
 	string common_key)
	{
		// As with DbugEncrypt, the argument named common_key is sent and the static key is not
		// read.
		string api = "/debug/decrypt";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["encrypt"] = encrypt.ToString();
		param["common_key"] = common_key.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DebugDecryptData>(str, out _DebugDecryptData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : DmmAPIを叩くかわりに使うパラメータ受けパラメータ
	 * /debug/dmmapi/callback?param1=1&param2=hogehoge
	 *
	 * @param int     param1   
	 * @param string  param2   
	 ******************************/
	public void DebugDmmapiCallback(int param1,
 	string param2)
	{
		// Sends only param1 and param2, with no session key.
		string api = "/debug/dmmapi/callback";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["param1"] = param1.ToString();
		param["param2"] = param2.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.DebugDmmapiCallbackData>(str, out _DebugDmmapiCallbackData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : テキスト集返却
	 *
	 * @param int     type       type1:通常ガチャ祈り人変換テキスト / type2:エピソードガチャ
	 ******************************/
	public void TextMessage(int type)
	{
		// type is sent as text; the reply goes to _TextMessageData.
		string api = "/text/message";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		param["type"] = type.ToString();
		SendMessage (api, param, (string str)=>{ return verifyRecive<WebAPIResponse.TextMessageData>(str, out _TextMessageData); });
	}
	//--
	//==========================================================

	/******************************
	 * WebAPI : ErrorTest
	 ******************************/
	public void ErrorTest()
	{
		// Uses the default Verification, which returns false for a non-ok envelope; nothing is
		// stored.
		string api = "/hogehoge";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["key"] = session_key;
		SendMessage (api, param);
	}

	/*****************************/
	// 自機の情報を取得
	public void UserSelf()
	{
		// Sends no parameters at all, not even the session key, and relies on Verification; no
		// result is stored.
		string api = "/User/Self";
		Dictionary<string, string> param = new Dictionary<string, string>();
		SendMessage (api, param);
	}

	// ログアウト
	public void Logout()
	{
		// Works like UserSelf; it does not clear session_key or common_key.
		string api = "/Logout";
		Dictionary<string, string> param = new Dictionary<string, string>();
		SendMessage (api, param);
	}


	//==========================================================
	//	private

	/**
	 * 証明書の検査をしてほしい場合はここを設定
	 */
	private static bool OnRemoteCertificateValidationCallback(
		object sender,
		System.Security.Cryptography.X509Certificates.X509Certificate certificate,
		System.Security.Cryptography.X509Certificates.X509Chain chain,
		System.Net.Security.SslPolicyErrors sslPolicyErrors)
	{
		// Accepts a server certificate only when no SSL policy errors were reported. InitBuffer
		// installs it on ServicePointManager, which applies to the whole process, so it also
		// governs other HttpWebRequest connections, and each new buffer assigns it again rather
		// than adding a second handler.
		return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
	}

	/**
	 * 共通鍵セットする
	 */
	private static string common_key = common_key_org;

	/**
	 * APIから帰ってくる結果を自動判定する
	 * (基本追加用)
	 */
	private bool Verification(string recv)
	{
		// Default verifier when SendMessage gets none: it logs the raw reply and then passes only
		// if verifyVersion accepts and the status is ok, storing nothing.
		Prirerex.Log.Info("verification");
		Prirerex.Log.Info(recv);

		bool res = false;

		var recv_json = Prirerex.JsonUtil.ToObject<Recv>(recv);
		if(!verifyVersion(recv_json))
			return res;
		
		if (WebAPIStatus.IsOk (recv_json)) {
			res = true;
		}

		return res;
	}
	
	/// <summary>
	/// Shows or hides the connection overlay under the DialogCamera object. The overlay is found by
	/// the child name "Dialog", so showing is idempotent: OnRequestPushed may call this once per
	/// request, and only the first call instantiates the prefab.
	/// </summary>
	public void ShowWaitDialog(bool flag = true)
	{
		// Restore runs for both showing and hiding.
		Game.DialogCamera.Restore ();
		SingleObject so = SingleObject.getObject ("DialogCamera");
		if (flag)
		{
			Prirerex.Dialog dialog = Prirerex.Util.FindAndGetComponent<Prirerex.Dialog> (so.gameObject, "Dialog");
			if (dialog == null)
			{
				// なかったら、
				GameObject res = Prirerex.Util.ResourceInstantiate<GameObject> ("UI/Dialog/connection");
				// Renaming the instance to "Dialog" is what lets later FindAndGetComponent lookups
				// find it, both to avoid a duplicate and to hide it.
				res.name = "Dialog";
				bool show_connection2=show_connection;
				// show_connection is read only when the overlay is created; changing it while the
				// overlay is visible has no effect until the next creation.
				Prirerex.Util.Find (res, "splash_connection").SetActive(show_connection2);
				Prirerex.Dialog d = Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog> (res);
				
				Prirerex.DialogParent dp = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent> (so.gameObject, "DialogParent", true);
				d.Show (dp);
			}
		}
		else
		{
			// Hides only an existing overlay; with none present this branch does nothing.
			Prirerex.Dialog dialog = Prirerex.Util.FindAndGetComponent<Prirerex.Dialog> (so.gameObject, "Dialog");
			if(dialog)
				dialog.Hide (true);
		}
	}
	
	// リクエストキューの長さが0になったので呼ばれるアクション
	void OnRequestAllEnd()
	{
		// すべてのリクエストが終わった
		ShowWaitDialog (false);

		// The overlay is hidden before AllEndAction runs, so an action that queues new requests
		// shows it again through OnRequestPushed.
		if (AllEndAction != null)
		{
			AllEndAction ();
		}
	}

	// リクエストの追加イベント
	void OnRequestPushed(Prirerex.RequestWWWParam param)
	{
		// ダイアログを表示する
		ShowWaitDialog ();
	}
	// リクエストの削除イベント
	void OnRequestRemoved(Prirerex.RequestWWWParam param, bool flag)
	{
	}

	void OnSend(Prirerex.RequestWWWParam param)
	{
	}

	/// <summary>
	/// Runs the abort action at most once per SetAbortAction. The field is cleared before the call,
	/// so an abort raised while the action runs finds nothing to run, and the action may register a
	/// new one for the next request.
	/// </summary>
	void OnAbort()
	{
		if(AbortAction != null)
		{
			var tmp = AbortAction;
			AbortAction = null;

			tmp();
		}
	}
	static System.Action ccf=null;
	
	// 通信のエラー
	void OnError(Prirerex.RequestWWWBufferError err)
	{
		Prirerex.Log.Info("OnError:" + err.errorType + ":: " + err.errorMessage);

		// The raw reply body is read from the failed request's buffer; a null or empty body means
		// there is no envelope to inspect.
		var recv_str = err.requestParam.requestBuffer.requestHttp.recvString;
		var recv_json = recv_str != null && recv_str.Length > 0 ? Prirerex.JsonUtil.ToObject<Recv> (recv_str) : null;
		// Called only for its side effects: an outdated version rewrites recv_json.code to
		// VersionError, and an accepted one updates difftick. A reply with code 0 whose version is
		// ahead of the client therefore still reaches the version dialog.
		verifyVersion(recv_json);

		// A parsed envelope with code 0 shows nothing here.
		if (recv_json != null && recv_json.code != 0)
		{
			ShowErrorDialog (recv_json.code);
		}
		//受け取れないエラーの場合、ネットワークレスポンスのコードが一つも帰ってこないので、-1でエラーを出す。
		else if( recv_json == null)
		{
			// -1 is passed when the body was empty or ToObject returned null, so the dialog still
			// gets a code to switch on.
			ShowErrorDialog (-1);
		}
	}
	
	/// <summary>
	/// Maps a status code to the user-facing reaction. The version, login-required, maintenance and
	/// network branches can end in a return to the title task, Expired only inserts a session
	/// refresh, and any other code goes to ErrorFunction or a generic message.
	/// </summary>
	private void ShowErrorDialog(int code)
	{
		Prirerex.Log.Info("ShowErrorDialog:" + code);
		// The int is cast straight to WebAPIStatus.CODE; any value without a matching case falls
		// to default.
		switch((WebAPIStatus.CODE)code)
		{
		case WebAPIStatus.CODE.VersionError:
			// A version mismatch shows the maintenance dialog with parameter 1; the Maintenance
			// case below uses 0.
			Game.MaintenanceDialog dialog = Game.MaintenanceDialog.create();
			dialog.SetParamAndShow( 1, Game.ErrorMessageUI.Get().dialogParent);
			dialog.onOK = 
				delegate()
			{
				// Return-to-title sequence shared by several branches: clear the queue, hide the
				// overlay, quit the task root node and fade to the title task. The queue is
				// cleared before the task tree quits, so no queued request is left pending
				// afterwards.
				group.Clear();
				ShowWaitDialog(false);
				Root.Get().GetUserID() ;
				Prirerex.TaskRootNode node = Root.Get().taskRootNode;
				node.Quit();
				node.GetChild<Game.FadeTask>(true).SetCurrentTo(node.GetChild<Game.TitleTask>(true),null);
			};
			
			break;
		// Shows WebAPIStatus.Message for the code with a single OK button, then takes the same
		// return to the title.
		case WebAPIStatus.CODE.RequiredLogin:
			Game.MessageDialog message1 = Game.MessageDialog.MakeDialog();
			message1.buttonStyle = Game.MessageDialog.Style.OK;
			message1.text = WebAPIStatus.Message(code);
			message1.Show(Game.ErrorMessageUI.Get().dialogParent, (button) => {
				group.Clear();
				ShowWaitDialog(false);
				Root.Get().GetUserID() ;
				Prirerex.TaskRootNode node = Root.Get().taskRootNode;
				node.Quit();
				node.GetChild<Game.FadeTask>(true).SetCurrentTo(node.GetChild<Game.TitleTask>(true),null);
			});
			break;
		// Like VersionError but with maintenance dialog parameter 0; OK returns to the title.
		case WebAPIStatus.CODE.Maintenance:
			Game.MaintenanceDialog maintenance_dialog = Game.MaintenanceDialog.create();
			maintenance_dialog.SetParamAndShow(0, Game.ErrorMessageUI.Get().dialogParent);
			maintenance_dialog.onOK = 
				delegate()
			{
				group.Clear();
				ShowWaitDialog(false);
				Root.Get().GetUserID() ;
				Prirerex.TaskRootNode node = Root.Get().taskRootNode;
				node.Quit();
				node.GetChild<Game.FadeTask>(true).SetCurrentTo(node.GetChild<Game.TitleTask>(true),null);
			};
			break;
		// Neither a dialog nor a queue clear: a refresh request is inserted into the buffer, and
		// its reply replaces session_key through verifySessionRefresh.
		case WebAPIStatus.CODE.Expired:
			insertSessionRefresh();
			break;
		// Retry keeps the queue and asks the request buffer to resend; any other button takes the
		// return-to-title path.
		case WebAPIStatus.CODE.NotConnect:
			Game.MessageDialog message2 = Game.MessageDialog.MakeDialog();
			message2.text = "ネットワークに接続できません。\n通信環境を確認してください。";
			message2.buttonStyle = Game.MessageDialog.Style.TitleRetry;

			message2.Show(Game.ErrorMessageUI.Get().dialogParent, (button) =>
			{
				if(button == Game.MessageDialog.Button.Retry)
				{
					// 再接続
					group.requestBuffer.Retry();
				}
				else
				{
					group.Clear();
					ShowWaitDialog(false);
					Root.Get().GetUserID() ;
					Prirerex.TaskRootNode node = Root.Get().taskRootNode;
					node.Quit();
					node.GetChild<Game.FadeTask>(true).SetCurrentTo(node.GetChild<Game.TitleTask>(true),null);
				}
			});
			break;
		// ErrorFunction is asked first. true only hides the overlay and leaves the queue
		// untouched; false, or no function, shows the generic message, whose button clears the
		// queue without leaving the current screen.
		default:
			// 各APIが独自に返すエラー
			if (ErrorFunction!= null && ErrorFunction(code))
			{
				ShowWaitDialog(false);
			}
			else
			{
				Game.MessageDialog message = Game.MessageDialog.MakeDialog();
				message.buttonStyle = Game.MessageDialog.Style.OK;
				message.text = WebAPIStatus.Message(code);
				
				message.Show(Game.ErrorMessageUI.Get().dialogParent, (button) => {
					group.Clear();
					ShowWaitDialog(false);
				});
			}
			break;
		}
	}

	//--
	//==========================================================

	public class Recv {
		/// <summary>
		/// Read by verifyVersion; a null or empty value turns the version check off for that reply.
		/// </summary>
		public string version;      // string 'apiバージョン'
		public string api;          // string 'API URI' 
		public string result;       // string '成否(ok、error、exception、fatal error)'
		/// <summary>
		/// ShowErrorDialog switches on this value, and verifyVersion may overwrite it with
		/// VersionError.
		/// </summary>
		public int code;            // int 'ステータスコード'
		public string message;      // string 'ステータスメッセージ' 
		/// <summary>
		/// Parsed by Game.GameData.StringToDate to compute difftick when the version is accepted.
		/// </summary>
		public string datetime;     // string '現在時刻文字列'
		public int unixtime;        // int '現在時刻unixtime'
		public int cost;            // int 'recv送信からrespons到着までにかかった秒数'
		/// <summary>
		/// Carries the payload as JSON text, which each verifier parses a second time into the
		/// endpoint's own type.
		/// </summary>
		public string data;         // string 'レスポンスデータ' 
	}
	
	/// <summary>
	/// Either parsed from a login payload by verifyLogin or filled field by field by the platform
	/// login verifiers, and held in the static _LoginData.
	/// </summary>
	public class LoginData {
		public string key;          // string 'セッションキー'
		public string common_key;   // string '共通鍵'
		public string user_name;    // string 'ユーザー名'
		public int is_gacha;        // int 'ガチャフラグ(0以上でガチャ実行中)'
		public int tutorial_no;     // int '最後に実行したチュートリアルのナンバー'
	}
	
	/// <summary>
	/// Target type of verifySessionRefresh; its key replaces session_key.
	/// </summary>
	public class SessionData {
		public string key;          // string 'セッションキー'
	}
}
