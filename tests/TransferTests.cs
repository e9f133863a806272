// The account transfer: ReplacecodeController2 shows the pass code (/passcode/get2); on another device
// ReplacecodeInputController2 takes the user id and the code (/passcode/put2), stores the moved key, and the
// next full login is the moved account.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class TransferTests : GameTest
{
	public TransferTests()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);
	}

	// Device A shows its transfer code; returns (user id, code) as the dialog shows them.
	static string[] ShowCode()
	{
		bool ended = false;
		new ReplacecodeController2().Start(ErrorMessageUI.Get().dialogParent, () => ended = true);
		ReplacecodeDialog2 dialog = Shown<ReplacecodeDialog2>();
		string[] shown = {
			Prirerex.Util.FindAndGetComponent<UILabel>(dialog.gameObject, "UserName/labelUserName").text,
			Prirerex.Util.FindAndGetComponent<UILabel>(dialog.gameObject, "code/Label").text };
		Click(dialog, "btn_ok");
		Assert.True(ended);
		return shown;
	}

	// Device B types the user id and the code into the input dialog; returns the controller's result (null: none yet).
	static bool? Enter(string id, string code)
	{
		bool? result = null;
		new ReplacecodeInputController2().Start(ErrorMessageUI.Get().dialogParent, ok => result = ok);
		ReplacecodeInputDialog2 input = Shown<ReplacecodeInputDialog2>();
		Prirerex.Util.FindAndGetComponent<UIInput>(input.gameObject, "code/Label").value = id.ToLower();
		Prirerex.Util.FindAndGetComponent<UIInput>(input.gameObject, "code2/Label").value = code.ToLower();
		Click(input, "btn_ok");
		return result;
	}

	[Fact]
	public void TheCodeShownOnOneDeviceMovesTheAccountToAnotherAndTheNextLoginIsThatAccount()
	{
		Assert.True(LoginTests.Login());
		string[] shown = ShowCode();
		Assert.Equal(WebAPI.user_unique_name, shown[0]);
		Assert.Equal(server.FindUser(shown[0]).pass_code, shown[1]);

		// The other device: a user of its own first.
		PlayerPrefs.DeleteAll();
		Assert.True(LoginTests.Login());
		string uuid = PlayerPrefs.GetString("yuba.android_login_key").Split(':')[0];
		Assert.Null(Enter(shown[0], shown[1]));
		Click(Shown<MessageDialog>(), "ButtonOK");
		Assert.Equal(uuid + ":" + shown[0], PlayerPrefs.GetString("yuba.android_login_key"));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_end_flag", 0));

		// TitleTask then runs a full new login.
		Assert.True(LoginTests.Login());
		Assert.Equal(shown[0], WebAPI.user_unique_name);
	}

	[Fact]
	public void AWrongCodeShowsTheNGDialogAndKeepsTheKey()
	{
		Assert.True(LoginTests.Login());
		string[] shown = ShowCode();
		PlayerPrefs.DeleteAll();
		Assert.True(LoginTests.Login());
		string key = PlayerPrefs.GetString("yuba.android_login_key");

		Assert.Null(Enter(shown[0], new string('X', 15)));
		Shown<ReplacecodeInputNGDialog>();
		Assert.Equal(key, PlayerPrefs.GetString("yuba.android_login_key"));
		Assert.Empty(Object.FindObjectsOfType<MessageDialog>());
	}
}
