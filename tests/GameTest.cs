using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a fresh engine, prefs, statics and data folder, and reads what was printed.
public abstract class GameTest
{
	protected StringWriter output;

	protected GameTest () { Fresh (); }

	protected void Fresh ()
	{
		Host.Reset ();
		UserData.instance = null;
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory ().FullName);
		Console.SetOut (output = new StringWriter ());
	}

	// Starts a level as the example does, runs its first frame, then the typed commands.
	protected static void Play (string options, params string[] commands)
	{
		Program.Start (options.Split (' ', StringSplitOptions.RemoveEmptyEntries));
		Host.Frame ();
		Do (commands);
	}

	protected static void Do (params string[] commands) { Array.ForEach (commands, Program.Run); }
	protected static GameObject Find (string name) { return Host.Find (name); }
	protected static T Get<T> (string name) { return Host.Find (name).GetComponent<T> (); }
	protected static CarController Car { get { return UnityEngine.Object.FindObjectOfType<CarController> (); } }
	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name; } }
	protected int Printed (string line) { return Regex.Matches (output.ToString (), "^" + Regex.Escape (line) + "\r?$", RegexOptions.Multiline).Count; }
}
