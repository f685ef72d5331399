// Stand-in for the Unity engine: rendering, animation, audio and UI components. Nothing is drawn or
// heard: the host prints what they hold, and each clip played is logged by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public int sortingLayerID, sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		// The scene's first active camera
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in Engine.objects)
				{
					if (gameObject.activeInHierarchy && gameObject.GetComponent<Camera>() is Camera camera && camera.enabled) return camera;
				}
				return null;
			}
		}

		// 0 to 1 across a 16:9 view
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x / (orthographicSize * 32 / 9) + 0.5f, offset.y / (orthographicSize * 2) + 0.5f, offset.z);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;

		// Clips the host attaches: started by a parameter ("" when the object starts), with events
		[SerializeField]
		List<Clip> clips = new List<Clip>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly List<(Clip clip, float time)> playing = new List<(Clip, float)>();

		class Clip
		{
			public string parameter;
			public float length;
			public bool loop;
			public (float time, string method)[] events;
		}

		public void AddClip(string parameter, float length, bool loop, params (float time, string method)[] events) =>
			clips.Add(new Clip { parameter = parameter, length = length, loop = loop, events = events });

		public void SetTrigger(string name) => Play(name);

		public void SetBool(string name, bool value) => Set(name, value);

		public void SetInteger(string name, int value) => Set(name, value);

		void Set(string name, object value)
		{
			object old = parameters.TryGetValue(name, out object known) ? known : value is bool ? false : 0;
			parameters[name] = value;
			if (!old.Equals(value)) Play(name);
		}

		// Starts the clips of a parameter; a looping one only while its bool is true
		internal void Play(string parameter)
		{
			foreach (Clip clip in clips.FindAll(c => c.parameter == parameter))
			{
				playing.RemoveAll(p => p.clip == clip);
				if (!clip.loop || parameters.GetValueOrDefault(parameter) is true) playing.Add((clip, 0));
			}
		}

		internal void Advance(float deltaTime)
		{
			foreach (var (clip, from) in playing.ToList())
			{
				float to = from + deltaTime * speed;
				int index = playing.IndexOf((clip, from));
				if (index < 0) continue; // restarted by an event
				if (to < clip.length) playing[index] = (clip, to);
				else if (clip.loop) playing[index] = (clip, 0);
				else playing.RemoveAt(index);
				foreach (var (time, method) in clip.events)
				{
					if (time >= from && time < to) Engine.SendAll(gameObject, method);
				}
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public AudioMixerGroup outputAudioMixerGroup;

		// From Play to Stop
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Log(clip);
		}

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Log(clip);

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Log(clip);

		static void Log(AudioClip clip)
		{
			if (clip) Engine.sounds.Add(clip.name);
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic { }

	public class Text : Graphic { }
}
