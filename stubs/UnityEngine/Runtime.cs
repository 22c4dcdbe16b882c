// Stand-in for the Unity engine: time, input, screen, levels, the log, the camera, and what nobody
// renders here (animator, sprites, light, audio, particles), kept as plain state the host can show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { A = 97, D = 100, S = 115, W = 119, Mouse0 = 323 }

	// Its state is set by the host between frames.
	public static class Input
	{
		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetMouseButton(int button) { return _held.Contains(KeyCode.Mouse0 + button); }

		// True only in the frame the button went down.
		public static bool GetMouseButtonDown(int button) { return _down.Contains(KeyCode.Mouse0 + button); }

		public static void SetKey(KeyCode key, bool held)
		{
			if(held && _held.Add(key))
			{
				_pressed.Add(key);
			}
			else if(!held)
			{
				_held.Remove(key);
			}
		}

		internal static void NextFrame()
		{
			_down = _pressed;
			_pressed = new HashSet<KeyCode>();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed defaults the host can change, whereas in Unity these are read-only properties of
		/// the actual window.
		/// </summary>
		public static int width = 320;
		public static int height = 180;
		public static bool showCursor = true;
	}

	public static class Application
	{
		// The level is loaded at the end of the frame.
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Orthographic, looking along +z.
	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Orthographic by default here, while a new Unity camera is perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Uses the orthographic mapping whatever orthographic says and ignores the camera's
		/// rotation, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 centre = transform.position;
			return new Vector3(
				centre.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				centre.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
				centre.z + position.z);
		}
	}

	// Stand-in only: a clip that a parameter starts (a bool turned on, or a trigger), how long it
	// runs, and the method it calls on the animator's object when it ends.
	public sealed class ClipEvent
	{
		public string parameter;
		public float length;
		public string method;
	}

	public sealed class Animator : Behaviour
	{
		public ClipEvent[] clipEvents = new ClipEvent[0];
		private readonly Dictionary<int, float> _parameters = new Dictionary<int, float>();
		internal readonly List<KeyValuePair<ClipEvent, float>> _playing = new List<KeyValuePair<ClipEvent, float>>();

		public string stateName { get; private set; }

		/// <summary>
		/// Built on string.GetHashCode, so the ids differ from the ones Unity's StringToHash gives.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }

		/// <summary>
		/// Only records the state name: layer and normalizedTime are ignored and no clip events
		/// start, unlike Unity, which plays the state.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) { this.stateName = stateName; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { _parameters[id] = value; }
		public float GetFloat(string name) { float value; return _parameters.TryGetValue(StringToHash(name), out value) ? value : 0; }
		public bool GetBool(string name) { return GetFloat(name) != 0; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetTrigger(string name) { StartClips(StringToHash(name)); }

		public void SetBool(int id, bool value)
		{
			float old;
			bool wasOn = _parameters.TryGetValue(id, out old) && old != 0;
			_parameters[id] = value ? 1 : 0;
			if(value && !wasOn)
			{
				StartClips(id);
			}
		}

		private void StartClips(int id)
		{
			foreach(ClipEvent clip in clipEvents)
			{
				if(StringToHash(clip.parameter) == id)
				{
					_playing.Add(new KeyValuePair<ClipEvent, float>(clip, clip.length));
				}
			}
		}

		internal void Advance(float deltaTime)
		{
			for(int i = 0; i < _playing.Count; i++)
			{
				_playing[i] = new KeyValuePair<ClipEvent, float>(_playing[i].Key, _playing[i].Value - deltaTime);
			}
			foreach(KeyValuePair<ClipEvent, float> clip in _playing.FindAll(c => c.Value <= 0))
			{
				_playing.Remove(clip);
				if(gameObject.activeInHierarchy)
				{
					Engine.SendToObject(gameObject, clip.Key.method);
				}
			}
		}
	}

	public sealed class Sprite : Object { }
	public sealed class Material : Object { }
	public sealed class Texture : Object { }
	public sealed class AudioClip : Object { }

	public class Renderer : Component
	{
		public Material material;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume = 1;
		private readonly List<AudioClip> _played = new List<AudioClip>();

		public IList<AudioClip> playedClips { get { return _played.AsReadOnly(); } }

		/// <summary>
		/// Only records the clip; volumeScale is ignored and nothing is played.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { _played.Add(clip); }
	}

	public sealed class ParticleSystem : Component
	{
		public int emittedCount { get; private set; }

		public void Emit(int count) { emittedCount += count; }
	}
}
