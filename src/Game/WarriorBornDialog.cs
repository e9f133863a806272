/*
 * Plays the birth sequence for a new warrior and then shows its result screen. SetBirthData takes
 * server data and decides, for each slot, mutation and gene pair, which value the child keeps. It
 * derives a job number from the kept values, stores twelve values in k and hands them to
 * SetupAnimation, which sets the animator parameters, icons, logos, names and images. Animation
 * events then arrive through AnimationEventRecv, which swaps the kept and lost icons per stage,
 * enters the result state, plays the prayer voice and reveals the buttons. The return button, the
 * detail dialog's sacrifice and nothing else end in Close.
 */
namespace Game
{
	using System;
	using System.Collections.Generic;
	using Prirerex;
	using UnityEngine;

	[RequireComponent(typeof(Dialog))]
	public class WarriorBornDialog : MonoBehaviour
	{
		/// <summary>
		/// Dialog component required on this object; Show and Close work through it.
		/// </summary>
		Dialog selfDialog;
		/// <summary>
		/// Set by Show and reused by OnDetail so the detail dialog opens under the same parent.
		/// </summary>
		DialogParent dialogParent;
		/// <summary>
		/// Invoked from Close before the dialog is destroyed, whether closing came from the return
		/// button or from a sacrifice in the detail dialog.
		/// </summary>
		public Action onReturn;
		public Action onDetail;

		public Action onSkip; // 演出スキップ

		// ローカルでのテスト用
		bool isLocalTest;
		/// <summary>
		/// Birth data from SetBirthData; while null, SetupAnimation uses placeholder names and
		/// default image ids, and the VoiceStart event plays no voice.
		/// </summary>
		WebAPIResponse.ExecuteChildbearingData _data;
		/// <summary>
		/// Passed to the detail dialog and used for the child name label; may be null, which leaves
		/// that label empty.
		/// </summary>
		GameData.WarriorParam _warrior_param;
		/// <summary>
		/// 0 while the birth sequence runs, 1 once the result state has been played; both the
		/// background tap and the WarriorBornEnd event check it.
		/// </summary>
		int step;

		/// <summary>
		/// Twelve values in the layout listed above SetData, allocated by Init, written by SetData
		/// or SetBirthData and read again by AnimationEventRecv when the stage events arrive.
		/// </summary>
		int[] k;

		/// <summary>
		/// Local test input: Init slices the flat sample into six rows of eighteen values, which
		/// SetData picks by row index.
		/// </summary>
		List<List<int>> sampleData;
		int[] sample = new int[]
		{
			1,1,0,2,0,0,1,3,2,3,1,1
		,	1,2,2,2,0,0,1,1,0,2,1,0
		,	1,3,2,3,0,0,1,2,12,2,1,0
		,	0,1,2,2,1,1,1,3,2,13,1,1
		,	12,2,2,4,0,1,2,2,12,1,1,1
		,	2,13,3,4,1,0,12,4,3,3,0,0
		,	0,1,1,0,0,1,1,3,4,2,1,1
		,	12,2,4,14,1,1,0,0,12,0,1,0
		,	4,2,4,2,0,0,4,14,4,4,0,0
		,
		};
		/// <summary>
		/// Row index Init passes to SetData in local test mode.
		/// </summary>
		int demo = 0;

		/// <summary>
		/// Sets the sprite named strUISprite under strPath and toggles the effect child below it,
		/// which is shown only for kind 10 or above: kind 14 shows the effect, kind 4 hides it.
		/// </summary>
		private void ChangeSprite(string strPath = "Stage2Message/Job_Icon", string strUISprite = "Job_Icon1", string strSpriteName = "icon_gene_04", int kind = 10)
		{
			GameObject objIcon = Util.Find(this.gameObject, strPath);

			UISprite uiSpriteIcon = Util.FindAndGetComponent<UISprite>(objIcon, strUISprite);
			uiSpriteIcon.spriteName = strSpriteName;

			// エフェクト表示
			GameObject objEffect = Util.Find(this.gameObject, strPath + "/" + strUISprite + "/effect");
			objEffect.SetActive(10 <= kind);
		}

		void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject);

			// Root not yet initialized means the prefab runs on its own, so the dialog boots Root
			// and the asset system itself and marks itself as a local test.
			if (!Root.isInitialized)
			{
				this.isLocalTest = true;
			}

			if (this.isLocalTest)
			{
				Root.Initialize();
				AssetResource.Initialize();
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load(
					delegate(bool flag) {
						GeneAsset.Initialize();
					}
				);
			}

			//--- Button
			GameObject objbutton = Util.Find(gameObject, "btn");
			UIButton button_return = Util.FindAndGetComponent<UIButton>(objbutton, "btn_return");
			UIButton button_detail = Util.FindAndGetComponent<UIButton>(objbutton, "btn_detail");
			// Buttons stay hidden until the VoiceStart animation event shows them.
			objbutton.SetActive(false);
			GeneUtil.SetButtonScale(button_return);
			GeneUtil.SetButtonScale(button_detail);
			GeneUtil.SetButtonSe(button_return, GeneSound.SE.CANCEL);
			GeneUtil.SetButtonSe(button_detail, GeneSound.SE.CLICK);

			GeneUtil._EventDelegate.Set(button_return.onClick, delegate {
				this.OnReturn();
			});
			GeneUtil._EventDelegate.Set(button_detail.onClick, delegate {
				this.OnDetail();
			});

			// Tapping the background skips ahead only while step is 0: it fires onSkip and then
			// takes the same path as the WarriorBornEnd event, which sets step to 1 so later taps
			// do nothing.
			UIEventListener listener = Util.AddComponentIfNotExist<UIEventListener>(Util.Find(gameObject, "BG/home_bg"));
			listener.onClick = (go) => {
				if (this.step == 0)
				{
					Debug.Log("演出スキップ");
					if (this.onSkip != null)
					{
						this.onSkip();
					}
					this.AnimationEventRecv("WarriorBornEnd");
				}
			};

			// Init must run here because it allocates k, which SetData and SetBirthData copy into.
			this.Init();
		}

		void OnReturn()
		{
			this.Close();
		}

		void OnDetail()
		{
			if (this.onDetail != null)
			{
				this.onDetail();
			}

			// The detail dialog opens under the parent saved by Show; a sacrifice there closes
			// this dialog too, which also runs onReturn.
			WarriorDetailSet dialog = WarriorDetailSet.create();
			dialog.SetParam(this._warrior_param);
			dialog.Show(this.dialogParent);
			dialog.onSacrifice = () =>
			{
				this.Close();
			};
		}

		void Close()
		{
			if (this.onReturn != null)
			{
				this.onReturn();
			}
			this.selfDialog.HideAndDestroy();
		}

		void OnDestroy()
		{
			// Voice assets are cleared on destroy only in local test mode.
			if (this.isLocalTest)
			{
				SoundUtil.StopVoiceAll();
				GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
			}
		}

		// Gene IDからSprite名を取得
		string GetGeneSpriteName(int kind) {
			// Kinds of 10 or more are the ones ChangeSprite shows an effect for; subtracting 10
			// leaves the icon number, so kind 14 and kind 4 both give icon_gene_04.
			string strGeneSpriteName = "icon_gene_01";

			int _no = 1;
			if (kind >= 10) {
				_no = kind - 10;
			} else {
				_no = kind;
			}
			strGeneSpriteName = "icon_gene_0" + _no;

			return strGeneSpriteName;
		}

		// Gene IDからSprite名を取得
		string GetUruSpriteName(int kind) {
			// Same mapping as GetGeneSpriteName: kind 13 gives icon_gene_03.
			string uruStr = "icon_gene_01";

			int _no = 1;
			if (kind >= 10) {
				_no = kind - 10;
			} else {
				_no = kind;
			}
			uruStr = "icon_gene_0" + _no;

			return uruStr;
		}

		// 階梯IDからSprite名を取得
		string GetKaisyoSpriteName(int kind) {
			// Slot icons use the icon_gene_05_ prefix followed by the kind less 10 when it is 10
			// or more, so kind 12 gives icon_gene_05_2 and kind 0 gives icon_gene_05_0.
			string kaisyoStr = "icon_gene_05_0";

			int _no = 0;
			if (kind >= 10) {
				_no = kind - 10;
			} else {
				_no = kind;
			}
			kaisyoStr = "icon_gene_05_" + _no;

			return kaisyoStr;
		}

		void SetupAnimation(int kaisyo, bool mutation, int jobno, int[] k)
		{
			// アニメーション
			Animator animator = Util.FindAndGetComponent<Animator>(gameObject, "Anim");
			// The ones digit of jobno picks the warrior type and its tens digit the image
			// attribute: jobno 45 gives type 5 and attribute 4; the attribute parameter is k[4]'s
			// ones digit only when mutation holds, else 0.
			animator.SetInteger("WarriorType Int", jobno%10);
			animator.SetInteger("AttributeType Int", (mutation) ? k[4]%10 : 0);
			animator.SetInteger("SlotNum Int", kaisyo);

			GameObject obj;

			string spriteName = System.String.Empty;

			// 各種アイコン書き換え

			// 遺伝子1, 2
			spriteName = GetGeneSpriteName(k[8]);
			this.ChangeSprite("Stage2Message/Job_Icon","Job_Icon1",GetGeneSpriteName(k[8]), k[8]);
			this.ChangeSprite("Stage2Message/Job_Icon","Job_Icon2",GetGeneSpriteName(k[9]), k[9]);

			// 因子1, 2
			this.ChangeSprite("Stage3Message/Attribute_Icon","Attribute_Icon1",GetUruSpriteName(k[4]), k[4]);
			this.ChangeSprite("Stage3Message/Attribute_Icon","Attribute_Icon2",GetUruSpriteName(k[5]), k[5]);

			// 階梯1, 2
			this.ChangeSprite("Stage4Message/Slot_Icon","Slot_Icon1",GetKaisyoSpriteName(k[0]), k[0]);
			this.ChangeSprite("Stage4Message/Slot_Icon","Slot_Icon2",GetKaisyoSpriteName(k[1]), k[1]);

			// 戦士24人
			int tmpInt = jobno;

			UITexture grayImage = Util.FindAndGetComponent<UITexture>(gameObject, "WarriorImage/GrayWarrior/GrayImage");
			UITexture colorImage = Util.FindAndGetComponent<UITexture>(gameObject, "WarriorImage/ColorWarrior/ColorImage");

			GeneAsset.GetWarriorImage(grayImage, tmpInt%10, tmpInt/10);
			GeneAsset.GetWarriorImage(colorImage, tmpInt%10, tmpInt/10);

			// アニメーションイベント
			AnimEvent animEvent = Util.FindAndGetComponent<AnimEvent>(gameObject, "Anim");
			// Routes this object's animation events into AnimationEventRecv; without this hook no
			// stage swap, result state or button would appear.
			animEvent.funcAnimEventRecv	= this.AnimationEventRecv;

			// 階梯
			int kaisyonum = kaisyo % 10;
			obj = Util.Find(gameObject, "ResultMessage/Result_label_slot/SlotNum");
			for (int i=0; i<5; ++i)
			{
				GameObject objSubNum = Util.Find(obj, "num" + i);

				if (i == kaisyonum)
				{
					objSubNum.SetActive(true);
				}
				else
				{
					objSubNum.SetActive(false);
				}
			}

			// 階梯選択
			ChangeSprite("ResultMessage/Result_label_slot", "Slot_Icon1", GetKaisyoSpriteName(k[0]), k[0]);
			ChangeSprite("ResultMessage/Result_label_slot", "Slot_Icon2", GetKaisyoSpriteName(k[1]), k[1]);

			// 因子
			int uruno = mutation ? k[4] % 10 : 0;
			obj = Util.Find(gameObject, "ResultMessage/Result_label_attribute/AttributeLogo");
			for (int i=0; i<5; ++i)
			{
				GameObject objSubNum = Util.Find(obj, "Attribute0" + i + "logo");

				if (i == uruno)
				{
					objSubNum.SetActive(true);
				}
				else
				{
					objSubNum.SetActive(false);
				}
			}

			ChangeSprite("ResultMessage/Result_label_attribute", "Attribute_Icon1", GetUruSpriteName(k[4]), k[4]);
			ChangeSprite("ResultMessage/Result_label_attribute", "Attribute_Icon2", GetUruSpriteName(k[5]), k[5]);

			// ジョブ
			int jobnum = jobno % 10;

			obj = Util.Find(gameObject, "ResultMessage/Result_label_job/WarriorsLogo");
			for (int i=1; i<=7; ++i)
			{
				GameObject objSubNum = Util.Find(obj, "Warrior0" + i + "logo");
				if (i == jobnum)
				{
					objSubNum.SetActive(true);
				}
				else
				{
					objSubNum.SetActive(false);
				}
			}

			this.ChangeSprite("ResultMessage/Result_label_job","Job_Icon1",GetGeneSpriteName(k[8]), k[8]);
			this.ChangeSprite("ResultMessage/Result_label_job","Job_Icon2",GetGeneSpriteName(k[9]), k[9]);

			// 戦士の名前
			string warriorname = "A";
			string prayername = "B";
			string warriorname2 = "C";

			// 戦士の画像用
			int warriorType = 7;
			int warriorAttrib = 0;

			// 祈りの画像用
			int prayerID = 4018;
			int prayerEvolution = 2;

			// Without birth data the labels keep the placeholders above and the images use the
			// default ids; the child name is empty when no warrior param was given.
			if( this._data != null )
			{
				WebAPIData.MasterPrayerList master_prayer = GeneDB.MasterPrayer.ByPrayerID(this._data.master_prayer_id);

				warriorname = this._data.warrior_name;
				prayername = master_prayer.prayer_name;
				warriorname2 = (this._warrior_param != null) ? this._warrior_param.param.warrior_name : String.Empty;

				warriorType = this._data.warrior_type;
				warriorAttrib = this._data.warrior_attribute;
				prayerID = this._data.master_prayer_id;
				prayerEvolution = this._data.prayer_evolution_level;
			}

			// 戦士
			UILabel seniorwarrior = Util.FindAndGetComponent<UILabel>(this.gameObject, "Parents/SeniorWarrior/SeniorWarriorName");
			seniorwarrior.text = warriorname;

			// 祈り
			UILabel prayer = Util.FindAndGetComponent<UILabel>(this.gameObject, "Parents/Prayer/PrayerName");
			prayer.text = prayername;

			// 誕生
			UILabel warrior2 = Util.FindAndGetComponent<UILabel>(this.gameObject, "ResultMessage/Result_label_WarriorName/label");
			warrior2.text = warriorname2;

			// 指導者画像の表示
			UITexture seniorimage = Util.FindAndGetComponent<UITexture>(this.gameObject, "Parents/SeniorWarrior/Image");
			GeneAsset.GetWarriorImage(seniorimage, warriorType, warriorAttrib);

			// 祈り画像の表示
			UITexture prayerimage = Util.FindAndGetComponent<UITexture>(this.gameObject, "Parents/Prayer/Image");
			GeneAsset.GetPrayerImage(prayerimage, prayerID, prayerEvolution);

			// Prayer Message
			UILabel prayermessage = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerMessage/Message");
			// Cleared here and filled by the VoiceStart event once the voice has loaded.
			prayermessage.text = String.Empty;
		}

		void Init()
		{
			this.k = new int[12];

			// for check
			if (this.isLocalTest)
			{
				sampleData = new List<List<int>>();
				// Each row takes 12+6 consecutive values from sample, so row n starts at n*18.
				for (int n = 0; n < 6; ++n)
				{
					List<int> d = new List<int>();
					for (int i=0; i<12+6; ++i)
					{
						d.Add(sample[n*(12+6)+i]);
					}
					sampleData.Add(d);
				}
				SetData(demo, 14); // test
			}
		}

		//
		// 戦士内部データ
		// k[0] : 親の階梯1
		// k[1] : 親の階梯2
		// k[2] : 子供の階梯1
		// k[3] : 子供の階梯2
		// k[4] : 親の変異1
		// k[5] : 親の変異2
		// k[6] : 子供の変異1
		// k[7] : 子供の変異2
		// k[8] : 親の遺伝1
		// k[9] : 親の遺伝2
		// k[10] : 子供の遺伝1
		// k[11] : 子供の遺伝2
		//

		public void SetData(int no, int jobno = 0)
		{
			// Each group of six in a row holds four candidates then two selectors: a selector of 0
			// gives the child the first candidate of that pair, otherwise the second.
			List<int> k = sampleData[no];
			int me_kaisyo1 = (k[ 4] == 0) ? k[ 0] : k[ 2];
			int me_kaisyo2 = (k[ 5] == 0) ? k[ 1] : k[ 3];
			int from_kaisyo1 = (k[ 4] == 0) ? k[ 2] : k[ 0];
			int from_kaisyo2 = (k[ 5] == 0) ? k[ 3] : k[ 1];

			int me_mutation1 = (k[10] == 0) ? k[ 6] : k[ 8];
			int me_mutation2 = (k[11] == 0) ? k[ 7] : k[ 9];
			int from_mutation1 = (k[10] == 0) ? k[ 8] : k[ 6];
			int from_mutation2 = (k[11] == 0) ? k[ 9] : k[ 7];

			int me_jobgene1 = (k[16] == 0) ? k[12] : k[14];
			int me_jobgene2 = (k[17] == 0) ? k[13] : k[15];
			int from_jobgene1 = (k[16] == 0) ? k[14] : k[12];
			int from_jobgene2 = (k[17] == 0) ? k[15] : k[13];

			me_kaisyo1 = 1; // test
			me_kaisyo2 = 2; // test
			from_kaisyo1 = 2; // test
			from_kaisyo2 = 12;  // test

			from_kaisyo1 = 1; // test
			me_kaisyo1 = 2; // test
			from_kaisyo2 = 1; // test
			me_kaisyo2 = 12;  // test

			me_mutation1 = 0;
			me_mutation2 = 0;
			from_mutation1 = 14;
			from_mutation2 = 14;

			from_mutation1 = 0;
			me_mutation1 = 14;
			from_mutation2 = 0;
			me_mutation2 = 14;

			me_jobgene1 = 1;
			me_jobgene2 = 2;
			from_jobgene1 = 14;
			from_jobgene2 = 14;

			from_jobgene1 = 1;
			me_jobgene1 = 14;
			from_jobgene2 = 2;
			me_jobgene2 = 14;

			int kaisyo = me_kaisyo1 % 10 + me_kaisyo2 % 10;
			bool mutation = ((me_mutation1 % 10) == (me_mutation2 % 10)) && ((me_mutation1 > 0) && (me_mutation2 > 0));

			int me_kind1 = me_jobgene1 % 10;
			int me_kind2 = me_jobgene2 % 10;

			if( me_kind1 == 1 || me_kind2 == 1 )
			{
				jobno = 1;
			}
			else
			{
				if( me_kind1 == 2 && me_kind2 == 2 )
				{
					jobno = 2;
				}
				else
				{
					if( ( me_kind1 == 2 && me_kind2 == 3 ) || ( me_kind1 == 3 && me_kind2 == 2 ) )
					{
						jobno = 3;
					}
					else
					{
						if( me_kind1 == 3 && me_kind2 == 3 )
						{
							jobno = 4;
						}
						else
						{
							if( ( me_kind1 == 3 && me_kind2 == 4 ) || ( me_kind1 == 4 && me_kind2 == 3 ) )
							{
								jobno = 5;
							}
							else
							{
								if( me_kind1 == 4 && me_kind2 == 4 )
								{
									jobno = 6;
								}
								else
								{
									if( ( me_kind1 == 2 && me_kind2 == 4 ) || ( me_kind1 == 4 && me_kind2 == 2 ) )
                                    {
										jobno = 7;
									}
								}
							}
						}
					}
				}
			}

			if (mutation)
			{
				jobno += (me_mutation1 % 10) * 10;
			}

			int[] e = new int[12] {
				me_kaisyo1, me_kaisyo2, from_kaisyo1, from_kaisyo2,
				me_mutation1, me_mutation2, from_mutation1, from_mutation2,
				me_jobgene1, me_jobgene2, from_jobgene1, from_jobgene2,
			};

			// Copied into the array made by Init rather than replacing it.
			for (int i=0; i<12; ++i)
			{
				this.k[i] = e[i];
			}

			this.SetupAnimation(kaisyo, mutation, jobno, this.k);
		}

		public void SetBirthData(WebAPIResponse.ExecuteChildbearingData data, GameObject parentObject, GameData.WarriorParam warrior_param = null)
		{
			// Kept for SetupAnimation's labels and images, for the voice in VoiceStart and, for
			// the param, for the detail dialog.
			this._data = data;
			this._warrior_param = warrior_param;

			// button書き込み
			GameObject objbutton = Util.Find(gameObject, "btn");
			objbutton.SetActive(false); // アニメーション終了までは非表示

			// 親のデータ
			int me_kaisyo1 = data.warrior_slot1;
			int me_kaisyo2 = data.warrior_slot2;

			int me_mutation1 = data.warrior_mutation1;
			int me_mutation2 = data.warrior_mutation2;

			int me_jobgene1 = data.warrior_jobgene1;
			int me_jobgene2 = data.warrior_jobgene2;

			// 子供のデータ
			int from_kaisyo1 = data.prayer_slot1;
			int from_kaisyo2 = data.prayer_slot2;

			int from_mutation1 = data.prayer_mutation1;
			int from_mutation2 = data.prayer_mutation2;

			int from_jobgene1 = data.prayer_groupgene1;
			int from_jobgene2 = data.prayer_groupgene2;

			// 子供が選んだら逆にする
			if (data.select_slot1 == 2) {
				from_kaisyo1 = data.warrior_slot1;
				me_kaisyo1 = data.prayer_slot1;
			}

			if (data.select_slot2 == 2) {
				from_kaisyo2 = data.warrior_slot2;
				me_kaisyo2 = data.prayer_slot2;
			}

			if (data.select_mutation1 == 2) {
				from_mutation1 = data.warrior_mutation1;
				me_mutation1 = data.prayer_mutation1;
			}

			if (data.select_mutation2 == 2) {
				from_mutation2 = data.warrior_mutation2;
				me_mutation2 = data.prayer_mutation2;
			}

			if (data.select_jobgene1 == 2) {
				from_jobgene1 = data.warrior_jobgene1;
				me_jobgene1 = data.prayer_groupgene1;
			}

			if (data.select_jobgene2 == 2) {
				from_jobgene2 = data.warrior_jobgene2;
				me_jobgene2 = data.prayer_groupgene2;
			}

			// Adds the ones digits of the kept slots: 2 and 12 give 4.
			int kaisyo = me_kaisyo1 % 10 + me_kaisyo2 % 10;
			// A mutation needs both kept values above 0 with the same ones digit: 14 and 4
			// qualify, 14 and 3 do not, 0 and 10 do not.
			bool mutation = ((me_mutation1 % 10) == (me_mutation2 % 10)) && ((me_mutation1 > 0) && (me_mutation2 > 0));

			int me_kind1 = me_jobgene1 % 10;
			int me_kind2 = me_jobgene2 % 10;

			// Kept gene ones digits map to a job in either order: any 1 gives 1, 2+2 gives 2, 2+3
			// gives 3, 3+3 gives 4, 3+4 gives 5, 4+4 gives 6, 2+4 gives 7; any other pair keeps
			// this starting 1.
			int jobno = 1;

			if( me_kind1 == 1 || me_kind2 == 1 )
			{
				jobno = 1;
			}
			else
			{
				if( me_kind1 == 2 && me_kind2 == 2 )
				{
					jobno = 2;
				}
				else
				{
					if( ( me_kind1 == 2 && me_kind2 == 3 ) || ( me_kind1 == 3 && me_kind2 == 2 ) )
					{
						jobno = 3;
					}
					else
					{
						if( me_kind1 == 3 && me_kind2 == 3 )
						{
							jobno = 4;
						}
						else
						{
							if( ( me_kind1 == 3 && me_kind2 == 4 ) || ( me_kind1 == 4 && me_kind2 == 3 ) )
							{
								jobno = 5;
							}
							else
							{
								if( me_kind1 == 4 && me_kind2 == 4 )
								{
									jobno = 6;
								}
								else
								{
									if( ( me_kind1 == 2 && me_kind2 == 4 ) || ( me_kind1 == 4 && me_kind2 == 2 ) )
                                    {
										jobno = 7;
									}
								}
							}
						}
					}
				}
			}

			// A mutation puts its ones digit into jobno's tens place: job 5 with mutations 14 and
			// 4 becomes 45, which SetupAnimation splits back into type 5 and attribute 4.
			if (mutation) {
				jobno += (me_mutation1 % 10) * 10;
			}

			// エフェクト描画用
			int[] e = new int[12] {
				me_kaisyo1, me_kaisyo2, from_kaisyo1, from_kaisyo2,
				me_mutation1, me_mutation2, from_mutation1, from_mutation2,
				me_jobgene1, me_jobgene2, from_jobgene1, from_jobgene2,
			};

			// Writes into the array Init created, so Awake must have run before this call.
			for (int i=0; i<12; ++i)
			{
				this.k[i] = e[i];
			}

			this.SetupAnimation(kaisyo, mutation, jobno, this.k);
		}

		void AnimationEventRecv(string strTag)
		{
			// The three stage events reuse the same Win and Lost icons: WarriorBorn1 shows genes
			// k[8] to k[11], WarriorBorn2 mutations k[4] to k[7], WarriorBorn3 slots k[0] to k[3].
			if (strTag == "WarriorBorn1")
			{
				GameObject effect = Util.Find(gameObject, "DNAEffect/DNAimpact");

				UISprite ui_win1 = Util.FindAndGetComponent<UISprite>(effect, "Win_Icon1");
				ui_win1.spriteName = GetGeneSpriteName(k[8]);
				ui_win1 = Util.FindAndGetComponent<UISprite>(effect, "Win_Icon2");
				ui_win1.spriteName = GetGeneSpriteName(k[9]);
				UISprite ui_lost1 = Util.FindAndGetComponent<UISprite>(effect, "Lost_Icon1");
				ui_lost1.spriteName = GetGeneSpriteName(k[10]);
				ui_lost1 = Util.FindAndGetComponent<UISprite>(effect, "Lost_Icon2");
				ui_lost1.spriteName = GetGeneSpriteName(k[11]);
			}
			else
			if (strTag == "WarriorBorn2")
			{
				GameObject effect = Util.Find(gameObject, "DNAEffect/DNAimpact");

				UISprite ui_win1 = Util.FindAndGetComponent<UISprite>(effect, "Win_Icon1");
				ui_win1.spriteName = GetUruSpriteName(k[4]);
				ui_win1 = Util.FindAndGetComponent<UISprite>(effect, "Win_Icon2");
				ui_win1.spriteName = GetUruSpriteName(k[5]);
				UISprite ui_lost1 = Util.FindAndGetComponent<UISprite>(effect, "Lost_Icon1");
				ui_lost1.spriteName = GetUruSpriteName(k[6]);
				ui_lost1 = Util.FindAndGetComponent<UISprite>(effect, "Lost_Icon2");
				ui_lost1.spriteName = GetUruSpriteName(k[7]);
			}
			else
			if (strTag == "WarriorBorn3")
			{
				GameObject effect = Util.Find(gameObject, "DNAEffect/DNAimpact");

				UISprite ui_win1 = Util.FindAndGetComponent<UISprite>(effect, "Win_Icon1");
				ui_win1.spriteName = GetKaisyoSpriteName(k[0]);
				ui_win1 = Util.FindAndGetComponent<UISprite>(effect, "Win_Icon2");
				ui_win1.spriteName = GetKaisyoSpriteName(k[1]);
				UISprite ui_lost1 = Util.FindAndGetComponent<UISprite>(effect, "Lost_Icon1");
				ui_lost1.spriteName = GetKaisyoSpriteName(k[2]);
				ui_lost1 = Util.FindAndGetComponent<UISprite>(effect, "Lost_Icon2");
				ui_lost1.spriteName = GetKaisyoSpriteName(k[3]);
			}

			if (strTag == "WarriorBornEnd")
			{
				//ボタン処理
				if (this.step > 0) return;

				Animator animator = Util.FindAndGetComponent<Animator>(gameObject, "Anim");
				animator.Play("Result");

				this.step = 1;

				if (TutorialManager.IsTutorial() == true)
				{
					TutorialManager.OnEvent("WarriorBornEnd");
				}

			}
			else if (strTag == "VoiceStart")
			{
				// 祈りボイス

            	if (isLocalTest == false && this._data != null)
        		{
					// Stops any voice still playing and drops earlier voice assets before loading;
					// playback and the message text wait for the load callback.
					SoundUtil.StopVoiceAll();
					GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
					GeneAsset.PrayerVoiceLoad(this._data.master_prayer_id, this._data.prayer_evolution_level, () => {
						GeneAsset.PrayerVoicePlay(this._data.master_prayer_id, this._data.prayer_evolution_level, 1210);
						string voiceText = GeneAsset.PrayerVoiceText(this._data.master_prayer_id, this._data.prayer_evolution_level, 1210);
						UILabel lbl = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerMessage/Message");
						lbl.text = voiceText;
					});
        		}

				// ボタン表示
				GameObject objctrl = Util.Find(gameObject, "btn");
				// Buttons appear here whether or not a voice was played.
				objctrl.SetActive(true);

				if (TutorialManager.IsTutorial() == true)
				{
					TutorialManager.OnEvent("WarriorBornDialogShowEnd");
				}
			}
		}

		void UpdateView()
		{
		}

		public void Show(DialogParent dialogparent)
		{
			// Kept for OnDetail.
			this.dialogParent = dialogparent;
			this.gameObject.SetActive(true);
			this.selfDialog.Show(dialogparent);
		}

		public static WarriorBornDialog create()
		{
			// Instantiates the prefab; Show must follow to attach it to a DialogParent.
			GameObject obj = Util.ResourceInstantiate<GameObject>("Dialog/WarriorBornDialog");
			return Util.GetComponent<WarriorBornDialog>(obj);
		}
	}
}
