using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the stand-in afresh, as a new start of the app, and loads a level through the example's builders.</summary>
public abstract class GameTest : IDisposable {
	readonly TextWriter m_console = Console.Out;
	protected readonly StringWriter m_log = new StringWriter();
	protected readonly string m_dataFolder = Path.Combine(Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid());

	protected GameTest() {
		Console.SetOut(m_log);
		// The store is reset once per test, not per Start, so a product marked paid stays paid
		// across the test's later starts.
		StoreBilling.Reset();
	}

	protected void Start(int level, params string[] args) {
		// A new start of the app: the game's statics start afresh.
		typeof(AdManager).GetField("s_firstInstanceCreated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		string[] all = new string[args.Length + 2];
		args.CopyTo(all, 0);
		all[args.Length] = "--data";
		all[args.Length + 1] = m_dataFolder;
		Levels.Configure(all);
		m_log.GetStringBuilder().Clear();
		Host.Start(level);
		Host.Step();
	}

	protected void Run(params string[] commands) {
		foreach(string command in commands) Levels.Command(command);
	}

	protected string Log { get { return m_log.ToString(); } }

	protected int Count(string text) {
		int count = 0;
		// Each search resumes one character after the last match, so overlapping matches are
		// counted too.
		for(int i = Log.IndexOf(text); i >= 0; i = Log.IndexOf(text, i + 1)) ++count;
		return count;
	}

	protected static T Find<T>(string name) where T : Component { return Levels.Find<T>(name); }

	protected static GameObject Object(string name) { return Host.Find(name); }

	public void Dispose() {
		Host.Reset();
		Console.SetOut(m_console);
		Assert.DoesNotContain("Exception", m_log.ToString());
		if(Directory.Exists(m_dataFolder)) Directory.Delete(m_dataFolder, true);
	}
}
