/*
 * Runs the referee server as a child dotnet process and talks to it through its standard streams.
 * Tests write one command per line to stdin, and a background reader appends each stdout line to a
 * buffer that Output and WaitFor poll. The constructor returns once the server prints "listening",
 * and Dispose asks it to quit before killing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Xunit;

/// <summary>
/// The referee server's stand-in, run beside the tests; they join the multicast group, so they run
/// only inside stubs/netns.
/// </summary>
public class Referee : IDisposable
{
	Process m_process;
	StringBuilder m_output = new StringBuilder();

	public Referee()
	{
		// Fails unless every network interface is loopback.
		Assert.True(NetworkInterface.GetAllNetworkInterfaces().All(i => i.NetworkInterfaceType == NetworkInterfaceType.Loopback),
			"the tests that log in run only through stubs/netns");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "RefereeServer.dll"));
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		m_process = Process.Start(info);
		m_process.OutputDataReceived += (s, e) => { lock (m_output) m_output.Append(e.Data + "\n"); };
		m_process.BeginOutputReadLine();
		Assert.True(Scene.WaitFor(() => Output.Contains("listening")));
	}

	public string Output { get { lock (m_output) return m_output.ToString(); } }

	public void Send(string line)
	{
		// Flushed at once so the server reads each command as soon as it is written.
		m_process.StandardInput.WriteLine(line);
		m_process.StandardInput.Flush();
	}

	public bool WaitFor(string text, double seconds = 5)
	{
		return Scene.WaitFor(() => Output.Contains(text), seconds);
	}

	public static string Hex(byte[] bytes)
	{
		// BitConverter gives "0A-FF"; removing the dashes leaves "0AFF".
		return BitConverter.ToString(bytes).Replace("-", "");
	}

	public void Dispose()
	{
		Send("quit");
		// Killed if it hasn't exited within 5 s of quit.
		if (!m_process.WaitForExit(5000))
			m_process.Kill();
	}
}
