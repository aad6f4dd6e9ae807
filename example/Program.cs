using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: builds the scenes, runs frames and takes a player's input, one
/// command a line on stdin. `relay` as the argument runs the Photon relay instead.
/// </summary>
public static class Program
{
	// The player's own run keeps to the clock in an online match, so the other player's messages come in
	// between frames as they would in a real game.
	static bool paced;

	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0 && args[0] == "relay")
		{
			PhotonRelay relay = new PhotonRelay(PhotonRelay.PortFromEnvironment());
			relay.Start();
			Console.WriteLine("Photon relay on 127.0.0.1:" + relay.Port);
			Thread.Sleep(Timeout.Infinite);
		}
		paced = true;
		Console.WriteLine("Commands: wait S | press X Y | move X Y | release | click TYPE METHOD [ARGS] | load SCENE | show | prefs");
		Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Loads MainMenu, unless the first line loads a scene itself (InGame alone is the level
	/// designer's testing start), then carries out each line.
	/// </summary>
	public static void Run(TextReader input, TextWriter output)
	{
		Scenes.Register();
		string line = input.ReadLine();
		if (line == null || !line.StartsWith("load ")) Engine.LoadScene("MainMenu");
		for (; line != null; line = input.ReadLine())
			Execute(line, output);
	}

	public static void Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "press": Engine.Press(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
			case "move": Engine.Move(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
			case "release": Engine.Release(); break;
			case "load": Engine.LoadScene(words[1]); break;
			case "click": Click(words, output); Engine.Frame(1f / 30); break;
			case "show":
				output.WriteLine("Scene " + Engine.sceneName);
				foreach (GameObject root in Engine.Roots) Show(root, 1, output);
				break;
			case "prefs":
				foreach (var pref in PlayerPrefs.Values) output.WriteLine(pref.Key + " = " + pref.Value);
				break;
			default: output.WriteLine("Unknown command: " + words[0]); break;
		}
	}

	static void Wait(float seconds)
	{
		if (!paced || !GameManager.isMultiPlayer) { Engine.Run(seconds); return; }
		for (int n = (int)Math.Round(seconds * 30); n > 0; n--)
		{
			Thread.Sleep(33);
			Engine.Frame(1f / 30);
		}
	}

	static void Click(string[] words, TextWriter output)
	{
		if (words.Length < 3) { output.WriteLine("click TYPE METHOD [ARGS]"); return; }
		Component target = Engine.Find(words[1]).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
		MethodInfo method = target?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length >= words.Length - 3);
		if (method == null) { output.WriteLine("No " + words[1] + "." + words[2]); return; }
		ParameterInfo[] ps = method.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			string word = i + 3 < words.Length ? words[i + 3] : "";
			Type t = ps[i].ParameterType;
			args[i] = t.IsEnum ? Enum.Parse(t, word) : t == typeof(string) ? word : Convert.ChangeType(word, t, CultureInfo.InvariantCulture);
		}
		try
		{
			object result = method.Invoke(target, args);
			if (method.ReturnType != typeof(void)) output.WriteLine("= " + result);
		}
		catch (TargetInvocationException e) { output.WriteLine("Exception: " + e.InnerException); }
	}

	static void Show(GameObject go, int depth, TextWriter output)
	{
		if (!go.activeSelf) return;
		Text text = go.GetComponent<Text>();
		Vector3 p = go.transform.localPosition;
		string offScreen = Math.Abs(p.x) >= 1000 || Math.Abs(p.y) >= 1000 ? " (off-screen)" : "";
		output.WriteLine(new string(' ', 2 * depth) + go.name + offScreen + (text != null && text.text != "" ? ": " + text.text : ""));
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, output);
	}
}
