// Stand-in for the Unity engine's object model: a plain replacement that lets the game's scripts
// run without Unity, with only the members that the scripts and the example call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Plays Unity's object model in plain C#: objects join Host's root list, destroyed ones
	/// compare equal to null, and behaviours get Awake and Start from Host's frames.
	/// </summary>
	public class Object
	{
		string ownName;
		internal bool destroyed;

		public virtual string name
		{
			get { return ownName; }
			set { ownName = value; }
		}

		internal virtual bool Gone
		{
			get { return destroyed; }
		}

		// A destroyed object counts as null, as in Unity.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.Gone;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : IsNull(this) && o == null;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Only a GameObject can be copied here, and a component fails the cast. Unity instead
		/// copies the component's whole object and returns the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject copy = ((GameObject)(Object)original).Copy(original.name + "(Clone)");
			Host.Wake(copy);
			return (T)(Object)copy;
		}

		/// <summary>
		/// A component passed here is ignored, unlike Unity, which removes it from its object.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj is GameObject g && g)
			{
				Host.destroys.Add((g, Time.now + t));
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.Active().SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<RectTransform>();
			Host.roots.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return Host.Active().FirstOrDefault(g => g.name == name);
		}

		// Copies this object, its components with their field values and its children in order.
		internal GameObject Copy(string copyName)
		{
			GameObject g = new GameObject(copyName) { tag = tag, active = active };
			g.components.Clear();
			foreach (Component c in components)
			{
				g.components.Add(c.CopyFor(g));
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(child.name).transform.SetParent(g.transform);
			}
			return g;
		}

		internal void Kill()
		{
			destroyed = true;
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.Kill();
			}
			transform.SetParent(null);
			Host.roots.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool Gone
		{
			get { return gameObject.Gone; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyFor(GameObject g)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Resume(this, routine);
		}

		internal override Component CopyFor(GameObject g)
		{
			MonoBehaviour b = (MonoBehaviour)base.CopyFor(g);
			b.awoken = b.started = false;
			return b;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform p)
		{
			if (parentTransform is object)
			{
				parentTransform.children.Remove(this);
			}
			Host.roots.Remove(gameObject);
			parentTransform = p;
			if (p is object)
			{
				p.children.Add(this);
			}
			else if (!gameObject.destroyed)
			{
				Host.roots.Add(gameObject);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// Only a direct child with that exact name is found here, while Unity also takes a path
		/// such as "a/b".
		/// </summary>
		public Transform Find(string childName)
		{
			return children.FirstOrDefault(c => c.name == childName);
		}

		internal override Component CopyFor(GameObject g)
		{
			Transform t = (Transform)base.CopyFor(g);
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
