/*
 * Plays the animated scene that pairs a warrior with a prayer. SetParam reduces the warrior's and
 * prayer's slot, mutation and job-gene values to a warrior image type and a twelve-entry gene
 * array. It also starts loading a prayer voice whose text fills the message label when it is
 * ready. Show calls UpdateView, which draws both images twice, sets twelve gene icons from the
 * array and hooks up the animation events. The EndTiming animation event, or a tap on the
 * background, ends the scene through OnBtnReturn; a tap also fires onSkip.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class ShareBedDialog : MonoBehaviour {
		private Dialog selfDialog;
		private DialogParent dialogParent;
		public Action onReturn = null;
		public Action onSkip = null;
		private bool isLocalTest = false;
		/// <summary>
		/// Warrior image type passed to GeneAsset.GetWarriorImage. SetParam computes it, or the
		/// fallback in UpdateView sets it to 7.
		/// </summary>
		private int type = 1;
		/// <summary>
		/// Keeps the voice text so UpdateView can put it back if the voice finished loading before
		/// Show.
		/// </summary>
		private string strText = string.Empty;
		/// <summary>
		/// Background taps skip the scene only while this is 0.
		/// </summary>
		int step = 0;

		/// <summary>
		/// Gene values in a fixed order: warrior slots at 0-1, prayer slots at 2-3, warrior
		/// mutations at 4-5, prayer mutations at 6-7, warrior job genes at 8-9 and prayer job genes
		/// at 10-11. It stays null until SetParam runs.
		/// </summary>
		private int[] k;
		private int warrior_attribute;
		private int master_prayer_id;
		private int evolution_level;
		private AssetHolder asset = null;
		private int jingleSerial;
		private FrameCoroutine frameCoroutine;
		
		private int seSerial;
		
		void OnDestroy()
		{
		}
		
		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject,true);
			
			// When the scene opens before Root is initialized, Awake starts Root, the asset system
			// and GeneAsset itself so the scene can run on its own.
			if (!Root.isInitialized) {
				isLocalTest = true;
			}
			
			if (isLocalTest) {
				Root.Initialize();
				AssetResource.Initialize();
				
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load(delegate(bool flag) {
					GeneAsset.Initialize();
				});
			}
			
			var evlt=Util.AddComponentIfNotExist<UIEventListener>(Util.Find(gameObject,"BG/back"));
			evlt.onClick = delegate(GameObject go) {
				// A skip goes through the same EndTiming path as the animation. As a result
				// onReturn fires and the dialog is destroyed before onSkip runs.
				if(step==0){
					Debug.Log("演出スキップ");
					AnimationEventRecv("EndTiming");
	
					if (onSkip != null) {
						onSkip();
					}
				}
			};
		}
		
		private void OnBtnReturn()
		{
			if (onReturn != null) {
				onReturn();
			}
			
			selfDialog.HideAndDestroy();
		}
		
		private bool IsActiveButtonGetAll()
		{
			return false;
		}
		
		/// <summary>
		/// Call this before Show. Otherwise UpdateView finds k null and draws a fixed fallback
		/// pairing.
		/// </summary>
		public void SetParam(GameData.WarriorParam warrior, GameData.PrayerParam prayer)
		{
			int s10 = warrior.info.warrior_slot1;
			int s20 = warrior.info.warrior_slot2;
			int s30 = prayer.param.prayer_slot1;
			int s40 = prayer.param.prayer_slot2;
			
			int g10 = warrior.info.warrior_mutation1;
			int g20 = warrior.info.warrior_mutation2;
			int g30 = prayer.param.prayer_mutation1;
			int g40 = prayer.param.prayer_mutation2;
			
			int gj10 = warrior.info.warrior_jobgene1;
			int gj20 = warrior.info.warrior_jobgene2;
			int gj30 = prayer.param.prayer_groupgene1;
			int gj40 = prayer.param.prayer_groupgene2;
			
			int num1 = s10 % 10;
			int num2 = s20 % 10;
			
			// ウォーリア強化計算
			bool uruflag = false;
			// The mutation bonus applies when both warrior mutations are positive and end in the
			// same digit. For example, 13 and 23 give b = 3.
			int b = g10 % 10;
			int c = g20 % 10;
			if (b == c && g10 > 0 && g20 > 0) {
 				uruflag = true;
			}
			
			// The image type comes from the last digits of the two warrior job genes, in either
			// order. Any 1 gives 1, 2+2 gives 2, 2+3 gives 3, 3+3 gives 4, 3+4 gives 5, 4+4 gives
			// 6 and 2+4 gives 7. Any other pair keeps 1.
			int warrioriImageState = 1;
			int job1 = gj10 % 10;
			int job2 = gj20 % 10;
			if (job1 == 1 || job2 == 1) {
				warrioriImageState = 1;
			} else if (job1 == 2 && job2 == 2) {
				warrioriImageState = 2;
			} else if (job1 == 2 && job2 == 3 || job1 == 3 && job2 == 2) {
				warrioriImageState = 3;
			} else if (job1 == 3 && job2 == 3) {
				warrioriImageState = 4;
			} else if (job1 == 3 && job2 == 4 || job1 == 4 && job2 == 3) {
				warrioriImageState = 5;
			} else if (job1 == 4 && job2 == 4) {
				warrioriImageState = 6;
			} else if (job1 == 2 && job2 == 4 || job1 == 4 && job2 == 2) {
				warrioriImageState = 7;
			}
			// Adds the shared mutation digit in the tens place, so type 7 with b = 3 becomes 37.
			if (uruflag) {
				warrioriImageState += b % 10 * 10;
			}
			
			k = new int[12];
			
			int[] array = new int[]
			{
				s10,s20,s30,s40,g10,g20,g30,g40,gj10,gj20,gj30,gj40
			};
			
			for (int i = 0; i < 12; ++i)
			{
				k[i] = array[i];
			}
			
			type = warrioriImageState;

			// 祈りイメージ
			master_prayer_id = prayer.param.master_prayer_id;
			evolution_level = prayer.param.prayer_evolution_level;

			warrior_attribute = warrior.param.warrior_attribute;
			
			// Stops any voice that is playing and clears previously loaded prayer voices before
			// loading this prayer's voice.
			SoundUtil.StopVoiceAll();
			
			GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
			// The load is asynchronous. Its callback plays voice entry 1220 for this prayer and
			// writes the entry's text both to the label and to strText, so the text shows whether
			// it arrives before or after Show.
			GeneAsset.PrayerVoiceLoad(prayer.param.master_prayer_id, prayer.param.prayer_evolution_level,
				delegate(){
				GeneAsset.PrayerVoicePlay(prayer.param.master_prayer_id, prayer.param.prayer_evolution_level, 1220);

				string strskill = GeneAsset.PrayerVoiceText(prayer.param.master_prayer_id, prayer.param.prayer_evolution_level, 1220);
				UILabel txt= Util.FindAndGetComponent<UILabel>(gameObject, "PrayerMessage/Message", true);
				txt.text = strskill;
				strText = strskill;
			});
		}

		private void UpdateView()
		{
			//　保持された値をここで設定
			UILabel txt= Util.FindAndGetComponent<UILabel>(gameObject, "PrayerMessage/Message", true);
			txt.text = strText;
			
			// Fallback for when SetParam was not called: fixed type, attribute and gene values.
			// The prayer comes from the first-prayer record if one exists, otherwise from a fixed
			// id and level.
			if (k == null) {
				type = 7;
				warrior_attribute = 1;
				k = new int[12];
				k[0] = 2;
				k[1] = 12;
				k[2] = 1;
				k[3] = 1;
				k[4] = 0;
				k[5] = 14;
				k[6] = 14;
				k[7] = 1;
				k[8] = 14;
				k[9] = 14;
				k[10] = 2;
				k[11] = 2;
				
				if (GameData.CheckFirstPrayer()) {
					GameData.FirstPrayer prayer = GameData.GetFirstPrayer();
					master_prayer_id = prayer.master_prayer_id;
					evolution_level = prayer.evolution_level;
				} else {
					// プリテンド
					master_prayer_id = 4018;
					evolution_level = 2;
				}
			}
			
			// Scene 1 and the 3D scene 2 each get the same warrior and prayer images.
			UITexture warriorTexture = Util.FindAndGetComponent<UITexture>(gameObject, "Scene1WarriorAndPrayer/WarriorImage/Image", true);
			GeneAsset.GetWarriorImage(warriorTexture, type, warrior_attribute);

			UITexture warrior3dTexture = Util.FindAndGetComponent<UITexture>(gameObject, "Scene2WarriorAndPrayer/3DScene/WarriorImage/Image", true);
			GeneAsset.GetWarriorImage(warrior3dTexture, type, warrior_attribute);

			UITexture prayerTexture = Util.FindAndGetComponent<UITexture>(gameObject, "Scene1WarriorAndPrayer/PrayerImage/Image", true);
			GeneAsset.GetPrayerImage(prayerTexture, master_prayer_id, evolution_level);
			
			UITexture prayer3dTexture = Util.FindAndGetComponent<UITexture>(gameObject, "Scene2WarriorAndPrayer/3DScene/PrayerImage/Image", true);
			GeneAsset.GetPrayerImage(prayer3dTexture, master_prayer_id, evolution_level);
			
			string strName = string.Empty;
			
			// Each icon's sprite comes from its k entry. Values of 10 or more also switch on that
			// icon's effect child.
			ChangeSprite("geneWarrior/geneW/job" ,"Job_Icon1",GetGeneSpriteName(k[8]),k[8]);
			ChangeSprite("geneWarrior/geneW/job" ,"Job_Icon2",GetGeneSpriteName(k[9]),k[9]);
			
			ChangeSprite("geneWarrior/geneW/attribute" ,"Attribute_Icon1",GetUruSpriteName(k[4]), k[4]);
			ChangeSprite("geneWarrior/geneW/attribute" ,"Attribute_Icon2",GetUruSpriteName(k[5]), k[5]);

			ChangeSprite("geneWarrior/geneW/slot" ,"Slot_Icon1",GetKaisyoSpriteName(k[0]), k[0]);
			ChangeSprite("geneWarrior/geneW/slot" ,"Slot_Icon2",GetKaisyoSpriteName(k[1]), k[1]);

			ChangeSprite("genePrayer/geneP/job" ,"Job_Icon1",GetGeneSpriteName(k[10]), k[10]);
			ChangeSprite("genePrayer/geneP/job" ,"Job_Icon2",GetGeneSpriteName(k[11]), k[11]);

			ChangeSprite("genePrayer/geneP/attribute" ,"Attribute_Icon1",GetUruSpriteName(k[6]), k[6]);
			ChangeSprite("genePrayer/geneP/attribute" ,"Attribute_Icon2",GetUruSpriteName(k[7]), k[7]);

			ChangeSprite("genePrayer/geneP/slot" ,"Slot_Icon1",GetKaisyoSpriteName(k[2]), k[2]);
			ChangeSprite("genePrayer/geneP/slot" ,"Slot_Icon2",GetKaisyoSpriteName(k[3]), k[3]);
			
			// anim0.4.1
			AnimEvent animEvent = Util.FindAndGetComponent<AnimEvent>(gameObject, "Anim", true);
			// Animation events from the Anim child go to AnimationEventRecv, so an EndTiming event
			// in the animation closes the scene.
			animEvent.funcAnimEventRecv = AnimationEventRecv;
		}

		/// <summary>
		/// Sets the named sprite under strPath, and shows its effect child only when kind is at
		/// least 10.
		/// </summary>
		private void ChangeSprite(string strPath = "geneWarrior/geneW/slot", string strUISprite = "Slot_Icon1", string strSpriteName="icon_gene_04",int kind=10)
		{
			GameObject jobsprite = Util.Find(gameObject, strPath, true);
			UISprite spjobsprite= Util.FindAndGetComponent<UISprite>(jobsprite, strUISprite , true);
			spjobsprite.spriteName = strSpriteName;
			
			GameObject ef = Util.Find(gameObject, strPath + "/" + strUISprite+ "/effect",true);
			ef.SetActive(kind>=10);
		}
		
		/// <summary>
		/// Takes 10 off any kind of 10 or more and appends the rest to the name. For example, 14
		/// gives icon_gene_04 and 2 gives icon_gene_02. A kind of 20 gives icon_gene_010.
		/// </summary>
		private string GetGeneSpriteName(int kind)
		{
			string strName = "icon_gene_01";
			int num = kind >= 10 ? kind-10 : kind;
			strName = "icon_gene_0" + num;
			
			return strName;
		}
		
		/// <summary>
		/// Uses the same mapping as GetGeneSpriteName, so 0 gives icon_gene_00.
		/// </summary>
		private string GetUruSpriteName(int kind)
		{
			string strName = "icon_gene_01";
			int num = kind >= 10 ? kind-10 : kind;
			strName = "icon_gene_0"+(num);
			
			return strName;
		}
		
		/// <summary>
		/// Builds a name in the slot family. For example, 12 gives icon_gene_05_2 and 1 gives
		/// icon_gene_05_1.
		/// </summary>
		private string GetKaisyoSpriteName(int kind)
		{
			string strName = "icon_gene_05_0";
			int num = kind >= 10 ? kind-10 : kind;
			strName = "icon_gene_05_" + (num);
			
			return strName;
		}

		/// <summary>
		/// This Show does not copy the parent's layer, and the view is filled before the dialog
		/// opens.
		/// </summary>
		public void Show(DialogParent dialogparent)
		{
			this.dialogParent = dialogparent;
			gameObject.SetActive(true);
			
			UpdateView();
			
			selfDialog.Show(dialogparent);
		}
		
		private void OnDialogShowAnimationEnd()
		{
		}
		
		/// <summary>
		/// Only the EndTiming tag does anything; it closes the scene through OnBtnReturn.
		/// </summary>
		private void AnimationEventRecv(string strTag)
		{
			if(strTag == "EndTiming"){
				OnBtnReturn();
			}
		}
		
		/// <summary>
		/// Loads the ShareBed prefab from Resources and returns its component.
		/// </summary>
		public static ShareBedDialog create()
		{
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Scene/Gravidalist/ShareBed");
			return Util.GetComponent<ShareBedDialog>(prefab);
		}
	}
}
