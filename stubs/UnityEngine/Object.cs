/*
 * Stand-in for the game engine's scene objects: Object, GameObject, Component, Transform,
 * Behaviour and MonoBehaviour, with the old component shortcuts (renderer, audio, ...). The
 * player loop that sends their messages is in PlayerLoop.cs.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// An object counts as null once it is destroyed.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			PlayerLoop.Destroy(obj);
		}

		public static Object Instantiate(Object original)
		{
			// The cast to GameObject means a component passed in throws InvalidCastException here,
			// while Unity's Instantiate also accepts a component and returns that component's copy
			// on a cloned object.
			return PlayerLoop.Clone((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = PlayerLoop.Clone((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// Only components are collected, so asking for typeof(GameObject) gives an empty array
			// here, whereas Unity returns the active GameObjects.
			foreach (GameObject g in PlayerLoop.Scene())
				if (g.activeInHierarchy)
					found.AddRange(g.components.FindAll(c => type.IsInstanceOfType(c)));
			return found.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public enum PrimitiveType
	{
		Plane,
		Cube
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool isPrefab;	// set by the host on a prefab's root: it stays out of the scene
		internal bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			PlayerLoop.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value, false); }
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(state, true);
		}

		// Sends OnEnable or OnDisable to each behaviour below whose live state changed.
		void SetActive(bool state, bool recursive)
		{
			List<GameObject> tree = Tree();
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject g in tree)
				foreach (Component c in g.components)
					if (c is Behaviour) behaviours.Add((Behaviour)c);
			bool[] was = behaviours.ConvertAll(b => b.Live).ToArray();
			if (recursive)
				foreach (GameObject g in tree) g.activeSelf = state;
			else
				activeSelf = state;
			for (int i = 0; i < behaviours.Count; i++)
				if (behaviours[i].awoken && was[i] != behaviours[i].Live)
					PlayerLoop.Send(behaviours[i], was[i] ? "OnDisable" : "OnEnable");
		}

		// This object and all below it, depth first.
		internal List<GameObject> Tree()
		{
			List<GameObject> tree = new List<GameObject> { this };
			foreach (Transform child in transform.children) tree.AddRange(child.gameObject.Tree());
			return tree;
		}

		internal GameObject Root()
		{
			return ReferenceEquals(transform.parent, null) ? this : transform.parent.gameObject.Root();
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Tree())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T && !c.destroyed) found.Add((T)c);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		// Finds an active object by name, or by a path of names: "/A/B" starts at a root.
		public static GameObject Find(string path)
		{
			string[] names = path.TrimStart('/').Split('/');
			foreach (GameObject g in PlayerLoop.Scene())
			{
				if (!g.activeInHierarchy || g.name != names[names.Length - 1]) continue;
				Transform t = g.transform;
				int i = names.Length - 2;
				while (i >= 0 && !ReferenceEquals(t.parent, null) && t.parent.name == names[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!path.StartsWith("/") || ReferenceEquals(t.parent, null))) return g;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in PlayerLoop.Scene())
				if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshFilter>().mesh = Mesh.Primitive(type);
			g.AddComponent<MeshRenderer>().sharedMaterial = Material.Default;
			if (type == PrimitiveType.Cube)
				g.AddComponent<BoxCollider>();
			else
				g.AddComponent<MeshCollider>();
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public Collider collider { get { return owner.collider; } }
		public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }
		public Animation animation { get { return owner.GetComponent<Animation>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRot : parentTransform.rotation * localRot; }
			set { localRot = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		internal Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		// The world pose is kept when the parent changes.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		/// <summary>
		/// Private here, while Unity's TransformPoint and InverseTransformPoint are public; this
		/// pair serves only the position getter and setter.
		/// </summary>
		Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		// The angle is in radians.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRot = localRot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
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
				if (isEnabled == value) return;
				bool was = Live;
				isEnabled = value;
				if (awoken && was != Live) PlayerLoop.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool Live
		{
			get { return isEnabled && !destroyed && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.Schedule(this, methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.Schedule(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.invocations.RemoveAll(i => i.target == this && i.method == methodName);
		}
	}
}
