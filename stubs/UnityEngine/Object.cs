// Stand-in for the Unity engine, written from the game scripts' calls: not the engine.
// Objects, components, behaviours and transforms, with the engine's null semantics for
// destroyed objects.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool Alive(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = Alive(a);
			bool aliveB = Alive(b);
			return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return Alive(obj);
		}

		/// <summary>
		/// Compares references only, so a destroyed object does not equal null here, while Unity's
		/// Equals, like its ==, treats a destroyed object as null.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Only a GameObject original works: anything else casts to null and then throws a
		/// NullReferenceException, while Unity also accepts a component and returns its copy on a
		/// cloned game object.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject;
			GameObject copy = Clone(source, null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			return copy;
		}

		private static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)component.MemberwiseClone();
				if (clone is MonoBehaviour behaviour)
				{
					behaviour.awoken = false;
					behaviour.started = false;
				}
				(clone as Animation)?.CopyStates();
				copy.Attach(clone);
			}
			foreach (Transform child in source.transform.children.ToList())
			{
				Clone(child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Destroys at once, where Unity delays destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.transform.parent = null;
				Engine.DestroyTree(gameObject);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target is Component component ? component.gameObject : (GameObject)target;
			gameObject.kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type type)
		{
			Component component = (Component)System.Activator.CreateInstance(type);
			Attach(component);
			return component;
		}

		public Component GetComponent(System.Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found != null)
				{
					break;
				}
				if (child.gameObject.activeSelf)
				{
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A message that no behaviour handles is silently ignored, while Unity's default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				System.Reflection.MethodInfo method = Engine.FindMethod(behaviour.GetType(), methodName);
				if (method != null)
				{
					method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Component GetComponent(System.Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
		}
	}

	public class Coroutine
	{
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			// Keeps localPosition, so the world position moves with the new parent, while Unity's
			// parent setter keeps the world position.
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Vector3.Unscale(point - position, lossyScale);
		}

		public Transform FindChild(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found?.children.FirstOrDefault(c => c.name == part);
			}
			return found;
		}
	}
}
