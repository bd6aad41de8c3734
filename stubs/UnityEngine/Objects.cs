// Stand-in for the Unity engine (UnityEngine): game objects, components and the frame step that
// sends Unity's messages (Awake, Start, Update, OnGUI, OnDestroy) by name to live behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		private Transform _transform;

		public GameObject()
		{
			name = "GameObject";
			_transform = new Transform();
			_transform.gameObject = this;
		}

		public GameObject(string name) : this()
		{
			this.name = name;
		}

		public Transform transform { get { return _transform; } }

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			Engine.Register(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)c;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Camera : Component
	{
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<IEnumerator> coroutines = new List<IEnumerator>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Runs to its first yield now, like Unity, then a step each frame.
			if (routine.MoveNext())
				coroutines.Add(routine);
			return new Coroutine();
		}
	}

	public class Coroutine
	{
	}

	/// <summary>
	/// The engine's part, which the host drives: Step runs one frame.
	/// </summary>
	public static class Engine
	{
		private static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static List<Object> _toDestroy = new List<Object>();

		internal static void Register(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				_behaviours.Add(behaviour);
				SendMessage(behaviour, "Awake");
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!_toDestroy.Contains(obj))
				_toDestroy.Add(obj);
		}

		/// <summary>
		/// Calls the named message on the behaviour if its class or a base class declares it.
		/// </summary>
		public static void SendMessage(MonoBehaviour behaviour, string message)
		{
			for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					m.Invoke(behaviour, null);
					return;
				}
			}
		}

		/// <summary>
		/// One frame: Start for new behaviours, then Update, the coroutines, OnGUI, and the
		/// destruction of what was destroyed during the frame.
		/// </summary>
		public static void Step()
		{
			Time.deltaTime = Time.frameTime;

			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (!b.started && _behaviours.Contains(b))
				{
					b.started = true;
					SendMessage(b, "Start");
				}
			}
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (b.started && b.enabled && _behaviours.Contains(b))
					SendMessage(b, "Update");
			}
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				foreach (IEnumerator routine in b.coroutines.ToArray())
				{
					if (!routine.MoveNext())
						b.coroutines.Remove(routine);
				}
			}
			GUI.BeginFrame();
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (b.started && b.enabled && _behaviours.Contains(b))
					SendMessage(b, "OnGUI");
			}
			GUI.EndFrame();
			DestroyPending();
		}

		private static void DestroyPending()
		{
			while (_toDestroy.Count > 0)
			{
				Object obj = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				GameObject go = obj as GameObject;
				if (go != null)
				{
					foreach (Component c in go.components.ToArray())
						DestroyComponent(c);
				}
				else if (obj is Component)
				{
					DestroyComponent((Component)obj);
				}
			}
		}

		private static void DestroyComponent(Component c)
		{
			c.gameObject.components.Remove(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && _behaviours.Remove(b))
				SendMessage(b, "OnDestroy");
		}

		/// <summary>
		/// Forgets every behaviour, so a test or a new run starts from an empty scene.
		/// </summary>
		public static void Reset()
		{
			_behaviours.Clear();
			_toDestroy.Clear();
		}
	}
}
