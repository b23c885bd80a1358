// Stand-in for the Unity engine, not the engine: objects, components, coroutines and the frame loop, with only the
// members that the game's scripts call, plus PlayerLoop.RunFrame, which the start calls to drive them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();

		public string name { get; set; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = ((GameObject)(Object)original).Copy();
			copy.transform.position = position;
			return (T)(Object)copy;
		}

		public static void Destroy(Object obj)
		{
			destroyed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			sceneObjects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public Transform transform
		{
			get { return GetComponent<Transform>(); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		// As in Unity, a behaviour's Awake runs as it is added.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		internal GameObject Copy()
		{
			GameObject copy = (GameObject)MemberwiseClone();
			copy.name = name + "(Clone)";
			copy.kept = false;
			copy.components = components.ConvertAll(c => c.CopyTo(copy));
			sceneObjects.Add(copy);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		private Transform parent;

		public Vector3 position { get; set; }

		public void SetParent(Transform parent)
		{
			this.parent = parent;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Unity finds a script's Awake, Start, Update and LateUpdate by name, private ones too.
		internal void Call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}

		// As in Unity, the routine runs at once up to its first yield, then on in later frames.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			coroutine.Step();
			PlayerLoop.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	// A coroutine goes on past a yield once what it yielded is over: a WaitForSeconds, or another coroutine.
	public class Coroutine
	{
		private IEnumerator routine;
		internal bool done;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal void Step()
		{
			if (routine.Current is WaitForSeconds wait && PlayerLoop.time < wait.end) return;
			if (routine.Current is Coroutine inner && !inner.done) return;
			done = !routine.MoveNext();
		}
	}

	public class WaitForSeconds
	{
		internal float end;

		public WaitForSeconds(float seconds)
		{
			end = PlayerLoop.time + seconds;
		}
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public bool GetBool(string name)
		{
			return parameters.TryGetValue(name, out bool value) && value;
		}

		internal override Component CopyTo(GameObject owner)
		{
			Animator copy = (Animator)base.CopyTo(owner);
			copy.parameters = new Dictionary<string, bool>(parameters);
			return copy;
		}
	}

	// Unity's player loop: one call is one frame, and game time moves on by one frame at 60 frames a second.
	public static class PlayerLoop
	{
		internal static float time;
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		public static void RunFrame()
		{
			time += 1f / 60;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in Object.sceneObjects)
			{
				if (go.activeSelf) behaviours.AddRange(go.components.OfType<MonoBehaviour>());
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.enabled && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) if (b.enabled) b.Call("Update");
			foreach (Coroutine c in coroutines.ToList()) c.Step();
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in behaviours) if (b.enabled) b.Call("LateUpdate");
			Input.EndFrame();
			Object.sceneObjects.RemoveAll(Object.destroyed.Contains);
			Object.destroyed.Clear();
			SceneManagement.SceneManager.EndFrame();
		}
	}
}
