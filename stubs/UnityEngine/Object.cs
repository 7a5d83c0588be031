// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, as the scripts use them.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectname;

		public virtual string name { get { return objectname; } set { objectname = value; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if (!IsNull(o)) Engine.todestroy.Add(o); }

		// Copies a prefab (or any object) with its whole hierarchy into the scene and starts it.
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			List<GameObject> made = new List<GameObject>();
			GameObject copy = Copy(source, made);
			foreach (GameObject go in made) { go.inscene = true; Engine.scene.Add(go); }
			foreach (GameObject go in made) if (go.activeself) Engine.Enable(go);
			if (original is Transform) return copy.transform;
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}

		static GameObject Copy(GameObject source, List<GameObject> made)
		{
			// The copy keeps the source's name, where Unity appends "(Clone)" to it.
			GameObject go = new GameObject(source.name, false);
			made.Add(go);
			go.tag = source.tag;
			go.activeself = source.activeself;
			go.transform.localPosition = source.transform.localPosition;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = c.Copy();
				copy.gameObject = go;
				go.components.Add(copy);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childcopy = Copy(child.gameObject, made);
				childcopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childcopy.transform);
			}
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeself = true;
		internal bool inscene;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (register) { inscene = true; Engine.scene.Add(this); }
		}

		// Unity 3: every object keeps its own flag; a parent's flag does not switch its children.
		public bool active { get { return activeself; } set { Engine.SetActive(new List<GameObject> { this }, value); } }

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(all);
			Engine.SetActive(all, state);
		}

		internal void Collect(List<GameObject> all)
		{
			all.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Collect(all);
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<GameObject> all = new List<GameObject>();
			Collect(all);
			List<T> found = new List<T>();
			foreach (GameObject go in all)
				if (go.activeself)
					foreach (Component c in go.components) if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(System.Type type)
		{
			Component c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (Engine.playing && inscene && activeself) Engine.Enable(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Calls the named method, private ones too, on every script of this object.
		public void SendMessage(string methodName, object value = null)
		{
			// A method name that no script here has is skipped silently, whereas Unity's default
			// logs an error for a message with no receiver.
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
		}

		/// <summary>
		/// A tag that is not defined just finds nothing here, where Unity throws an exception.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.scene) if (go.activeself && go.tag == tag) return go;
			return null;
		}

		/// <summary>
		/// Likewise gives an empty array for an undefined tag, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.FindAll(go => go.activeself && go.tag == tag).ToArray();
		}
	}
}
