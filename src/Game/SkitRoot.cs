/*
 * Plays a skit script in two phases. Ready clears earlier state and parses the script, then scans
 * its commands to reserve effects, sounds, BGM, prayer images and voice folders. It loads effects,
 * then sounds, then assets in nested callbacks, and sets the background before calling the
 * caller's action. ShowStart turns each recognised command into a job on one JobLinear queue,
 * behind an optional title dialog and a fade-in, and runs the jobs in order. Clear and ShowSkip
 * cut a busy queue short, and two static helpers pick and instantiate the Prayer or Pyramid
 * variant from the script text.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Game
{
	using Prirerex;
	using ValriNex;
	using WebAPIData;

	//-------------------------------------------------------
	public class SkitRoot : MonoBehaviour
	{
		[Header("デフォルトの背景ID")]
		public string defaultBGID;

		/// <summary>
		/// Holds the commands of the last parsed script; Ready fills it, and ShowStart,
		/// CollectPrayerInfo, UpdateBG and ReserveBGM all read it.
		/// </summary>
		ADVScriptParser scriptParser;

		/// <summary>
		/// One queue that runs the skit's jobs one after another; its nowBusy flag decides whether
		/// Clear and ShowSkip have anything to skip.
		/// </summary>
		JobLinear jobLinear;

		/// <summary>
		/// True only while ShowSkip is inside jobLinear.Skip, so jobs can tell a skip from normal
		/// flow.
		/// </summary>
		public bool skitJobSkipFlg { get; private set; }
		public SkitMessage skitMessage { get; private set; }
		public SoundMaker soundMaker { get; private set; }
		public AssetHolder assetHolder { get; private set; }

		/// <summary>
		/// Keyed by the first loadprayer parameter; a later loadprayer with the same name
		/// overwrites the earlier entry.
		/// </summary>
		public Dictionary<string,PRPrayerInfo> loadPrayer { get; private set; }
		/// <summary>
		/// One entry per voice command, so a prayer with three voice lines is listed three times.
		/// </summary>
		public List<PRPrayerInfo> loadVoicePrayer { get; private set; }
		EffectParent2D effectParent2D;
		public EffectMaker effectMaker { get; private set; }
		public string scriptTitle { get; private set; }
		public PRPrayerInfo prayerInfo { get; private set; }
		public SkitObjectParent skitObjectParent { get; private set; }
		public SkitPoints skitPoints { get; private set; }
		public GameObject goSkitPoints { get; private set; }
		public DialogParent dialogParent { get; private set; }
		public System.Action onSkip;
		public bool autoMoveImageDepthFlg{ get; set; }

		public SkitBG skitBG { get; private set; }
		BGMSnapShot bgmSnapShot;

		//MARK:SkitRoot unity method--------------------------
		private void Awake()
		{
			skitObjectParent = Util.FindAndGetComponent<SkitObjectParent>( gameObject, "SkitObjectParent" );
			goSkitPoints = Util.Find( gameObject, "SkitPoints" );
			jobLinear = new JobLinear();

			loadPrayer = new Dictionary<string, PRPrayerInfo>();

			assetHolder = AssetResource.MakeAssetHolder();
			scriptParser = new ADVScriptParser();

			soundMaker = new SoundMaker();
			loadVoicePrayer = new List<PRPrayerInfo>();

			effectMaker = new EffectMaker();

			skitBG = Util.FindAndGetComponent<SkitBG>(gameObject, "SkitBG");
			skitMessage = Util.FindAndGetComponent<SkitMessage>(gameObject, "SkitMessage");

			skitPoints = Util.FindAndGetComponent<SkitPoints>( gameObject, "SkitPoints" );
			effectParent2D = Util.FindAndGetComponent<EffectParent2D>( gameObject, "EffectParent2D" );
			dialogParent = Util.FindAndGetComponent<DialogParent>( gameObject, "DialogParent" );
			UIButton buttonSkip = Util.FindAndGetComponent<UIButton>( gameObject, "ButtonSkip" );

			if( Root.Get() != null ){
				GeneUtil._EventDelegate.Set( buttonSkip.onClick, OnClickSkipButton );
			}else{
				EventDelegate.Set( buttonSkip.onClick, OnClickSkipButton );
			}

			SoundUtil.GetSoundPlayer();
		}
	
		private void OnDestroy()
		{
			Clear();
		}

		//MARK:SkitRoot public method--------------------------
		public void Clear()
		{
			// ClearOnStart runs first so a running queue is skipped before the message, objects,
			// background, voices and loaded assets it uses are released.
			ClearOnStart();
			skitBG.Clear();
			SoundUtil.StopVoiceAll();
			if( assetHolder != null ) assetHolder.Clear();
			if( soundMaker != null ) soundMaker.Clear();
			if( effectMaker != null ) effectMaker.Clear();
			// Restores BGM from the snapshot Ready took, then drops it so a second Clear does
			// nothing here.
			if( bgmSnapShot != null ){
				SoundUtil.NextSnapShotBGM( bgmSnapShot, -1 );
				bgmSnapShot = null;
			}
		}

		void ClearOnStart()
		{
			// Skipping first lets running jobs wind down before the objects they drive are
			// cleared.
			if( jobLinear.nowBusy ){
				ShowSkip(); //job中断
			}
			skitMessage.Clear();
			skitObjectParent.Clear();
		}

		public void Ready( string title, string script, PRPrayerInfo prayerinfo, Func<int,MasterPrayerList> collect, Action endaction )
		{
			// Clear restores any earlier skit's snapshot before the new one is taken, so the saved
			// state is the music from before this skit.
			Clear();
			bgmSnapShot = SoundUtil.GetBGMSnapShot();
			scriptTitle = title;
			prayerInfo = prayerinfo;
			// Reset for every skit; other code may change it through the public setter.
			autoMoveImageDepthFlg = true;

			effectMaker.SetEffectParent(null, effectParent2D);
			// Both groups start hidden without animation; ShowStart fades them in.
			skitMessage.SetVisible(false, false);
			skitObjectParent.SetVisible(false, false);
			// Everything below runs in Initialize's callback, and each load starts only from the
			// previous one's callback, so endaction fires last, after UpdateBG.
			ActionTableUtil.Initialize(()=>{
				scriptParser.Parse(script);
				CollectPrayerInfo(collect);
				soundMaker.ReserveAllSE();
				effectMaker.ReserveCategoryEffect("ETC");
				ReserveBGM();

				effectMaker.StartLoad( ()=>{ 
					soundMaker.StartLoad( ()=> {
						// Every background lives under this one folder, so it is queued alongside
						// each prayer's image path and voice folder.
						assetHolder.AddLoadAsset("/Archive/Data/SkitBG/"); //今のところBGの場所が固定
						foreach( var one in loadPrayer ){
							assetHolder.AddLoadAsset(one.Value.imageAssetPath);
						}
						foreach( var one in loadVoicePrayer ){
							assetHolder.AddLoadAsset( one.voiceAssetDirPath );
						}
						assetHolder.StartLoadAsset( ()=> {
							UpdateBG();
							if( endaction != null ) endaction();
						});
					});
				});
			});
		}

		/// <summary>
		/// Call only after Ready's endaction, since jobs are built from the commands Ready parsed;
		/// order is title dialog (if a title exists), fade-in, then commands in script order.
		/// </summary>
		public void ShowStart( Action end )
		{
			SoundUtil.FadeOutBGM(1.0f);
			skitMessage.SetVisible(false, false);
			skitObjectParent.SetVisible(false, false);
			if( !string.IsNullOrEmpty( scriptTitle )){
				JobEpisodeTitleDialog job = new JobEpisodeTitleDialog();
				job.skitRoot = this;
				jobLinear.Add(job);
			}

			jobLinear.Add( new JobAction( ()=>{
				skitMessage.SetVisible(true, true);
				skitObjectParent.SetVisible(true, true);
			}));

			// Names outside this chain, such as loadprayer, setbg and phyramid, produce no job;
			// they are read only during Ready or by GetScriptSkitType.
			foreach( var one in scriptParser.commands ){
				JobSkitCommand job = null;
				if( one.name == "createimage"){ job = new JobCreateImage(); } else
				if( one.name == "createaccessory" ){ job = new JobCreateAccessory(); } else
				if( one.name == "setimage" ){ job = new JobSetImage(); } else
				if( one.name == "setposition" ){ job = new JobSetPosition(); } else
				if( one.name == "setscale" ){ job = new JobSetScale(); } else
				if( one.name == "setalpha" ){ job = new JobSetAlpha(); } else
				if( one.name == "settransform" ){ job = new JobSetTransform(); } else
				if( one.name == "positionanim" ){ job = new JobPositionAnim(); } else
				if( one.name == "scaleanim" ){ job = new JobScaleAnim(); } else
				if( one.name == "alphaanim" ){ job = new JobAlphaAnim(); } else
				if( one.name == "transformanim" ){ job = new JobTransformAnim(); } else
				if( one.name == "message" ){ job = new JobMessage(); } else
				if( one.name == "setaccessory" ){ job = new JobSetAccessory(); } else
				if( one.name == "wait" ){ job = new JobWait(); } else
				if( one.name == "playbgm" ){ job = new JobPlayBGM(); } else
				if( one.name == "playse" ){ job = new JobPlaySE(); } else
				if( one.name == "playvoice" ){ job = new JobPlayVoice(); } else
				if( one.name == "playvoicewait" ){ job = new JobPlayVoiceWait(); } else
				if( one.name == "setmessagespeed" ){ job = new JobSetMessageSpeed(); } else
				if( one.name == "playeffect" ){ job = new JobPlayEffect(); } else
				if( one.name == "changebg" ){ job = new JobChangeBG(); } else
				if( one.name == "changebg2" ){ job = new JobChangeBG2(); } else
				if( one.name == "automoveimagedepth" ){ job = new JobAutoMoveImageDepth(); } else
				if( one.name == "stopvoice" ){ job = new JobStopVoice(); } else
				if( one.name == "hidemessageprayer" ){ job = new JobHideMessagePrayer(); }

				if( job != null ){
					job.skitRoot = this;
					job.command = one;
					jobLinear.Add( job );
				}
			}
			// Set before Start so the caller's end runs when the queue finishes.
			jobLinear.endCallback = ()=> { if( end != null ) end(); };
			// Sent before the first job runs so components such as SkitPyramidProcess can show
			// their background.
			SendMessage( "OnSkitStart", null, SendMessageOptions.DontRequireReceiver );
			jobLinear.Start();
		}

		public void ShowSkip()
		{
			// Does nothing when the queue is idle.
			if( !jobLinear.nowBusy ) return;
			skitJobSkipFlg = true;
			jobLinear.Skip();
			skitJobSkipFlg = false;
		}

		public void SkitRootHide()
		{
			SendMessage( "OnSkitDialogHide" , null, SendMessageOptions.DontRequireReceiver);
		}

		//MARK:Load Prayer--------------------------
		//キャラをloadし、変数へ、必要であれば音声loadの追加
		void CollectPrayerInfo(Func<int,MasterPrayerList> collect)
		{
			// Two passes let a voice command appear before its loadprayer; for example "playvoice
			// A" followed by "loadprayer A" still queues A's voice.
			foreach( var one in scriptParser.commands ){
				if( one.name == "loadprayer"){
					string name = one.GetParamString( 0, string.Empty );
					int prayerID = one.GetParamInt( 1, 0 );
					int form = one.GetParamInt( 2, 0 );
					MasterPrayerList master = collect(prayerID);
					Log.Assert( master!=null, "name:{0} prayer_id:{1} に対応する祈り人情報を取得できません", name, prayerID );
					loadPrayer[name] = new PRPrayerInfo( master, form );
				}
			}

			foreach( var one in scriptParser.commands ){
				if( one.name == "playvoice" || one.name== "playvoicewait" ){
					string name = one.GetParamString( 0, string.Empty );
					// Voice commands naming a prayer that was never loaded are skipped.
					if( loadPrayer.ContainsKey(name) && loadPrayer[name] != null ){
						loadVoicePrayer.Add( loadPrayer[name] );
					}
				}
			}
		}

		//MARK:BG--------------------------
		void UpdateBG()
		{
			// The last setbg wins, defaultBGID applies when there is none, and an empty setbg
			// parameter leaves the background unset.
			string bgID = defaultBGID;
			foreach( var one in scriptParser.commands ){
				if( one.name == "setbg"){
					bgID = one.GetParamString( 0, string.Empty );
				}
			}

			// The holder is handed over before SetBG so the background can come from the assets
			// just loaded.
			skitBG.SetBGAssetHolder(assetHolder);
			if( !string.IsNullOrEmpty(bgID))skitBG.SetBG(bgID);
		}

		//MARK:BGM--------------------------
		void ReserveBGM()
		{
			foreach( var one in scriptParser.commands ){
				if( one.name == "playbgm" ){
					string summonMusicName = one.GetParamString( 0, string.Empty );
					soundMaker.ReserveBGM(summonMusicName);
				}
			}
		}

		//MARK:SkitRoot event--------------------------------
		void OnClickSkipButton()
		{
			// The button only notifies onSkip; stopping or leaving the skit is up to the
			// subscriber.
			if( onSkip != null ) onSkip();	
		}

		//MARK:SkitRoot static--------------------------
		/*MARK: SkitTypeを判定する仕組みを作り
		  ピラミッド演出があるか否かを判定する */
		public static SkitType GetScriptSkitType( string	text )
		{
			ADVScriptParser parser = new ADVScriptParser();
			parser.Parse( text );
			foreach( var one in parser.commands ){
				// Any phyramid command anywhere in the script selects the Pyramid variant;
				// otherwise the result is Prayer.
				if( one.name == "phyramid" ){ 
					return SkitType.Pyramid;
				}
			}
			return SkitType.Prayer;
		}

		public static SkitRoot MakeSkitRoot( SkitType type )
		{
			if( type == SkitType.Prayer ){
				GameObject go = Util.ResourceInstantiate<GameObject>("PrayerRelation/SkitRootPrayer");
				return Util.GetComponent<SkitRoot>(go);
			} else if( type == SkitType.Pyramid ){
				GameObject go = Util.ResourceInstantiate<GameObject>("PrayerRelation/SkitRootPyramid");
				return Util.GetComponent<SkitRoot>(go);
			}
			// Any other type is logged and null is returned.
			Log.Error("不明なタイプ type:{0}", type);
			return null;
		}
	}
}
