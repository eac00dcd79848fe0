using UnityEngine;

/// <summary>
/// The host's part: registers the client's scene, builds it and runs the player, which takes its
/// commands from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Player.RegisterScene(ClientScene.Name, ClientScene.Build);
		Player.LoadScene(ClientScene.Name);
		Player.Run();
	}
}
