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
	/// beside the level's GUI, a floor and a dry hall, and closes the level's intro note; the
	/// player stands at the origin, facing +z, its camera 0.7 up.
	/// </summary>
	protected GameObject Spawn(Action build = null, int level = 1)
	{
		Host.Register(level, () =>
		{
			Scenes.BuildLevel();
			Box("Floor", new Vector3(0, -1.5f, 0), new Vector3(60, 1, 60));
			Room("Hall", new Vector3(0, -1.3f, 0), new Vector3(20, 8, 20));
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

	/// <summary>A solid box, as a floor, a wall or a target.</summary>
	protected static GameObject Box(string name, Vector3 at, Vector3 size, string tag = "Untagged")
	{
		GameObject box = Scenes.Make(name);
		box.tag = tag;
		box.transform.position = at;
		box.AddComponent<BoxCollider>().size = size;
		box.AddComponent<MeshRenderer>();
		return box;
	}

	/// <summary>A room as the levels hold it: a trigger box from its floor up, "Light" and "Water".</summary>
	protected static RoomPrefs Room(string name, Vector3 at, Vector3 size, float waterlevel = 0.3f)
	{
		GameObject room = Scenes.Make(name);
		room.transform.position = at;
		BoxCollider box = room.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		box.center = new Vector3(0, size.y / 2, 0);
		Scenes.Make("Light", room);
		Scenes.Make("Water", room).AddComponent<MeshRenderer>().materials = new[] { new Material("Water"), new Material("Deep water") };
		RoomPrefs prefs = room.AddComponent<RoomPrefs>();
		prefs.waterlevel = waterlevel;
		return prefs;
	}
}
