using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the built host as a player would: a command script on standard input, a save file and a seed.
public static class HostRun
{
	/// <summary>
	/// Every call gets its own temporary file, so parallel runs never share a save.
	/// </summary>
	public static string NewSave() => Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N") + ".json");

	// lang: the phone's locale (LC_ALL), else this machine's
	public static string Play(string script, string save = null, int seed = 1, string lang = null)
	{
		save ??= NewSave();
		var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "host.dll")}\" --save \"{save}\" --seed {seed}")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		if (lang != null) start.Environment["LC_ALL"] = lang;
		using Process host = Process.Start(start);
		// Stderr is drained asynchronously. Reading both pipes synchronously can hang once the
		// host fills the stderr buffer.
		var stderr = host.StandardError.ReadToEndAsync();
		// Carriage returns are dropped so each command line ends in a bare newline.
		host.StandardInput.Write(script.Replace("\r", ""));
		// Closing the input marks the end of the script for the host.
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		// Stderr is appended after stdout, so the checks for "Exception" see both streams.
		return output + stderr.Result;
	}

	// a save file holding these PlayerPrefs (JSON members: "\"Story\":1,\"TaskId\":5")
	public static string Save(string members)
	{
		string save = NewSave();
		// Members are wrapped in braces, so they must be JSON members with no surrounding braces.
		File.WriteAllText(save, "{" + members + "}");
		return save;
	}

	// the scene, loaded once in this process for the tests that call the game's code directly
	public static void LoadScene()
	{
		if (BattleMap.instance != null) return;
		UnityEngine.Engine.DebugLog = s => { };
		Scene.Load();
	}

	// the village on that save, the task view refreshed (the scene is loaded once for the process)
	public static void Village(string save)
	{
		LoadScene();
		BattleMap.instance.gameType = GameType.MeanMode;
		UnityEngine.PlayerPrefs.FilePath = save;
		Frames(1);
		GameControy.instance.ClickBeginLoad(null);
		Frames(0.5f);
		TaskScript.Instance.updateViewFlag = true;
	}

	// the tips on the screen
	public static List<string> Tips() =>
		UnityEngine.Camera.main.GetComponentsInChildren<ShowTips>().Select(t => t.GetComponentInChildren<UILabel>().text).ToList();

	// the scene loaded in this process runs that long
	public static void Frames(float seconds)
	{
		// Runs whole frames until the time reaches the given seconds, so any positive time runs at
		// least one frame.
		for (float t = 0; t < seconds; t += UnityEngine.Engine.FrameTime) UnityEngine.Engine.Frame();
	}

	// what the game kept in the save file
	public static string Saved(string save) => File.Exists(save) ? File.ReadAllText(save) : "";
}
