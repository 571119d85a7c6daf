global using static Scenes;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with the example's scenes registered and its own copy of
/// the shipped SaveGame.xml in Application.dataPath.
/// </summary>
public abstract class World : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected World()
	{
		Host.Clear();
		Directory.CreateDirectory(DataPath);
		File.Copy(Path.Combine(AppContext.BaseDirectory, "SaveGame.xml"), Path.Combine(DataPath, "SaveGame.xml"));
		Application.dataPath = DataPath;
		Scenes.Register();
	}

	public void Dispose()
	{
		Host.Clear();
		Directory.Delete(DataPath, true);
	}

	protected static bool Shown(string text) { return Host.Drawn.Any(r => r.Text == text); }

	protected string Save { get { return File.ReadAllText(Path.Combine(DataPath, "SaveGame.xml")); } }

	/// <summary>
	/// Spawns the example's player as the menu does, loads the level with the test's own objects
	/// beside the level's own and a floor and a dry "Hall" at the origin, and closes the level's
	/// intro note; the player stands at the origin, facing +z, its camera 0.7 up.
	/// </summary>
	protected GameObject Spawn(Action build = null, int level = 1)
	{
		Host.Register(level, () =>
		{
			Scenes.BuildLevel(level);
			Ground(Vector3.zero, "Hall");
			if (build != null) build();
		});
		GameObject player = (GameObject)UnityEngine.Object.Instantiate(Scenes.PlayerPrefab, Vector3.zero, Quaternion.identity);
		player.GetComponent<PauseMenu>().CharacterPrefab = Scenes.PlayerPrefab;
		player.GetComponent<CharacterScript>().enabled = false;
		Application.LoadLevel(level);
		Host.Step(2);
		Host.Click("continue");
		Host.Step(3);
		return player;
	}
}
