/*
 * Drives the game from standard input. Main registers every scene and loads the one named by the
 * first argument, or Intro if there is none. It prints, then runs each valid line through
 * Engine.Run and prints again. Print reads only Engine's shared state and the main camera, and it
 * empties Engine.sounds, so each print lists just the clips played since the previous one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: registers the game's scenes, then reads lines "FRAMES [KEY ...]", runs that many
// frames with those keys held, and prints what a player would see.
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.Load(args.Length > 0 ? args[0] : "Intro");
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			var keys = new KeyCode[words.Length - 1];
			bool known = true;
			// A key word counts only if it parses as a KeyCode other than None. "30 Z RightArrow"
			// holds Z and RightArrow for 30 frames, while "30 Q" is rejected whole.
			for (int i = 1; i < words.Length; i++) known &= Enum.TryParse(words[i], out keys[i - 1]) && keys[i - 1] != KeyCode.None;
			// Zero frames is allowed and just prints the state again.
			if (!int.TryParse(words[0], out int frames) || frames < 0 || !known)
			{
				// Skip(1) leaves None, the enum's first name, out of the hint.
				Console.WriteLine($"cannot read \"{line}\": FRAMES [KEY ...] with keys {string.Join(" ", Enum.GetNames<KeyCode>().Skip(1))}");
				continue;
			}
			Engine.Run(frames, keys);
			Print();
		}
	}

	static void Print()
	{
		Camera camera = Camera.main;
		Console.WriteLine($"frame {Engine.frameCount}  scene {SceneManager.GetActiveScene().name}  camera {(Vector2)camera.transform.position}");
		var visible = Engine.sceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.color.a > 0)
			.Where(o => camera.WorldToViewportPoint(o.transform.position) is Vector3 view && view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1);
		// Same-named objects collapse to one line with a count; a lone one shows its position, and
		// its alpha when below 1.
		foreach (var group in visible.GroupBy(o => o.name))
		{
			GameObject first = group.First();
			float alpha = first.GetComponent<SpriteRenderer>().color.a;
			Console.WriteLine(group.Count() > 1 ? $"  {group.Key} x{group.Count()}"
				: $"  {group.Key} {(Vector2)first.transform.position}{(alpha < 1 ? $" alpha {alpha:0.00}" : "")}");
		}
		// UI elements are listed whether or not the camera sees them.
		foreach (GameObject element in Engine.sceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<RectTransform>()))
		{
			RectTransform rect = element.GetComponent<RectTransform>();
			Graphic graphic = element.GetComponent<Graphic>();
			Console.WriteLine($"  [ui] {element.name} at {rect.anchoredPosition} size {rect.sizeDelta}{(graphic ? $" alpha {graphic.color.a:0.00}" : "")}");
		}
		if (Engine.sounds.Count > 0) Console.WriteLine("  sounds: " + string.Join(" ", Engine.sounds));
		Engine.sounds.Clear();
	}
}
