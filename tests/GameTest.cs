// Test support: a fresh folder for the game's saved files, one server stand-in for the whole run on the address that
// the resource "APIServerURL" names, and a clean engine stand-in around each test.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GameServerStandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly GameServer server;
	static readonly TextWriter stderr = Console.Error;
	/// <summary>What the game logged as an error or exception during this test (the engine stand-in writes them to stderr).</summary>
	protected readonly StringWriter errors = new StringWriter();

	static GameTest()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		}
		server = new GameServer(new Uri(WebAPI.apiURL).Port);
		server.Start();
	}

	protected GameTest()
	{
		PlayerLoop.Reset();
		Console.SetError(errors);
		PlayerPrefs.DeleteAll();
		// A device with no asset bundles cached yet.
		string cache = Path.Combine(Application.persistentDataPath, "Caching");
		if (Directory.Exists(cache))
		{
			Directory.Delete(cache, true);
		}
		// A purchase error holds until the app restarts; each test is a new start.
		Game.DmmItemListData.mPurchaseErrorFlg = false;
		// No scene load left over from another test.
		Game.AssetResourceSceneLoader.GetCurrent()?.Clear();
		// The asset system is static: a test starts with none set up, as the program does.
		Game.AssetResourceControl.Clear();
		// Nor does it wait for a scene an earlier test asked AssetResourceSceneLoader for.
		Game.AssetResourceSceneLoader.GetCurrent()?.Clear();
		// WebAPI keeps the server's answers in static fields: a test starts with none, as the program does.
		foreach (System.Reflection.FieldInfo answer in typeof(WebAPI).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
			.Where(f => f.FieldType.Namespace == "WebAPIResponse"))
		{
			answer.SetValue(null, null);
		}
	}

	/// <summary>Runs frames of the engine stand-in until done is true; false when maxFrames pass first. What the game
	/// hands to other threads (an asset decrypt) runs in real time, so after the first frames each one lasts a moment.</summary>
	protected static bool RunUntil(Func<bool> done, int maxFrames = 900)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done())
			{
				return true;
			}
			PlayerLoop.Frame();
			if (i >= 30)
			{
				Thread.Sleep(1);
			}
		}
		return done();
	}

	/// <summary>A scene's root object as the engine's scene load makes it: the named children ("a/b", with a component
	/// type after a colon where the code gets one), then the scene's own component T, whose Awake finds them.</summary>
	protected static T SceneRoot<T>(string name, params string[] children) where T : Component
	{
		GameObject root = new GameObject(name);
		foreach (string child in children)
		{
			string[] parts = child.Split(':');
			Transform at = root.transform;
			foreach (string part in parts[0].Split('/'))
			{
				Transform next = at.Find(part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.parent = at;
				}
				at = next;
			}
			if (parts.Length > 1)
			{
				typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(typeof(Root).Assembly.GetType(parts[1], true)).Invoke(at.gameObject, null);
			}
		}
		return root.AddComponent<T>();
	}

	/// <summary>Clicks a button under root, as NGUI sends its click.</summary>
	protected static void Press(GameObject root, string button)
	{
		EventDelegate.Execute(Prirerex.Util.FindAndGetComponent<UIButton>(root, button).onClick);
	}

	protected static void Press(Component root, string button)
	{
		Press(root.gameObject, button);
	}

	/// <summary>Clicks the object at path under dialog, as the engine sends OnClick to it.</summary>
	protected static void Click(Component dialog, string path)
	{
		Prirerex.Util.Find(dialog.gameObject, path).SendMessage("OnClick");
	}

	protected static string Text(GameObject root, string label)
	{
		return Prirerex.Util.FindAndGetComponent<UILabel>(root, label).text;
	}

	protected static string Text(Component root, string label)
	{
		return Text(root.gameObject, label);
	}

	/// <summary>The last object of class T once it is shown (a dialog, once its state is Show).</summary>
	protected static T Shown<T>() where T : Component
	{
		T found = null;
		Xunit.Assert.True(RunUntil(() => (found = UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(d => d.GetComponent<Prirerex.Dialog>() == null
			|| d.GetComponent<Prirerex.Dialog>().state == Prirerex.Dialog.State.Show)) != null, 300), typeof(T).Name);
		return found;
	}

	protected static bool Closed<T>() where T : Component
	{
		return RunUntil(() => UnityEngine.Object.FindObjectsOfType<T>().Length == 0, 60);
	}

	/// <summary>Nothing logged as an error but WebAPI's lookup of a wait dialog it may not have made yet.</summary>
	protected void NoErrors()
	{
		Xunit.Assert.Empty(errors.ToString().Split('\n').Where(l => (l.StartsWith("[Error]") || l.StartsWith("[Exception]")) && !l.Contains("path:Dialog parent:/DialogCamera")));
	}

	// What the game runs on every frame outside the objects (Prirerex's coroutines, timers, loaders); static, so it outlives
	// the objects that PlayerLoop.Reset destroys.
	static readonly System.Collections.IList everyFrame = (System.Collections.IList)typeof(Prirerex.UpdateEventComponent)
		.GetField("updateList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

	public virtual void Dispose()
	{
		// What the test left running (a request, a load, a timer) ends here, among its own objects, not in the next test.
		RunUntil(() => everyFrame.Count == 0, 300);
		PlayerLoop.Reset();
		Console.SetError(stderr);
		stderr.Write(errors.ToString());
	}
}
