using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Starts the scenes that the example registers and drives them with keys
public abstract class GameTest
{
	/// <summary>
	/// Runs once, before the first test of any derived class.
	/// </summary>
	static GameTest() => Scenes.Register();

	protected GameTest()
	{
		// These are statics that outlive a test. xUnit builds a new instance for every test, so
		// they are reset before each one.
		Player.currentSlowMultiplier = Player.currentSlowMultiplierSquared = 1;
		Player.stage1Clear = Player.stage2Clear = Player.stage3Clear = false;
		Engine.sounds.Clear();
	}

	// The level after a second: the player landed at the start and the fade gone
	protected static Player Level(string scene)
	{
		Engine.Load(scene);
		// 50 frames make a second. The tests below count time that way.
		Engine.Run(50);
		return GameObject.Find("Player").GetComponent<Player>();
	}

	protected static string Scene => SceneManager.GetActiveScene().name;

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static int Count(string name) => Engine.sceneObjects.Count(o => o.name == name);

	protected static float HealthBar => Find("HealthBar").GetComponent<RectTransform>().sizeDelta.x;

	protected static GameObject Drop(string prefab, Vector3 position) =>
		Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + prefab), position, Quaternion.identity);

	// Holds the key for a frame, the others for two
	protected static void Press(KeyCode key, params KeyCode[] held)
	{
		// The key is down on the first frame only. Dropping it on the second frame gives a release
		// before the next Press.
		Engine.Run(1, held.Append(key).ToArray());
		Engine.Run(1, held);
	}

	// How many objects of that name the frames make
	protected static int Spawned(string name, int frames, params KeyCode[] keys)
	{
		int spawned = 0;
		for (int i = 0; i < frames; i++)
		{
			// Only objects created during this frame are counted. One created and destroyed within
			// the same frame is missed.
			var before = new HashSet<GameObject>(Engine.sceneObjects);
			Engine.Run(1, keys);
			spawned += Engine.sceneObjects.Count(o => o.name == name && !before.Contains(o));
		}
		return spawned;
	}
}
