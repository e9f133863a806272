/*
 * Input test. Each frame it copies the KeyInput state into public fields so the values show in the
 * inspector, and writes them to the label on this object. Two buttons switch the background music
 * to the assigned clips.
 */
using UnityEngine;
using ValriNex;

namespace Test 
{
	/// <summary>
	/// 操作テスト
	/// </summary>
	public class InputTest : MonoBehaviour 
	{
		
		private Prirerex.DebugGUI debugGUI;
		private Prirerex.LabelGUI labelGUI;
		
		public float horizontal;
		public float vertical;
		public float axisHorizontal;
		public float axisVertical;
		public bool attackReady;	
		public bool attackFlg;
		public bool jumpFlg;
		
		public AudioClip audioClip1;
		public AudioClip audioClip2;
		
		/// <summary>
		/// アウェイク
		/// </summary>
		void Awake()
		{
		    this.debugGUI  = gameObject.AddComponent<Prirerex.DebugGUI>();
		    
		    this.debugGUI.AddButton("Play", () => {
		    });
		    
		    this.debugGUI.AddButton("NextBGM1", () => {
		    	Prirerex.SoundUtil.NextBGM(this.audioClip1);
		    });
		    
		    this.debugGUI.AddButton("NextBGM2", () => {
		    	Prirerex.SoundUtil.NextBGM(this.audioClip2);
		    });
		    
		    
			// This uses GetComponent, so a LabelGUI must already be on this object before Update
			// writes to the label.
			this.labelGUI  = gameObject.GetComponent<Prirerex.LabelGUI>();
		}
	
		/// <summary>
		/// 更新時の処理です。
		/// </summary>
		void Update ()
		{
		    // The fields are copied every frame, so they hold the current frame's input.
		    this.horizontal  = KeyInput.horizontal;
		    this.vertical   = KeyInput.vertical;
		    this.attackReady = KeyInput.attackReady;
		    this.attackFlg     = KeyInput.attack;
		    this.jumpFlg    = KeyInput.jump;

			string s = string.Format("horizontal:{0}\nvertical:{1}\nattackReady:{2}\nattackFlg:{3}\nvertical:{4}", horizontal, vertical, attackReady, attackFlg, vertical);
			this.labelGUI.text = s;
			
		    if(KeyInput.jump)
		    {
		    }
		    
		    if(KeyInput.attack)
		    {
		    }
		}
	}
}
