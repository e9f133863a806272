// The host: it does the engine's part for the game's scripts and no more. It starts the game's server stand-in
// on the address the resource "APIServerURL" names, calls Root.Initialize with the task that the first scene names
// (LogoTask unless a task name is given; ActionPartRoot.Initialize for the action part's tasks), and runs the engine
// stand-in's frame loop until the frame limit, or until the task tree waits on a scene that the stand-in cannot load.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string taskName = args.Length > 0 ? args[0] : "LogoTask";
		int frames = args.Length > 1 ? int.Parse(args[1]) : 600;
		Type task = typeof(Root).Assembly.GetTypes().FirstOrDefault(t => t.Name == taskName && typeof(Prirerex.TaskNode).IsAssignableFrom(t));
		if (task == null)
		{
			Console.Error.WriteLine("usage: Host [task name, e.g. LogoTask, TitleTask, HomeTask, ActionTitleTask] [frames]");
			return 2;
		}
		Uri api = new Uri(WebAPI.apiURL);
		using (var server = new GameServerStandIn.GameServer(api.Port))
		{
			server.Start();
			Console.WriteLine("[Host] server stand-in at {0}", server.Url);
			Console.WriteLine("[Host] starting with {0}", task.FullName);
			if (task.Namespace == "ValriNex")
			{
				ValriNex.ActionPartRoot.Initialize(task);
			}
			else
			{
				Root.Initialize(task);
			}
			PrintTree();
			// A scene load brings no objects here, so the task that asked for one waits on it for good.
			int asked = 0, idle = 0;
			for (int i = 0; i < frames && idle < 90; i++)
			{
				PlayerLoop.Frame();
				if (Application.requestedLevels.Count > asked)
				{
					asked = Application.requestedLevels.Count;
					idle = 0;
				}
				else if (asked > 0)
				{
					idle++;
				}
			}
			if (asked > 0)
			{
				Console.WriteLine("[Host] waiting on scene {0}, which the engine stand-in does not load; {1} frames run", Application.requestedLevels[asked - 1], Time.frameCount);
			}
			else
			{
				Console.WriteLine("[Host] {0} frames run", Time.frameCount);
			}
		}
		return 0;
	}

	static void PrintTree()
	{
		Prirerex.TaskNode root = Root.isInitialized ? Root.Get().taskRootNode
			: ValriNex.ActionPartRoot.isInitialized ? ValriNex.ActionPartRoot.Get().taskRootNode : null;
		if (root == null)
		{
			return;
		}
		Console.WriteLine("[Host] task tree:");
		PrintNode(root, "  ");
	}

	static void PrintNode(Prirerex.TaskNode parent, string indent)
	{
		for (int i = 0; i < parent.childNodeList.nodeCount; i++)
		{
			Prirerex.TaskNode node = parent.childNodeList[i];
			Console.WriteLine("{0}{1}", indent, node);
			PrintNode(node, indent + "  ");
		}
	}
}
