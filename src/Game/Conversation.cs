/*
 * Plays scripted dialogue scenes on a UI prefab. A script is split into lines and scanned once for
 * labels, then walked line by line. Lines starting with @ run commands that slide characters and a
 * dimmed background in or out, open or close a fukidashi, pause, jump or loop; plain lines after a
 * message command are typed into the fukidashi. Commands mark each animation they start in a slot
 * of _flag_list and clear that slot in the animation's finish callback. A command that needs the
 * script to pause also raises the WAIT_FLAG slot, and ScriptParse then yields until every slot is
 * false, so clicks, Cancel and Reset work by changing those same flags.
 */
namespace Game {
/// <summary>
/// The most recently awakened instance is published through the static conversation property, so
/// callers reach it without holding a reference.
/// </summary>
public class Conversation : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set by the jump and loop commands and read after each line in LineParse, where it moves the
	/// read position to the stored label index and is then emptied.
	/// </summary>
	private string _jump_label = string.Empty;
	private UnityEngine.GameObject _bg;
	private UnityEngine.GameObject _left;
	private UnityEngine.GameObject _right;
	private UnityEngine.GameObject _left_warrior;
	private UnityEngine.GameObject _right_warrior;
	private UnityEngine.GameObject _left_prayer;
	private UnityEngine.GameObject _right_prayer;
	/// <summary>
	/// Click prompt shown only while SetClickWait is waiting for a click, and hidden again in Awake
	/// and ClickCollider.
	/// </summary>
	private UnityEngine.GameObject _clicktpnext;
	private UnityEngine.GameObject _modal;
	private Prirerex.WaitTimerSecond _waitTimer;
	/// <summary>
	/// Values substituted for arguments written as $name in commands and for [$name] tokens in
	/// text; SetCharacter writes the character names under lname and rname.
	/// </summary>
	public System.Collections.Generic.Dictionary<string,string> _param;
	/// <summary>
	/// Maps a label to the index of the line after its label command, so a jump resumes just past
	/// the label line.
	/// </summary>
	private System.Collections.Generic.Dictionary<string,int> _label;
	/// <summary>
	/// Loop counters keyed by "line:" plus the index of the loop command, so each loop line counts
	/// separately.
	/// </summary>
	private System.Collections.Generic.Dictionary<string,int> _count;
	public System.Action<string> action;
	private static Conversation _conversation;
	/// <summary>
	/// One busy flag per WAIT_FLAG value, sized to FLAG_NUM in Awake; ScriptParse waits while any
	/// entry is true.
	/// </summary>
	private System.Collections.Generic.List<bool> _flag_list;
	/// <summary>
	/// True from the moment a character starts sliding in until its slide-out finishes; CancelMove
	/// uses these to decide which sides to remove.
	/// </summary>
	private bool _left_flag = false;
	private bool _right_flag = false;
	/// <summary>
	/// 0 when no fukidashi is open, 1 when the left one is open, 2 when the right one is.
	/// </summary>
	private int _fukidashi_flag = 0;
	private int _fukidashi_kind = 0;
	/// <summary>
	/// 0 when no text is being collected; otherwise 1 plus the number of text lines gathered for
	/// the current fukidashi.
	/// </summary>
	private int _message_flag = 0;
	/// <summary>
	/// Seconds per character for the typing effect, set by the message command.
	/// </summary>
	private float _message_duration = 0;
	/// <summary>
	/// Handle returned by the wait timer; 0 means no timer is running.
	/// </summary>
	private int _wait_timer = 0;
	/// <summary>
	/// Stops LineParse and ScriptParse at their next check; set by the end command and by
	/// CancelMove.
	/// </summary>
	private bool _end_flag = false;
	private bool _isRunning = false;
	private bool _isCancel = false;
	/// <summary>
	/// Callback passed to Cancel, called either when CancelMove finishes or by Reset, and then set
	/// to null so it runs once.
	/// </summary>
	private System.Action cancelFinish = null;
	public Conversation () {
	}
	public static Conversation conversation
	{
		get {
			return _conversation;
		}
	}
	private void Awake ()
	{
		// Child lookups here assume the prefab layout; later methods use these cached objects
		// without searching again.
		_bg = Prirerex.Util.Find (base.gameObject, "bg");
		UnityEngine.GameObject character = Prirerex.Util.Find (base.gameObject, "character");
		_left = Prirerex.Util.Find (character, "left");
		_right = Prirerex.Util.Find (character, "right");
		_left_warrior = Prirerex.Util.Find (character, "left_warrior");
		_right_warrior = Prirerex.Util.Find (character, "right_warrior");
		_left_prayer = Prirerex.Util.Find (character, "left_prayer");
		_right_prayer = Prirerex.Util.Find (character, "right_prayer");
		_clicktpnext = Prirerex.Util.Find (_bg, "clicktpnext");
		_clicktpnext.SetActive (false);
		_param = new System.Collections.Generic.Dictionary<string,string> ();
		_label = new System.Collections.Generic.Dictionary<string,int> ();
		_count = new System.Collections.Generic.Dictionary<string,int> ();
		_jump_label = string.Empty;
		// Registers this instance for the static conversation property before any script runs.
		_conversation = this;
		_waitTimer = new Prirerex.WaitTimerSecond ();
		_modal = Prirerex.Util.Find (base.gameObject, "modal");
		_flag_list = new System.Collections.Generic.List<bool> ();
		// Creates one false entry per WAIT_FLAG value below FLAG_NUM, giving eight slots indexed
		// by the enum.
		for (int i = 0; i < (int)WAIT_FLAG.FLAG_NUM; ++i) {
			_flag_list.Add (false);
		}
	}
	/// <summary>
	/// Slides the chosen character in or out, with its alpha fading over duration and a shadow
	/// offset animation lasting 0.25 seconds. On entry, finish runs when the shadow tween ends; on
	/// exit, it runs when the fade ends and the object has been deactivated.
	/// </summary>
	private void MoveCharacter (bool l_r, bool in_out, float duration, System.Action finish = null)
	{
		UnityEngine.GameObject character = (l_r) ? _left : _right;
		TweenAlpha tween_alpha = character.GetComponent<TweenAlpha> ();
		TweenPosition tween_position = character.GetComponent<TweenPosition> ();
		// The shadow child's name comes from the second '_'-separated part of the character
		// object's name; for example "left_warrior" gives "test_warrior_shadow", so the name must
		// contain an underscore.
		TweenPosition tween_position_shadow = Prirerex.Util.FindAndGetComponent<TweenPosition> (character, "test_" + character.name.Split ('_') [1] + "_shadow");
		// A left character enters from x = -32 and a right one from x = +32, and the shadow moves
		// toward the opposite side; for the left, it moves to (8, -8).
		int dir = (l_r) ? -1 : 1;
		if (in_out) {
			character.SetActive (true);
			tween_alpha.from = 0;
			tween_alpha.to = 1;
			tween_position.from = new UnityEngine.Vector3 (dir * 32, 0);
			tween_position.to = new UnityEngine.Vector3 (0, 0);
			tween_position_shadow.from = new UnityEngine.Vector3 (0, 0);
			tween_position_shadow.to = new UnityEngine.Vector3 (dir * -8, -8);
			tween_alpha.delay = 0;
			tween_alpha.duration = duration;
			tween_alpha.ResetToBeginning ();
			tween_alpha.enabled = true;
			tween_position.delay = 0;
			tween_position.duration = duration;
			tween_position.ResetToBeginning ();
			tween_position.enabled = true;
			// The shadow moves only after the body has arrived, so its delay equals the slide
			// duration.
			tween_position_shadow.delay = duration;
			tween_position_shadow.duration = 0.25f;
			tween_position_shadow.ResetToBeginning ();
			tween_position_shadow.enabled = true;
		} else {
			tween_alpha.from = 1;
			tween_alpha.to = 0;
			tween_position.from = new UnityEngine.Vector3 (0, 0);
			tween_position.to = new UnityEngine.Vector3 (dir * 32, 0);
			tween_position_shadow.from = new UnityEngine.Vector3 (dir * -8, -8);
			tween_position_shadow.to = new UnityEngine.Vector3 (0, 0);
			// On exit the shadow retracts first, and the body waits for the shadow tween's
			// duration as it is before being set below; that value is 0.25 once either branch has
			// run.
			tween_alpha.delay = tween_position_shadow.duration;
			tween_alpha.duration = duration;
			tween_alpha.ResetToBeginning ();
			tween_alpha.enabled = true;
			tween_position.delay = tween_position_shadow.duration;
			tween_position.duration = duration;
			tween_position.ResetToBeginning ();
			tween_position.enabled = true;
			tween_position_shadow.delay = 0;
			tween_position_shadow.duration = 0.25f;
			tween_position_shadow.ResetToBeginning ();
			tween_position_shadow.enabled = true;
		}
		// The visible flag is raised at the start of an entry but cleared only when an exit
		// completes, so it stays true during the whole slide-out.
		if (in_out) {
			if (l_r) {
				_left_flag = true;
			} else {
				_right_flag = true;
			}
		}
		// Earlier handlers are cleared before adding new ones, and the new ones are registered as
		// one-shot, so a callback from a previous move cannot fire on this one.
		tween_alpha.onFinished.Clear ();
		EventDelegate.Add (tween_alpha.onFinished, () => {
			if (!in_out) {
				if (l_r) {
					_left_flag = false;
				} else {
					_right_flag = false;
				}
				character.SetActive (in_out);
				if (finish != null) {
					finish ();
				}
			}
		}, true);
		tween_position_shadow.onFinished.Clear ();
		EventDelegate.Add (tween_position_shadow.onFinished, () => {
			if (in_out) {
				character.SetActive (in_out);
				if (finish != null) {
					finish ();
				}
			}
		}, true);
	}
	/// <summary>
	/// Points the left or right slot at the warrior or prayer object, stores its display name in
	/// lname or rname, and loads the portrait and its half-transparent shadow for the given id.
	/// </summary>
	private void SetCharacter (bool l_r, bool w_p, string id)
	{
		if (w_p) {
			var master = GameData.GetWarriorParam (id);
			// If the id is not found, the name is left unchanged.
			if (master != null) {
				_param [l_r ? "lname" : "rname"] = master.param.warrior_name;
			}
		} else {
			var master = GameData.GetPrayerParam (id);
			if (master != null) {
				_param [l_r ? "lname" : "rname"] = master.master.prayer_name;
			}
		}
		// This switch has to happen before any MoveCharacter or MoveFukidashi call on this side,
		// since those use _left and _right.
		if (l_r) {
			_left = w_p ? _left_warrior : _left_prayer;
		} else {
			_right = w_p ? _right_warrior : _right_prayer;
		}
		UnityEngine.GameObject character = (l_r) ? _left : _right;
		var kind_str = w_p ? "warrior" : "prayer";
		UITexture img = Prirerex.Util.FindAndGetComponent<UITexture> (character, "test_" + kind_str);
		UITexture shadow = Prirerex.Util.FindAndGetComponent<UITexture> (character, "test_" + kind_str + "_shadow");
		if (w_p) {
			var master = GameData.GetWarriorParam (id);
			GeneAsset.GetWarriorImage (img, master);
			GeneAsset.GetWarriorImage (shadow, master);
		} else {
			var master = GameData.GetPrayerParam (id);
			GeneAsset.GetPrayerImage (img, master);
			GeneAsset.GetPrayerImage (shadow, master);
		}
		shadow.alpha = 0.5f;
	}
	/// <summary>
	/// Works like SetCharacter but loads the texture by file name, from Character/FighterImage for
	/// warriors or Character/PrayerImage for prayers, and leaves lname and rname unchanged.
	/// </summary>
	private void SetCharacterImage (bool l_r, bool w_p, string image)
	{
		if (l_r) {
			_left = w_p ? _left_warrior : _left_prayer;
		} else {
			_right = w_p ? _right_warrior : _right_prayer;
		}
		UnityEngine.GameObject character = (l_r) ? _left : _right;
		var kind_str = w_p ? "warrior" : "prayer";
		UITexture img = Prirerex.Util.FindAndGetComponent<UITexture> (character, "test_" + kind_str);
		UITexture shadow = Prirerex.Util.FindAndGetComponent<UITexture> (character, "test_" + kind_str + "_shadow");
		var path = "Character/";
		if (w_p) {
			path += "FighterImage/" + image;
		} else {
			path += "PrayerImage/" + image;
		}
		var tex = Prirerex.Util.ResourceLoad<UnityEngine.Texture2D> (path);
		img.mainTexture = tex;
		shadow.mainTexture = tex;
		shadow.alpha = 0.5f;
	}
	/// <summary>
	/// Dims the screen to alpha 0.5 and slides the top and bottom bars from ±100 to 0, or reverses
	/// this. On entry, the dimming runs first and the bars follow after 0.5 seconds, so finish runs
	/// at about 1 second. On exit, the bars leave first, then the dimming fades out, and _bg is
	/// hidden before finish.
	/// </summary>
	private void MoveBG (bool in_out, System.Action finish = null)
	{
		UnityEngine.GameObject bg_black = Prirerex.Util.Find (_bg, "bg_black");
		UnityEngine.GameObject obi_top = Prirerex.Util.Find (_bg, "obi_top");
		UnityEngine.GameObject obi_bottom = Prirerex.Util.Find (_bg, "obi_bottom");

		TweenAlpha tween_alpha = bg_black.GetComponent<TweenAlpha> ();
		TweenPosition tween_top = obi_top.GetComponent<TweenPosition> ();
		TweenPosition tween_bottom = obi_bottom.GetComponent<TweenPosition> ();

		float alpha = 0.5f;
		if (in_out) {
			_bg.SetActive (true);
			tween_alpha.from = 0;
			tween_alpha.to = alpha;
			tween_alpha.duration = 0.5f;
			tween_alpha.delay = 0;
			tween_top.from = new UnityEngine.Vector3 (0, 100);
			tween_top.to = UnityEngine.Vector3.zero;
			tween_top.duration = 0.5f;
			tween_top.delay = 0.5f;
			tween_bottom.from = new UnityEngine.Vector3 (0, -100);
			tween_bottom.to = UnityEngine.Vector3.zero;
			tween_bottom.duration = 0.5f;
			tween_bottom.delay = 0.5f;

			// Start values are applied right away so the first frame does not show positions left
			// over from the previous run.
			bg_black.GetComponent<UISprite> ().alpha = tween_alpha.from;
			obi_top.transform.localPosition = tween_top.from;
			obi_bottom.transform.localPosition = tween_bottom.from;

			EventDelegate.Set (tween_top.onFinished, () => {
				if (finish != null) {
					finish();
				}
			});
			// The exit branch sets a handler that hides _bg on this tween; it is cleared here so
			// an earlier exit cannot hide the background that is now entering.
			tween_alpha.onFinished.Clear ();
			tween_alpha.ResetToBeginning ();
			tween_alpha.enabled = true;
			tween_top.ResetToBeginning ();
			tween_top.enabled = true;
			tween_bottom.ResetToBeginning ();
			tween_bottom.enabled = true;
		} else {
			tween_alpha.from = alpha;
			tween_alpha.to = 0;
			tween_alpha.duration = 0.5f;
			tween_alpha.delay = 0.5f;
			tween_top.from = UnityEngine.Vector3.zero;
			tween_top.to = new UnityEngine.Vector3 (0, 100);
			tween_top.duration = 0.5f;
			tween_top.delay = 0;
			tween_bottom.from = UnityEngine.Vector3.zero;
			tween_bottom.to = new UnityEngine.Vector3 (0, -100);
			tween_bottom.duration = 0.5f;
			tween_bottom.delay = 0;
			
			bg_black.GetComponent<UISprite> ().alpha = tween_alpha.from;
			obi_top.transform.localPosition = tween_top.from;
			obi_bottom.transform.localPosition = tween_bottom.from;

			// Clears the entry handler so the bars sliding out do not report the entry as
			// finished.
			tween_top.onFinished.Clear ();
			EventDelegate.Set (tween_alpha.onFinished, () => {
				_bg.SetActive (false);
				if (finish != null) {
					finish();
				}
			});

			tween_alpha.ResetToBeginning ();
			tween_alpha.enabled = true;
			tween_top.ResetToBeginning ();
			tween_top.enabled = true;
			tween_bottom.ResetToBeginning ();
			tween_bottom.enabled = true;
		}
	}
	/// <summary>
	/// Opens or closes the fukidashi on one side with a 0.3-second fade and a scale between 0.5 and
	/// 1. A kind of 1 selects the normal sprite and any other value selects the couple sprite.
	/// </summary>
	private void MoveFukidashi (bool l_r, bool in_out, int kind = 1, System.Action finish = null)
	{
		UnityEngine.GameObject character = (l_r) ? _left : _right;
		UnityEngine.GameObject fukidashi = Prirerex.Util.Find (character, "fukidashi");
		TweenAlpha tween_alpha = fukidashi.GetComponent<TweenAlpha> ();
		TweenScale tween_scale = fukidashi.GetComponent<TweenScale> ();
		UISprite sprite = Prirerex.Util.FindAndGetComponent<UISprite> (fukidashi, "bg");
		UILabel label = Prirerex.Util.FindAndGetComponent<UILabel> (fukidashi, "Label");
		// Empties the text so an opening fukidashi does not briefly show the previous message.
		label.text = string.Empty;
		
		if (in_out) {
			sprite.spriteName = (kind == 1) ? "fukidashi_normal" : "fukidashi_couple";
			fukidashi.SetActive (true);
			tween_alpha.from = 0;
			tween_scale.from = new UnityEngine.Vector3(0.5f, 0.5f);
			tween_alpha.to = 1;
			tween_scale.to = new UnityEngine.Vector3(1.0f, 1.0f);
			sprite.alpha = tween_alpha.from;
			fukidashi.transform.localScale = tween_scale.from;
		} else {
			tween_alpha.from = 1;
			tween_scale.from = new UnityEngine.Vector3(1.0f, 1.0f);
			tween_alpha.to = 0;
			tween_scale.to = new UnityEngine.Vector3(0.5f, 0.5f);
			sprite.alpha = tween_alpha.from;
			fukidashi.transform.localScale = tween_scale.from;
		}
		tween_alpha.duration = 0.3f;
		tween_alpha.ResetToBeginning ();
		tween_alpha.enabled = true;
		tween_scale.duration = 0.3f;
		tween_scale.ResetToBeginning ();
		tween_scale.enabled = true;
		
		if (in_out) {
			// The side is recorded at the start of opening, but cleared only once closing ends.
			_fukidashi_flag = l_r ? 1 : 2;
		}
		tween_alpha.onFinished.Clear ();
		EventDelegate.Add (tween_alpha.onFinished, () => {
			if (!in_out) {
				_fukidashi_flag = 0;
			}
			fukidashi.SetActive (in_out);
			if (finish != null) {
				finish();
			}
		}, true);
	}

	/// <summary>
	/// Replaces each [$name] token in the message with its value from _param, using an empty string
	/// when the name is missing, then starts the typing coroutine on that side's fukidashi label.
	/// For example, "[$lname]" becomes the left character's name.
	/// </summary>
	private void SetFukidashi (bool l_r, string message, float wait, System.Action finish = null)
	{
		UnityEngine.GameObject character = (l_r) ? _left : _right;

		//置き換え（不要かも）
		var match = System.Text.RegularExpressions.Regex.Matches (message, @"\[\$(\w+)\]");
		foreach (System.Text.RegularExpressions.Match m in match) {
			var param_name = m.Groups [1].Value;
			var param = (_param.ContainsKey (param_name)) ? _param [param_name] : string.Empty;
			message = System.Text.RegularExpressions.Regex.Replace (message, @"\[\$" + param_name + @"\]", param);
		}

		UnityEngine.GameObject fukidashi = Prirerex.Util.Find (character, "fukidashi");
		UILabel label = Prirerex.Util.FindAndGetComponent<UILabel> (fukidashi, "Label");

		base.StartCoroutine (FukidashiWait (label, message, wait, finish));
	}

	/// <summary>
	/// Types the message one character at a time: each frame it shows floor(time / wait)
	/// characters. With wait 0.05 and 20 characters, the total is 1 second, and at 0.12 seconds 2
	/// characters are shown. If wait is 0, the total is 0, so the loop is skipped and the full text
	/// appears at once.
	/// </summary>
	private System.Collections.IEnumerator FukidashiWait (UILabel label, string message, float wait, System.Action finish)
	{
		float time = 0;
		float total = wait * message.Length;
		while (total > time) {
			int len = UnityEngine.Mathf.FloorToInt (time / wait);
			if (len > message.Length) {
				len = message.Length;
			}
			label.text = message.Substring (0, len);
			yield return 0;
			time += UnityEngine.Time.deltaTime;
		}
		// Sets the complete text after the loop, because the last frame may stop one or more
		// characters short.
		label.text = message;
		
		if (finish != null) {
			finish();
		}
	}

	/// <summary>
	/// Pauses the script until the player clicks the dimmed background, a character or a fukidashi.
	/// It raises WAIT_CLICK and WAIT_FLAG, and ClickCollider clears WAIT_CLICK.
	/// </summary>
	public void SetClickWait ()
	{
		UIEventListener bg_lstnr = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener> (_bg, "bg_black");
		bg_lstnr.onClick = ClickCollider;

		_clicktpnext.SetActive (true);

		_flag_list [(int)WAIT_FLAG.WAIT_CLICK] = true;
		_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;

		SetCollider (ClickCollider);
	}

	/// <summary>
	/// Gives the same click delegate to all four character objects and their fukidashi backgrounds,
	/// replacing any earlier delegate; Speak and SetClickWait switch these listeners between their
	/// two handlers.
	/// </summary>
	public void SetCollider (UIEventListener.VoidDelegate action)
	{
		UIEventListener left_warrior_lstnr = Prirerex.Util.AddComponentIfNotExist<UIEventListener> (_left_warrior);
		UIEventListener right_warrior_lstnr = Prirerex.Util.AddComponentIfNotExist<UIEventListener> (_right_warrior);
		UIEventListener left_prayer_lstnr = Prirerex.Util.AddComponentIfNotExist<UIEventListener> (_left_prayer);	
		UIEventListener right_prayer_lstnr = Prirerex.Util.AddComponentIfNotExist<UIEventListener> (_right_prayer);
		UIEventListener left_warrior_fukidashi = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener> (_left_warrior, "fukidashi/bg");
		UIEventListener right_warrior_fukidashi = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener> (_right_warrior, "fukidashi/bg");
		UIEventListener left_prayer_fukidashi = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener> (_left_prayer, "fukidashi/bg");
		UIEventListener right_prayer_fukidashi = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener> (_right_prayer, "fukidashi/bg");

		left_warrior_lstnr.onClick = action;
		right_warrior_lstnr.onClick = action;
		left_prayer_lstnr.onClick = action;	
		right_prayer_lstnr.onClick = action;
		left_warrior_fukidashi.onClick = action;
		right_warrior_fukidashi.onClick = action;
		left_prayer_fukidashi.onClick = action;
		right_prayer_fukidashi.onClick = action;
	}

	public void ClickCollider (UnityEngine.GameObject obj)
	{
		_clicktpnext.SetActive (false);
		_flag_list [(int)WAIT_FLAG.WAIT_CLICK] = false;
		if (_flag_list [(int)WAIT_FLAG.WAIT_TIMER]) {
			_flag_list [(int)WAIT_FLAG.WAIT_TIMER] = false;
			if (_wait_timer != 0) {
				_waitTimer.Stop (_wait_timer);
				_wait_timer = 0;
			}
		}
	}

	/// <summary>
	/// Handler used by Speak: a click just forwards to the caller's action and changes no flags.
	/// </summary>
	public void ClickCollider2 (System.Action finish)
	{
		if (finish != null) {
			finish ();
		}
	}

	public bool isRunning	
	{
		get {
			return _isRunning;
		}
	}

	public bool isCancel
	{
		get {
			return _isCancel;
		}
	}
	/// <summary>
	/// If a cancel is already running, the call is ignored and that finish is never called. If
	/// nothing is running, finish is called at once. Otherwise CancelMove closes what is on screen
	/// before calling it.
	/// </summary>
	public void Cancel (System.Action finish)
	{
		if (isCancel) {
			return;
		}
		if (!isRunning) {
			if (finish != null)
				finish ();
			return;
		}
		StartCoroutine (CancelMove (finish));
	}
	private System.Collections.IEnumerator CancelMove (System.Action finish)
	{
		// Setting _end_flag makes a running ScriptParse stop at its next check, so no new command
		// starts while the scene is being removed.
		_isCancel = true;
		_isRunning = false;
		_end_flag = true;
		cancelFinish = finish;

		//すでにやってる動きを終わらせる
		int idx = 0;
		while (_flag_list[idx]) {
			yield return 0;
		}
		//フキダシ
		if (_fukidashi_flag > 0) {
			// The WAIT_FLAG slot serves as this coroutine's busy flag for each step: close the
			// fukidashi, then remove the characters, waiting for each step to finish.
			_flag_list [idx] = true;
			bool l_r = (_fukidashi_flag == 1);
			this.MoveFukidashi (l_r, false, 1, () => {
				_flag_list [idx] = false;
			});
		}
		while (_flag_list[idx]) {
			yield return 0;
		}
		//キャラ
		if (_left_flag || _right_flag) {
			_flag_list [idx] = true;
			// When both sides are shown, the right character leaves first and the left one follows
			// in the callback. When only the left is shown, MoveCharacter has already cleared
			// _left_flag before its callback runs, so no second exit starts.
			this.MoveCharacter (!_right_flag, false, 0.5f, () => {
				if (_left_flag) {
					this.MoveCharacter (true, false, 0.5f, () => {
						_flag_list [idx] = false;
					});
				} else {
					_flag_list[idx] = false;
				}
			});
		}
		while (_flag_list[idx]) {
			yield return 0;
		}
		// Reset may have run meanwhile, called the callback and cleared _isCancel; this check
		// stops a second call.
		if (_isCancel && cancelFinish != null) {
			cancelFinish();
		}
		cancelFinish = null;
		_isCancel = false;
	}
	//会話の最初にリセット
	public void Reset ()
	{
		UnityEngine.GameObject fukidashi1;
		UnityEngine.GameObject fukidashi2;
		UnityEngine.GameObject fukidashi3;
		UnityEngine.GameObject fukidashi4;

		// Clearing the finish handlers on the current characters and their children stops
		// callbacks from an earlier scene, such as deactivation or flag clearing, from acting on
		// the new one.
		foreach (TweenAlpha t in _left.GetComponentsInChildren<TweenAlpha>()) {
			t.onFinished.Clear();
		}
		foreach (TweenAlpha t in _right.GetComponentsInChildren<TweenAlpha>()) {
			t.onFinished.Clear();
		}
		foreach (TweenPosition t in _left.GetComponentsInChildren<TweenPosition>()) {
			t.onFinished.Clear();
		}
		foreach (TweenPosition t in _right.GetComponentsInChildren<TweenPosition>()) {
			t.onFinished.Clear();
		}
		foreach (TweenScale t in _left.GetComponentsInChildren<TweenScale>()) {
			t.onFinished.Clear();
		}
		foreach (TweenScale t in _right.GetComponentsInChildren<TweenScale>()) {
			t.onFinished.Clear();
		}
		for (int i = 0; i < _flag_list.Count; ++i) {
			_flag_list [i] = false;
		}
		_fukidashi_flag = 0;
		_left_flag = false;
		_right_flag = false;
		_message_flag = 0;
		fukidashi1 = Prirerex.Util.Find (_left_warrior, "fukidashi");
		fukidashi2 = Prirerex.Util.Find (_right_warrior, "fukidashi");
		fukidashi3 = Prirerex.Util.Find (_left_prayer, "fukidashi");
		fukidashi4 = Prirerex.Util.Find (_right_prayer, "fukidashi");
		// All four fukidashi are hidden, not only those on the current _left and _right, since
		// either variant may have been used before.
		fukidashi1.SetActive (false);
		fukidashi2.SetActive (false);
		fukidashi3.SetActive (false);
		fukidashi4.SetActive (false);
		// A pending Cancel callback is completed here because clearing the handlers above means
		// CancelMove may never reach its own call.
		if (_isCancel && cancelFinish != null) {
			cancelFinish ();
		}
		cancelFinish = null;
		_left.SetActive (false);
		_right.SetActive (false);
		_isRunning = false;
		_isCancel = false;
	}

	/// <summary>
	/// Shows one character without a script and ignores the call while a conversation is running.
	/// Clicks on characters or fukidashi go to click, and end runs once the character has finished
	/// entering; immediate gives a zero-length slide.
	/// </summary>
	public void Speak (bool l_r, bool w_p, string id, System.Action click, System.Action end = null, bool immediate = false)
	{
		if (!isRunning) {
			SetCollider ((UnityEngine.GameObject obj) => {
				ClickCollider2 (click);
			});
			StartCoroutine (coSpeak (l_r, w_p, id, end, immediate));
		}
	}

	private System.Collections.IEnumerator coSpeak (bool l_r, bool w_p, string id, System.Action end = null, bool immediate = false)
	{
		_isRunning = true;

		int idx = (int)WAIT_FLAG.WAIT_FLAG;
		// Waits for any earlier step that holds the WAIT_FLAG slot, then holds it until
		// MoveCharacter calls back.
		while (_flag_list[idx]) {
			yield return 0;
		}
		_flag_list[idx] = true;

		this.SetCharacter(l_r, w_p, id);
		float duration = (immediate) ? 0 : 0.5f;
		this.MoveCharacter(l_r, true, duration,() => {
			if (end != null) {
				end();
			}
			_flag_list[idx] = false;
		});
		while (_flag_list[idx]) {
			yield return 0;
		}
	}

	/// <summary>
	/// Runs a whole script as a coroutine: a first pass records labels, then each LineParse call
	/// runs lines until a command asks for a pause. The coroutine then waits until every flag in
	/// _flag_list is false and continues from the returned line index.
	/// </summary>
	public System.Collections.IEnumerator ScriptParse (string script)
	{
		string[] lines = script.Split ('\n');

		//フラグ維持しておくものをリセット
		_fukidashi_flag = 0;
		for (int i = 0; i < lines.Length;) {
			// PreParse always returns the next index, so this loop reads each line exactly once.
			i = PreParse (i, lines);
		}

		//フラグ初期化
		_left_flag = false;
		_right_flag = false;
		_end_flag = false;

		_isRunning = true;
		
		yield return 0;
		for (int i = 0; i < lines.Length;) {
			i = LineParse (i, lines);
			// WAIT_FLAG is cleared first so that it does not keep the wait loop below running
			// forever; only the animation, click and timer flags are then waited on.
			if (_flag_list[(int)WAIT_FLAG.WAIT_FLAG]) {
				_flag_list[(int)WAIT_FLAG.WAIT_FLAG] = false;
				for (;;) {
					bool wait_flag = false;
					foreach (var flag in _flag_list) {
						wait_flag |= flag;
					}
					if (!wait_flag) {
						break;
					}
					yield return 0;
				}
			}
			if (_end_flag) {
				break;
			}
			yield return 0;
		}
		_isRunning = false;
	}
	private int PreParse (int i, string[] lines)
	{
		string line = lines [i++];
		//CSV
		if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^#(.*)")) {
		} else if (System.Text.RegularExpressions.Regex.IsMatch(line, @"^@(.*)")) {
			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (line, @"^@(.*)");
			var command = match.Groups [1].Value;
			var command_parts = command.Trim ('@', '\n', '\r').Split (',');
			for (int j = 0; j < command_parts.Length; ++j) {
				if (System.Text.RegularExpressions.Regex.IsMatch (command_parts [j], @"^\$(\w+)")) {
					System.Text.RegularExpressions.Match match2 = System.Text.RegularExpressions.Regex.Match (command_parts [j], @"^\$(\w+)");
					var param_name = match2.Groups [1].Value;
					var param = string.Empty;
					if (_param.TryGetValue (param_name, out param)) {
						command_parts [j] = param;
					}
				}
			}
			switch (command_parts[0]) {
			case "label":
				if (command_parts.Length > 1) {
					_label [command_parts [1]] = i;
				}
				break;
			}
		}
		return i;
	}

	/// <summary>
	/// Reads lines from num and returns the index to resume from. Lines starting with # are
	/// skipped. Lines starting with @ run through CommandParse, and the loop stops if the command
	/// raised WAIT_FLAG or ended the script. Other lines are gathered as fukidashi text only while
	/// a message is open.
	/// </summary>
	public int LineParse (int num, string[] lines)
	{
		int i = num;
		// Local to this call, so text gathered but not shown before a pause is lost when the call
		// returns.
		string lastFukidashi = string.Empty;

		while (i < lines.Length) {
			string line = lines [i];
			//CSV
			if (System.Text.RegularExpressions.Regex.IsMatch (line, @"^#(.*)")) {
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (line, @"^#(.*)");
				++i;
			} else if (System.Text.RegularExpressions.Regex.IsMatch (line, @"^@(.*)")) {
				// Text gathered before a command is shown before that command runs, so the command
				// acts after the message has been set.
				if (_message_flag > 0) {
					int idx = (int)WAIT_FLAG.WAIT_MESSAGE;
					_flag_list [idx] = true;
					bool l_r = (_fukidashi_flag == 1);
					this.SetFukidashi (l_r, lastFukidashi, _message_duration, () => {
						_flag_list [idx] = false;
					});
					_message_flag = 0;
				}
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (line, @"^@(.*)");
				this.CommandParse (match.Value, i);
				 ++i;
				if (_flag_list [(int)WAIT_FLAG.WAIT_FLAG]) {
					break;
				}
				if (_end_flag) {
					//強制終了
					i = lines.Length;
					break;
				}
			}
			else if (_message_flag > 0) {
				// After three text lines have been gathered (_message_flag has gone from 1 to 4),
				// the next text line shows those three and waits for a click. The line is not
				// consumed, so the next call begins a new page with it.
				if (_message_flag > 3) {
					int idx = (int)WAIT_FLAG.WAIT_MESSAGE;
					_flag_list [idx] = true;
					bool l_r = (_fukidashi_flag == 1);
					this.SetFukidashi (l_r, lastFukidashi, _message_duration, () => {
						_flag_list [idx] = false;
					});
					_message_flag = 1;
					this.SetClickWait ();
					break;
				}
				//この前の会話と表示し続ける
				if (lastFukidashi.Length > 0) {
					lastFukidashi += "\n";
				}
				lastFukidashi += line;
				_message_flag++;
				++i;
			}
			else {
				++i;
			}
			
			//飛べ飛べ
			if (_jump_label.Length > 0) {
				var idx = 0;
				if (_label.TryGetValue (_jump_label, out idx)) {
					i = idx;
				}
				_jump_label = string.Empty;
			}
		}
		return i;
	}

	/// <summary>
	/// The fallback is assigned again after a failed parse because float.TryParse writes 0 to its
	/// output on failure.
	/// </summary>
	private float getFloat (string str, float defalt = 0)
	{
		float val = defalt;
		if (!float.TryParse (str, out val)) {
			val = defalt;
		}
		return val;
	}
	
	/// <summary>
	/// Runs a single comma-separated command such as "left,in,0.3". Any argument starting with
	/// $name is replaced as a whole by its _param value when one exists. Commands that start an
	/// animation mark its slot and raise WAIT_FLAG, so the script pauses until the animation ends.
	/// </summary>
	private void CommandParse (string command, int line)
	{
		var parts = command.Trim ('@', '\n', '\r').Split (',');
		for (int i = 0; i < parts.Length; ++i) {
			if (System.Text.RegularExpressions.Regex.IsMatch (parts [i], @"^\$(\w+)")) {
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (parts [i], @"^\$(\w+)");
				var param_name = match.Groups [1].Value;
				var param = string.Empty;
				if (_param.TryGetValue (param_name, out param)) {
					parts [i] = param;
				}
			}
		}

		if (parts.Length > 0) {
			switch(parts[0]) {
			case "left":
			case "right":
				if (parts.Length > 1) {
					bool l_r = (parts [0] == "left");
					if (parts [1] == "character") {
						if (parts.Length > 2) {
							// The pattern is anchored only at the start: "w12" loads warrior id
							// "12", "w12x" also takes this branch with id "12x", and "wHero" loads
							// the image named "Hero".
							if (System.Text.RegularExpressions.Regex.IsMatch (parts [2], @"^[wp][1-9][0-9]*")) {
								bool w_p = (parts [2] [0] == 'w');
								this.SetCharacter (l_r, w_p, parts [2].Substring (1));
							} else if (System.Text.RegularExpressions.Regex.IsMatch (parts [2], @"^[wp][_0-9a-zA-Z]+")) {
								bool w_p = (parts [2] [0] == 'w');
								this.SetCharacterImage (l_r, w_p, parts [2].Substring (1));
							}
						}
					} else if (parts [1] == "in") {
						var idx = (l_r) ? (int)WAIT_FLAG.WAIT_LEFT : (int)WAIT_FLAG.WAIT_RIGHT;
						_flag_list [idx] = true;
						float duration = 0.5f;
						if (parts.Length > 2) {
							duration = getFloat (parts [2], duration);
						}
						this.MoveCharacter (l_r, true, duration, () => {
							_flag_list [idx] = false;
						});
						_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
					} else if (parts [1] == "out") {
						var idx = (l_r) ? (int)WAIT_FLAG.WAIT_LEFT : (int)WAIT_FLAG.WAIT_RIGHT;
						_flag_list [idx] = true;
						float duration = 0.5f;
						if (parts.Length > 2) {
							duration = getFloat (parts [2], duration);
						}

						// An open fukidashi is closed before the character leaves, and the
						// character's slot is marked again inside the callback before its exit
						// starts.
						if (_fukidashi_flag > 0) {
							_flag_list [(int)WAIT_FLAG.WAIT_FUKIDASHI] = true;
							bool l_r2 = (_fukidashi_flag == 1);
							this.MoveFukidashi (l_r2, false, 1, () => {
								_fukidashi_flag = 0;
								_flag_list [(int)WAIT_FLAG.WAIT_FUKIDASHI] = false;
								_flag_list [idx] = true;
								this.MoveCharacter (l_r, false, duration, () => {
									_flag_list [idx] = false;
								});
							});
						} else {
							this.MoveCharacter (l_r, false, duration, () => {
								_flag_list [idx] = false;
							});
						}
						_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
					} else if (parts [1] == "message") {
						int kind = 1;
						if (parts.Length > 2) {
							// int.TryParse sets kind to 0 when the text is not a number, and 0
							// selects the couple sprite.
							int.TryParse (parts [2], out kind);
						}
						_message_duration = 0.05f;
						if (parts.Length > 3) {
							_message_duration = getFloat(parts[3], _message_duration);
						}
						int fukidashi_flag = l_r ? 1 : 2;
						// If the same side and kind are already open, no animation or pause
						// happens and new text simply goes into the open fukidashi.
						if (_fukidashi_flag != fukidashi_flag || _fukidashi_kind != kind) {
							var idx = (int)WAIT_FLAG.WAIT_FUKIDASHI;
							_flag_list [idx] = true;
							if (_fukidashi_flag > 0) {
								bool l_r2 = (_fukidashi_flag == 1);
								this.MoveFukidashi (l_r2, false, kind, () => {
									this.MoveFukidashi (l_r, true, kind, () => {
										_flag_list [idx] = false;
									});
								});
							} else {
								this.MoveFukidashi (l_r, true, kind, () => {
									_flag_list [idx] = false;
								});
							}
							_fukidashi_flag = fukidashi_flag;
							_fukidashi_kind = kind;
							_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
						}
						// Starts text gathering in LineParse with a count of 1.
						_message_flag = 1;
					} else if (parts [1] == "close") {
						var idx = (int)WAIT_FLAG.WAIT_FUKIDASHI;
						_flag_list [idx] = true;
						// Closes the fukidashi on the side named in the command, whichever side is
						// recorded as open.
						this.MoveFukidashi (l_r, false, 1, () => {
							_fukidashi_flag = 0;
							_flag_list [idx] = false;
						});
						_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
					}
				}
				break;
			case "bg":
				if (parts.Length > 1) {
					if (parts[1] == "in") {
						var idx = (int)WAIT_FLAG.WAIT_BG;
						_flag_list [idx] = true;
						this.MoveBG (true, () => {
							_flag_list [idx] = false;
						});
						_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
					} else if (parts[1] == "out") {
						var idx = (int)WAIT_FLAG.WAIT_BG;
						_flag_list [idx] = true;
						this.MoveBG (false, () => {
							_flag_list [idx] = false;
						});
						_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
					}
				}
				break;
			case "wait":
				if (parts.Length > 1) {
					float wait = 0;
					// If the duration cannot be parsed, no timer starts, but WAIT_FLAG is still
					// raised, so the script only waits for other running animations.
					if (float.TryParse (parts [1], out wait)) {
						_flag_list [(int)WAIT_FLAG.WAIT_TIMER] = true;
						_wait_timer = _waitTimer.Start (wait, (int no) => {
							_flag_list [(int)WAIT_FLAG.WAIT_TIMER] = false;
							_wait_timer = 0;
						});
					}
				}
				_flag_list [(int)WAIT_FLAG.WAIT_FLAG] = true;
				break;
			case "click":
				this.SetClickWait ();
				break;
			case "label":
				if (parts.Length > 1) {
					// Gives the same value PreParse stored, so labels also work when they are
					// reached during the run.
					_label [parts [1]] = (line + 1);
				}
				break;
			// Example: "@loop,top,2" jumps to top on its first and second visits (counts 1 and 2),
			// then at count 3 resets its counter to 0 and continues, so the section runs three
			// times in all. Without a count argument the counter increases but no jump is made.
			case "loop":
				if (parts.Length > 1) {
					var count2 = 0;
					_count.TryGetValue ("line:" + line, out count2);
					++count2;
					if (parts.Length > 2) {
						int count = 0;
						int.TryParse(parts[2], out count);
						if (count2 <= count) {
							if (_label.ContainsKey (parts [1])) {
								_jump_label = parts [1];
							}
						}
						else {
							count2 = 0;
						}
					}
					_count ["line:" + line] = count2;
				}
				break;
			case "jump":
				if (parts.Length > 1) {
					if (parts.Length > 2) {
						// With a third argument, the jump happens only if it equals "true", which
						// can come from a $name substitution; without one, the jump always
						// happens.
						if(parts[2] == "true" && _label.ContainsKey (parts [1])) {
							_jump_label = parts [1];
						}
					} else if (_label.ContainsKey (parts [1])) {
						_jump_label = parts [1];
					}
				}
				break;
			case "action":
				if (parts.Length > 1) {
					if (action != null) {
						action(parts[1]);
					}
				}
				break;
			case "end":
				_end_flag = true;
				break;
			}
		}
	}
	private void Start ()
	{
	}
	private void Update ()
	{
	}
	/// <summary>
	/// Stops timers that are still pending, so their callbacks do not write to this object after it
	/// is destroyed.
	/// </summary>
	private void OnDestroy ()
	{
		if (_waitTimer != null) {
			_waitTimer.Clear ();
		}
	}

	/// <summary>
	/// Places the conversation at the parent's origin with unit scale and gives it the parent's
	/// layer throughout, so it is drawn by whatever renders that layer.
	/// </summary>
	public void SetParent (UnityEngine.GameObject parent)
	{
		this.gameObject.transform.parent = parent.transform;
		this.gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		this.gameObject.transform.localScale = UnityEngine.Vector3.one;
		Prirerex.Util.SetLayerRecursive (this.gameObject, parent.layer);
	}

	private static System.Collections.Generic.Dictionary<string,int> cbx;
	private static System.Collections.Generic.Dictionary<string,int> cby;
	/// <summary>
	/// Instantiates and activates the conversation prefab and makes sure it has this component,
	/// which runs Awake and sets the static conversation property.
	/// </summary>
	public static Conversation create ()
	{
		var prefab = Prirerex.Util.ResourceInstantiate<UnityEngine.GameObject> ("UI/conversation");
		prefab.SetActive (true);
		var conv = Prirerex.Util.AddComponentIfNotExist<Conversation> (prefab);
		return conv;
	}

	/// <summary>
	/// Indexes into _flag_list. WAIT_FLAG is the pause request that ScriptParse clears itself; each
	/// other value marks one kind of activity in progress; FLAG_NUM is the number of slots.
	/// </summary>
	private enum WAIT_FLAG
	{
		WAIT_FLAG = 0,
		WAIT_BG = 1,
		WAIT_LEFT = 2,
		WAIT_RIGHT = 3,
		WAIT_FUKIDASHI = 4,
		WAIT_MESSAGE = 5,
		WAIT_CLICK = 6,
		WAIT_TIMER = 7,
		FLAG_NUM = 8,
	}
}
}
