// Stand-in for the Unity engine, not the engine: values, assets, sound, keys and scenes, with only the members that
// the game's scripts call, plus the few that the start calls to drive them (Input.Press and Release,
// SceneManager.sceneLoaded).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity = new Quaternion();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public static int Min(int a, int b)
		{
			return Math.Min(a, b);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
	}

	// The stand-in is the speaker: a clip that starts is written on the console.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public enum KeyCode
	{
		A, S, Backspace, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		private static HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> wentDown = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		// True only in the frame in which the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return wentDown.Contains(key);
		}

		public static void Press(KeyCode key)
		{
			held.Add(key);
			wentDown.Add(key);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
		}

		internal static void EndFrame()
		{
			wentDown.Clear();
		}
	}

	public static class Application
	{
		public static bool isPlaying { get; private set; } = true;

		public static void Quit()
		{
			isPlaying = false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The start builds the scene whose number this hands on.
		public static Action<int> sceneLoaded;
		private static int? loading;

		public static void LoadScene(int sceneBuildIndex)
		{
			loading = sceneBuildIndex;
		}

		// A scene load takes effect when the frame ends: every object goes but those kept by DontDestroyOnLoad.
		internal static void EndFrame()
		{
			if (loading == null) return;
			int scene = loading.Value;
			loading = null;
			Object.sceneObjects.RemoveAll(go => !go.kept);
			sceneLoaded?.Invoke(scene);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}
}
