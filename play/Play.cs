// The start program: it does the engine's part for the game. It loads the scene "Game", reads
// commands from standard input, one a line, runs frames and prints the screen after each:
//   tap NAME                 taps the Button of the active object NAME
//   call TYPE.METHOD [ARG]   calls a public method of each active TYPE component
//   show NAME / hide NAME    opens or closes a panel
//   key KEY                  presses a key (a KeyCode name) for one frame
//   wait SECONDS             lets the game run that long
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
	const float frameSeconds = 0.1f;

	static void Main()
	{
		Console.Write(Start());
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Console.Write(Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>Loads the scene "Game" and returns what the player sees.</summary>
	public static string Start()
	{
		Host.RegisterScene("Game", GameScene.Build);
		return Capture(() => SceneManager.LoadScene("Game"));
	}

	/// <summary>Runs one command and returns what it printed and the screen after it.</summary>
	public static string Run(string command)
	{
		return Capture(() => Execute(command.Trim().Split(' ', 2)));
	}

	// Runs the action and two frames, so that destroys, scene loads and pending Starts are done.
	static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
			Host.Frame(0);
			Host.Frame(0);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output + Screen();
	}

	static void Execute(string[] words)
	{
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "tap":
				Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == arg);
				if (button == null)
					throw new ArgumentException("no active button " + arg);
				if (button.interactable)
					button.onClick.Invoke();
				break;
			case "call":
				Call(arg.Split(' ', 2));
				break;
			case "show":
			case "hide":
				GameScene.objects[arg].SetActive(words[0] == "show");
				break;
			case "key":
				Host.PressKey(Enum.Parse<KeyCode>(arg));
				break;
			case "wait":
				for (float left = float.Parse(arg, CultureInfo.InvariantCulture); left > 0 && !Host.HasQuit; left -= frameSeconds)
					Host.Frame(Math.Min(frameSeconds, left));
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
	}

	static void Call(string[] words)
	{
		string[] names = words[0].Split('.');
		Type type = typeof(GameController).Assembly.GetType(names[0]);
		MonoBehaviour[] targets = Object.FindObjectsOfType<MonoBehaviour>().Where(b => type != null && type.IsInstanceOfType(b)).ToArray();
		if (targets.Length == 0)
			throw new ArgumentException("no active " + names[0]);
		MethodInfo method = type.GetMethod(names[1]);
		object[] args = method.GetParameters().Select((p, i) => i > 0 ? p.DefaultValue
			: p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[1])
			: Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		foreach (MonoBehaviour target in targets)
			method.Invoke(target, args);
	}

	/// <summary>Every active Text, Button and progress bar.</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder("-- screen --\n");
		foreach (Text t in Object.FindObjectsOfType<Text>())
			screen.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " ") + (t.color.a < 1 ? " (alpha " + t.color.a.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
		foreach (Button b in Object.FindObjectsOfType<Button>())
			screen.AppendLine("button " + b.name + (b.interactable ? "" : " (not interactable)"));
		foreach (UIProgressBar bar in Object.FindObjectsOfType<UIProgressBar>())
			screen.AppendLine("bar " + bar.name + ": " + bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		return screen.ToString();
	}
}
