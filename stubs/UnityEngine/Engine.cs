// Stand-in for the Unity engine: the player loop that the host runs frame by frame, with Input,
// SceneManager and Resources fed by what the host registers (scenes, assets, input axes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { None, RightArrow, LeftArrow, UpArrow, DownArrow, Z, X, C, R }

	// The host's side of the engine
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, (KeyCode positive, KeyCode negative)> axes = new Dictionary<string, (KeyCode, KeyCode)>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
		internal static string activeScene, pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Each clip played, by name, for the host to print
		public static readonly List<string> sounds = new List<string>();
		public static int frameCount;

		public static IReadOnlyList<GameObject> sceneObjects => objects;

		public static void AddScene(string name, Action build) => scenes[name] = build;

		public static void AddAxis(string name, KeyCode positive, KeyCode negative = KeyCode.None) => axes[name] = (positive, negative);

		// A GameObject asset is a prefab: kept out of the scene
		public static void AddAsset(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject prefab) RemoveFromScene(prefab);
		}

		static void RemoveFromScene(GameObject gameObject)
		{
			objects.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children) RemoveFromScene(child.gameObject);
		}

		// Destroys every object of the scene and builds the named one
		public static void Load(string name)
		{
			foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(gameObject);
			pendingDestroy.Clear();
			pendingScene = null;
			Physics2D.touching.Clear();
			activeScene = name;
			scenes[name]();
		}

		// Runs frames with the keys held
		public static void Run(int frames, params KeyCode[] keys)
		{
			for (int i = 0; i < frames; i++) Frame(keys);
		}

		static void Frame(KeyCode[] keys)
		{
			heldBefore = held;
			held = new HashSet<KeyCode>(keys);

			List<Behaviour> fresh = Behaviours<Behaviour>().Where(b => !b.awake).ToList();
			foreach (Behaviour behaviour in fresh)
			{
				behaviour.awake = true;
				if (behaviour is Animator animator) animator.Play("");
				else Send(behaviour, "Awake");
			}
			foreach (Behaviour behaviour in fresh)
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}

			Broadcast("FixedUpdate");
			Physics2D.Step();
			Broadcast("Update");
			foreach (Animator animator in Behaviours<Animator>()) animator.Advance(Time.deltaTime);
			Broadcast("LateUpdate");

			foreach (GameObject gameObject in pendingDestroy.ToList()) DestroyNow(gameObject);
			pendingDestroy.Clear();
			if (pendingScene != null) Load(pendingScene);
			frameCount++;
		}

		// Enabled behaviours of the active objects of the scene
		static List<T> Behaviours<T>() where T : Behaviour =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(b => b.enabled).ToList();

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours<MonoBehaviour>()) Deliver(behaviour, message);
		}

		// Sends a message to each started behaviour of the object
		internal static void SendAll(GameObject gameObject, string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) Deliver(behaviour, message, args);
		}

		static void Deliver(MonoBehaviour behaviour, string message, params object[] args)
		{
			if (behaviour.started && behaviour.enabled && behaviour.gameObject && behaviour.gameObject.activeInHierarchy) Send(behaviour, message, args);
		}

		// Found by name, any access, on the most-derived type that declares it
		static void Send(Behaviour behaviour, string message, params object[] args)
		{
			if (!(behaviour is MonoBehaviour)) return;
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				}
				methods[(type, message)] = method;
			}
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// OnDisable first, then the object and its children go
		static void DestroyNow(GameObject gameObject)
		{
			if (!gameObject) return;
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>()) Deliver(behaviour, "OnDisable");
			foreach (Transform child in gameObject.transform.children.ToList()) DestroyNow(child.gameObject);
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components) component.destroyed = true;
			objects.Remove(gameObject);
			gameObject.transform.SetParent(null);
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

		// Held now and not the frame before
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.heldBefore.Contains(key);

		public static float GetAxis(string axisName)
		{
			var (positive, negative) = Engine.axes[axisName];
			return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object => Load(path) as T;

		public static Object Load(string path) => Engine.assets.TryGetValue(path, out Object asset) ? asset : null;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// Takes effect at the end of the frame
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
	}
}
