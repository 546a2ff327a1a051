// Stand-in for the Unity engine (the game's host, which can't be had here): the object model.
// GameObjects with their components live in one scene; transforms are translation-only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (!ReferenceEquals(go, null))
			{
				go.keepOnLoad = true;
			}
		}

		// As in the engine, a destroyed object compares equal to null.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y))
			{
				return IsNull(x) && IsNull(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here, whereas Unity also calls Awake and OnEnable on a newly
		/// created instance.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			Engine.objects.Add(this);
		}

		public GameObject() : this("New Game Object")
		{
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return active && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				bool was = activeInHierarchy;
				active = value;
				if (was != activeInHierarchy)
				{
					Engine.Refresh(this);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.go = this;
			if (component is Transform)
			{
				transform.ReplaceWith(component as Transform);
			}
			else
			{
				components.Add(component);
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !Engine.building && activeInHierarchy)
			{
				Engine.Wake(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		/// <summary>Depth first, over active objects only, as the engine does by default.</summary>
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (activeInHierarchy)
			{
				found.AddRange(GetComponents<T>());
				foreach (Transform child in transform.children)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true);
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		internal Component CloneFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.go = owner;
			copy.Cloned();
			return copy;
		}

		internal virtual void Cloned()
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					Engine.EnabledChanged(this as MonoBehaviour);
				}
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool live;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		internal override void Cloned()
		{
			awoken = started = live = false;
		}
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// The rotation is stored as given and never combined with the parent's, whereas Unity's
		/// rotation is the world rotation derived through the hierarchy.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Vector3 localPosition { get { return local; } set { local = value; } }

		public Vector3 position
		{
			// The world position is the parent's world position plus the local offset, with the
			// parent's rotation and localScale never applied, unlike Unity, which transforms the
			// local position by them.
			get { return ReferenceEquals(parentTransform, null) ? local : parentTransform.position + local; }
			set { local = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		/// <summary>Keeps the world position, as the engine does.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			bool was = go.activeInHierarchy;
			if (!ReferenceEquals(parentTransform, null))
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (!ReferenceEquals(newParent, null))
			{
				newParent.children.Add(this);
			}
			position = world;
			if (was != go.activeInHierarchy)
			{
				Engine.Refresh(go);
			}
		}

		internal void ReplaceWith(Transform other)
		{
			other.local = local;
			other.localScale = localScale;
			other.rotation = rotation;
			other.parentTransform = parentTransform;
			other.children = children;
			foreach (Transform child in children)
			{
				child.parentTransform = other;
			}
			if (!ReferenceEquals(parentTransform, null))
			{
				parentTransform.children[parentTransform.children.IndexOf(this)] = other;
			}
			go.components[0] = other;
		}

		internal void CopyTo(Transform other)
		{
			other.local = local;
			other.localScale = localScale;
			other.rotation = rotation;
		}
	}

	public class RectTransform : Transform
	{
	}
}
