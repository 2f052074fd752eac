using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the program from its start, as stubs/run.sh does, with console commands on stdin.</summary>
static class Game
{
	/// <summary>Returns what it printed. prefs is the PlayerPrefs file's text; the file is kept for a second start.</summary>
	public static string Run(string commands, string prefsFile = null, string prefs = null, string wwwHost = null)
	{
		prefsFile = prefsFile ?? Path.GetTempFileName();
		if (prefs != null) File.WriteAllText(prefsFile, prefs.Replace(' ', '\n'));
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		start.Environment["UNITY_PLAYERPREFS"] = prefsFile;
		start.Environment["UNITY_WWW_HOST"] = wwwHost ?? "http://127.0.0.1:" + WebServices.FreePort();
		using (Process p = Process.Start(start))
		{
			p.StandardInput.Write(commands.Replace(';', '\n') + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>The lines that follow the console's first echo of a command, up to the next command.</summary>
	public static string After(string output, string command)
	{
		int i = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
		if (i < 0) return string.Empty;
		string rest = "\n" + output.Substring(i + command.Length + 3);
		int next = rest.IndexOf("\n> ", StringComparison.Ordinal);
		return rest.Substring(1, (next < 0 ? rest.Length : next + 1) - 1);
	}
}
