// Stand-in for the game engine's (Unity's) object model: Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform. Destroy takes effect at the end of the frame, after
// which the object compares equal to null; Instantiate copies a GameObject with its components'
// fields and its children, and the copies wake like new scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		string mName;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.mDestroyed;
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.sPendingDestroy.Add(obj);
		}

		/// <summary>Copies a GameObject (or the GameObject of a component) with its children.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<object, object> pair in map)
			{
				// Only Awake is sent to the copies, unlike Unity, which also calls OnEnable on
				// each active script.
				if (pair.Value is MonoBehaviour) Engine.Send((MonoBehaviour)pair.Value, "Awake");
			}
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineField = t.Namespace == "UnityEngine";
					// Private fields of script types are skipped even when they are marked
					// SerializeField, unlike Unity, which copies those too.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !engineField)) continue;
					object value = f.GetValue(from);
					object mapped;
					if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
					f.SetValue(to, value);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mAsset;
		public int layer;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("GameObject") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.sObjects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
		}

		/// <summary>Adds a component; a script in the scene (not on a prefab) wakes at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is MonoBehaviour && !mAsset) Engine.Send((MonoBehaviour)(Component)c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in mComponents)
			{
				if (c is T && c) return (T)c;
			}
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>Calls the named method on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in mComponents.ToArray())
			{
				if (c is MonoBehaviour && c) Engine.Send((MonoBehaviour)c, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			// Names are matched whole, unlike Unity, where a name containing a slash is read as a
			// path through the hierarchy.
			foreach (GameObject go in Engine.sObjects)
			{
				if (go && go.name == name) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}
		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}
		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public Collider collider { get { return mGameObject.collider; } }
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
		public AudioSource audio { get { return mGameObject.audio; } }
		public GUITexture guiTexture { get { return mGameObject.guiTexture; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal float mWaitUntil;
		internal int mStepFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mStarted;

		/// <summary>Runs the routine up to its first yield now, then once a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.mOwner = this;
			co.mRoutine = routine;
			if (Engine.StepCoroutine(co)) Engine.sCoroutines.Add(co);
			return co;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			// Only the lists of children change, and localPosition is kept, so the world position
			// shifts with the new parent. Unity, when parent is set, keeps the world position
			// instead.
			set
			{
				if (mParent != null) mParent.mChildren.Remove(this);
				mParent = value;
				if (value != null) value.mChildren.Add(this);
			}
		}

		/// <summary>World position: the parent's position plus the rotated local position (scale is not applied).</summary>
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
			set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Transform Find(string childName)
		{
			// Only direct children are searched, by whole name, unlike Unity, where the name may
			// be a path such as a/b.
			foreach (Transform t in mChildren)
			{
				if (t.name == childName) return t;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return mChildren.ToArray().GetEnumerator();
		}
	}
}
