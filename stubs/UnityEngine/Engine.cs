// Stand-in for the Unity engine (the game's host, which can't be had here): the player loop.
// Messages (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy, SendMessage) are found
// by name on the most derived class first, at any access level; coroutines; destruction at the
// end of the frame; level loads. EngineHost is the small surface a host program drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		internal static readonly List<string> labels = new List<string>();
		internal static readonly List<(string clip, float volume)> sounds = new List<(string clip, float volume)>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// With an argument: a one-parameter method that takes it, else a parameterless one. Without:
		/// a parameterless one. The most derived class is searched first.
		/// </summary>
		static MethodInfo FindMethod(Type type, string name, Type argument)
		{
			var key = (type, name, argument);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				if (argument != null)
				{
					found = Search(type, name, m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argument));
				}
				if (found == null)
				{
					found = Search(type, name, m => m.GetParameters().Length == 0);
				}
				methods[key] = found;
			}
			return found;
		}

		static MethodInfo Search(Type type, string name, Predicate<MethodInfo> fits)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && fits(m))
					{
						return m;
					}
				}
			}
			return null;
		}

		static bool Invoke(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo method = FindMethod(target.GetType(), name, hasValue && value != null ? value.GetType() : null);
			if (method == null)
			{
				return false;
			}
			try
			{
				method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Send(MonoBehaviour target, string message)
		{
			Invoke(target, message, null, false);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour != null && !behaviour.destroyed)
					{
						received |= Invoke(behaviour, name, value, hasValue);
					}
				}
			}
			if (!received)
			{
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", name));
			}
		}

		// Life cycle

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.live && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
			{
				behaviour.live = true;
				Send(behaviour, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour behaviour)
		{
			if (behaviour.live)
			{
				behaviour.live = false;
				Send(behaviour, "OnDisable");
			}
		}

		/// <summary>Coroutines stop with their object, not when their component is disabled.</summary>
		static void StopCoroutines(MonoBehaviour behaviour)
		{
			coroutines.RemoveAll(c => ReferenceEquals(c.owner, behaviour));
		}

		/// <summary>Called when an object may have changed its activeInHierarchy.</summary>
		internal static void Refresh(GameObject go)
		{
			if (building)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour == null)
				{
					continue;
				}
				if (!active)
				{
					Sleep(behaviour);
					StopCoroutines(behaviour);
				}
				else if (go.activeInHierarchy)
				{
					Wake(behaviour);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Refresh(child.gameObject);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour behaviour)
		{
			if (!ReferenceEquals(behaviour, null) && behaviour.awoken && !building && behaviour.gameObject.activeInHierarchy)
			{
				if (behaviour.enabled)
				{
					Wake(behaviour);
				}
				else
				{
					Sleep(behaviour);
				}
			}
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components)
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour != null && behaviour.live)
					{
						live.Add(behaviour);
					}
				}
			}
			return live;
		}

		internal static void Frame(float deltaTime)
		{
			DestroyDoomed();
			Time.Advance(deltaTime);
			Input.BeginFrame();
			foreach (MonoBehaviour behaviour in Live())
			{
				if (behaviour.live && !behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Live())
			{
				if (behaviour.live && behaviour.started)
				{
					Send(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && Time.frameCount >= coroutine.frame && Time.time >= coroutine.time)
				{
					Step(coroutine);
				}
			}
			labels.Clear();
			foreach (MonoBehaviour behaviour in Live())
			{
				if (behaviour.live)
				{
					Send(behaviour, "OnGUI");
				}
			}
			DestroyDoomed();
		}

		/// <summary>
		/// Destruction waits for the end of the frame; what was destroyed between frames (as in
		/// Awake while a scene loads) is gone before the next frame's Start.
		/// </summary>
		static void DestroyDoomed()
		{
			foreach (Object obj in doomed.ToArray())
			{
				DestroyNow(obj);
			}
			doomed.Clear();
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", owner.name));
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(coroutine);
				return;
			}
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.frame = Time.frameCount + 1;
			coroutine.time = wait != null ? Time.time + wait.seconds : 0f;
		}

		// Creation and destruction

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = CloneTree(source);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			Refresh(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject source)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			if (source.transform is RectTransform)
			{
				copy.AddComponent<RectTransform>();
			}
			source.transform.CopyTo(copy.transform);
			for (int i = 1; i < source.components.Count; i++)
			{
				copy.components.Add(source.components[i].CloneFor(copy));
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject);
				Vector3 local = childCopy.transform.localPosition;
				childCopy.transform.SetParent(copy.transform);
				childCopy.transform.localPosition = local;
			}
			building = wasBuilding;
			return copy;
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !doomed.Contains(obj))
			{
				doomed.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (!ReferenceEquals(go, null))
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					Dispose(c);
				}
				if (!ReferenceEquals(go.transform.parent, null))
				{
					go.transform.parent.children.Remove(go.transform);
				}
				objects.Remove(go);
			}
			else if (!ReferenceEquals(component, null))
			{
				Dispose(component);
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		static void Dispose(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Sleep(behaviour);
				StopCoroutines(behaviour);
				if (behaviour.awoken)
				{
					Send(behaviour, "OnDestroy");
				}
			}
			component.destroyed = true;
		}

		/// <summary>A level load drops every object not kept by DontDestroyOnLoad.</summary>
		internal static void UnloadScene(bool all)
		{
			if (all)
			{
				doomed.Clear();
				coroutines.Clear();
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (ReferenceEquals(go.transform.parent, null) && (all || !go.keepOnLoad))
				{
					DestroyNow(go);
				}
			}
		}

		/// <summary>
		/// A loaded scene's arrays, lists, strings and serializable classes are never null: the engine
		/// deserializes them empty when the editor left them unset.
		/// </summary>
		internal static void Deserialize(MonoBehaviour behaviour)
		{
			foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type type = field.FieldType;
				if (field.GetValue(behaviour) != null)
				{
					continue;
				}
				if (type.IsArray)
				{
					field.SetValue(behaviour, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type == typeof(string))
				{
					field.SetValue(behaviour, "");
				}
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
					|| type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
				{
					field.SetValue(behaviour, Activator.CreateInstance(type));
				}
			}
		}
	}

	/// <summary>What a host program (the example, the tests) uses to play the engine's part.</summary>
	public static class EngineHost
	{
		/// <summary>
		/// Loads a scene built in code: the objects build creates, and the fields it sets, are all in
		/// place before the first Awake, as when the engine loads a scene.
		/// </summary>
		public static void BuildScene(Action build)
		{
			int first = Engine.objects.Count;
			Engine.building = true;
			try
			{
				build();
			}
			finally
			{
				Engine.building = false;
			}
			List<GameObject> created = Engine.objects.GetRange(first, Engine.objects.Count - first);
			foreach (GameObject go in created)
			{
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
				{
					Engine.Deserialize(behaviour);
				}
			}
			foreach (GameObject go in created)
			{
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
				{
					if (go.activeInHierarchy)
					{
						Engine.Wake(behaviour);
					}
				}
			}
		}

		/// <summary>Runs one frame that lasts deltaTime seconds of simulated time.</summary>
		public static void Frame(float deltaTime = 1f / 60f)
		{
			Engine.Frame(deltaTime);
		}

		/// <summary>The key reads as pressed down during the next frame.</summary>
		public static void PressKey(string key)
		{
			Input.Press(key);
		}

		/// <summary>The texts GUI.Label drew in the last frame.</summary>
		public static IReadOnlyList<string> Labels { get { return Engine.labels; } }

		/// <summary>The clips audio sources played, with their volume.</summary>
		public static IReadOnlyList<(string clip, float volume)> SoundsPlayed { get { return Engine.sounds; } }

		/// <summary>Destroys every object and starts the engine afresh.</summary>
		public static void Reset()
		{
			Engine.UnloadScene(true);
			Engine.labels.Clear();
			Engine.sounds.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Screen.SetResolution(1024, 768, true);
			Application.Reset();
			GUI.skin = new GUISkin();
			RenderTexture.active = null;
			Steamworks.SteamUserStats.Reset();
		}
	}
}
