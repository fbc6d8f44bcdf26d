/*
 * Starts the built example program under faketime as a child process, writes the commands and a
 * final quit to its standard input, and returns everything it printed to standard output.
 */
using System;
using System.Diagnostics;
using System.IO;

public static class ExampleRun
{
	/// <summary>Runs the built example under faketime at a date with the typed commands (then quit);
	/// its output.</summary>
	public static string At(string date, string prefsDir, params string[] commands)
	{
		// The build configuration is the name of the test output folder's parent: for
		// bin/Debug/net10.0 it is Debug.
		string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
		string root = AppContext.BaseDirectory;
		// Climbs from the test output folder to the directory that holds Game.slnx, which the
		// example's path is built from.
		while(!File.Exists(Path.Combine(root, "Game.slnx")))
			root = Path.GetDirectoryName(root);
		ProcessStartInfo start = new ProcessStartInfo("faketime") { RedirectStandardInput = true, RedirectStandardOutput = true };
		foreach(string arg in new[] { date, "dotnet", Path.Combine(root, "example", "bin", config, "net10.0", "Example.dll") })
			start.ArgumentList.Add(arg);
		start.Environment["PLAYERPREFS_DIR"] = prefsDir;
		Process process;
		try
		{
			process = Process.Start(start);
		}
		catch(System.ComponentModel.Win32Exception e)
		{
			// Process.Start throws Win32Exception when the executable can't be found, and this is
			// rethrown with a hint on how to install faketime.
			throw new InvalidOperationException("faketime is missing (.ci/run installs it: apt-get install faketime)", e);
		}
		using(process)
		{
			process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			// Closing input gives the child end of file after quit. Output is read to the end
			// before WaitForExit, so a full output pipe can't leave both processes waiting on each
			// other.
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}
}
