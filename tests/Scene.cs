using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the client's scene once per test run with the start's own builder, in a working directory
/// of its own.
/// </summary>
public class SceneFixture
{
	public static string Dir;

	public SceneFixture()
	{
		Dir = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Dir);
		Directory.SetCurrentDirectory(Dir);
		Environment.SetEnvironmentVariable("WEBCAM_DEVICES", "USB Capture;Front Cam");
		Environment.SetEnvironmentVariable("LOGIN_IP_ADDR", "127.0.0.1");
		Console.SetOut(TextWriter.Synchronized(new Log(Console.Out)));
		Player.RegisterScene(ClientScene.Name, ClientScene.Build);
		Player.LoadScene(ClientScene.Name);
		Scene.Run(0.5f);
	}
}

/// <summary>
/// What the client in this process writes to its standard output, kept for the tests to read.
/// </summary>
public class Log : TextWriter
{
	static StringBuilder m_text = new StringBuilder();
	TextWriter m_out;

	public Log(TextWriter output) { m_out = output; }

	public override Encoding Encoding { get { return Encoding.UTF8; } }

	public override void Write(char value)
	{
		lock (m_text)
			m_text.Append(value);
		m_out.Write(value);
	}

	public override void Write(string value)
	{
		lock (m_text)
			m_text.Append(value);
		m_out.Write(value);
	}

	public static string Text { get { lock (m_text) return m_text.ToString(); } }
}

[CollectionDefinition("Scene")]
public class SceneCollection : ICollectionFixture<SceneFixture> {}

public static class Scene
{
	public const float Dt = 1 / 30f;

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Dt)
			Player.Frame(Dt);
	}

	/// <summary>
	/// Each command is applied, then one frame runs.
	/// </summary>
	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Player.Execute(c);
			Player.Frame(Dt);
		}
	}

	/// <summary>
	/// Runs frames in real time until the condition holds, then a few more for the objects that it
	/// brought up to start; false after the timeout.
	/// </summary>
	public static bool WaitFor(Func<bool> condition, double seconds = 5)
	{
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!condition())
		{
			double now = clock.Elapsed.TotalSeconds;
			if (now > seconds)
				return false;
			Player.Frame((float)(now - last));
			last = now;
			Thread.Sleep(15);
		}
		Run(0.1f);
		return true;
	}

	/// <summary>
	/// Runs frames in real time for that long.
	/// </summary>
	public static void Wait(double seconds)
	{
		WaitFor(() => false, seconds);
	}

	/// <summary>
	/// Opens or closes the module panel with F1.
	/// </summary>
	public static void Modules(bool open)
	{
		if ((GameObject.Find("SetModulePanel") != null) != open)
			Do("keydown F1", "keyup F1");
		Run(0.1f);
	}

	/// <summary>
	/// Logs the scene's client in through the module panel: dropdown index, name, Login.
	/// </summary>
	public static void LoginAs(int index, string name)
	{
		Modules(true);
		Do("select dropRobotID " + index, "type inputRobotName " + name, "click btnLogin");
		Assert.True(WaitFor(() => DataManager.Instance.LoginStatus == 1));
	}

	public static void Logout()
	{
		Do("click btnLogin");
		Assert.True(WaitFor(() => DataManager.Instance.LoginStatus == 0));
		Modules(false);
	}

	/// <summary>
	/// The screen's lines whose path ends with the suffix, without the path.
	/// </summary>
	public static string[] Lines(string suffix)
	{
		return Player.Show().Split('\n')
			.Where(l => l.Contains(": ") && l.Substring(0, l.IndexOf(": ")).EndsWith(suffix))
			.Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
	}

	public static string Line(string suffix)
	{
		return Lines(suffix).FirstOrDefault();
	}

	/// <summary>
	/// The text of the first line whose path ends with the suffix.
	/// </summary>
	public static string Text(string suffix)
	{
		return Texts(suffix).FirstOrDefault();
	}

	public static string[] Texts(string suffix)
	{
		return Lines(suffix).Select(l => l.Substring(1, l.IndexOf("\" color=") - 1)).ToArray();
	}

	public static float Alpha(string suffix)
	{
		string line = Line(suffix);
		string color = line.Substring(line.IndexOf("color=(") + 7);
		return float.Parse(color.Substring(0, color.IndexOf(')')).Split(',')[3], System.Globalization.CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// Runs the start as its users do, in a directory and a session of its own, with the given lines
/// on its standard input.
/// </summary>
public static class Client
{
	public static string StartDll { get { return Path.Combine(AppContext.BaseDirectory, "Start.dll"); } }

	public static int Run(string dir, string input, out string output)
	{
		ProcessStartInfo info = new ProcessStartInfo("setsid", "-w dotnet " + StartDll);
		info.WorkingDirectory = dir;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		Process p = Process.Start(info);
		p.StandardInput.Write(input);
		p.StandardInput.Close();
		var err = p.StandardError.ReadToEndAsync();
		output = p.StandardOutput.ReadToEnd();
		Assert.True(p.WaitForExit(30000));
		output += err.Result;
		return p.ExitCode;
	}

	public static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "client-run-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}
}
