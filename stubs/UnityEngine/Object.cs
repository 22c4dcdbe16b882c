// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		private string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = IsNull(a), bIsNull = IsNull(b);
			return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object obj) { return !IsNull(obj); }
		/// <summary>
		/// Compares references only, so a destroyed object does not equal null here, whereas
		/// Unity's Equals, like its ==, counts a destroyed object as null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static Object FindObjectOfType(Type type) { return Engine.Find(type); }
		public static T FindObjectOfType<T>() where T : Object { return (T)Engine.Find(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		public int layer;
		/// <summary>
		/// A plain field that takes any string; in Unity, setting a tag that is not defined throws.
		/// </summary>
		public string tag = "Untagged";

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && !_destroyed && (ReferenceEquals(transform._parent, null) || transform._parent.gameObject.activeInHierarchy); }
		}

		// A Transform subclass among the types (RectTransform) takes the place of the Transform.
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)AddComponent(transformType);
			foreach(Type type in components)
			{
				if(type != transformType)
				{
					AddComponent(type);
				}
			}
		}

		public Component AddComponent(Type type)
		{
			foreach(RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if(GetComponent(require._type) == null)
				{
					AddComponent(require._type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			Engine.AddComponent(this, component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return _components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public void SetActive(bool value) { Engine.SetActive(this, value); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		/// <summary>
		/// Read-only here, though Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return gameObject.tag; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if(_enabled == value)
				{
					return;
				}
				_enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if(behaviour != null)
				{
					if(value)
					{
						Engine.TurnOn(behaviour);
					}
					else
					{
						Engine.TurnOff(behaviour);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _on;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(System.Collections.IEnumerator routine) { Engine.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { routine._done = true; }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	// Positions compose with the parent's by translation only: nothing in the game needs a parent's
	// rotation or scale applied to its children.
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return ReferenceEquals(_parent, null) ? localPosition : _parent.position + localPosition; }
			set { localPosition = ReferenceEquals(_parent, null) ? value : value - _parent.position; }
		}

		/// <summary>
		/// Set-only here, unlike Unity, where localEulerAngles can also be read.
		/// </summary>
		public Vector3 localEulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 worldPosition = position;
				if(!ReferenceEquals(_parent, null))
				{
					_parent._children.Remove(this);
				}
				_parent = value;
				if(!ReferenceEquals(value, null))
				{
					value._children.Add(this);
				}
				position = worldPosition;
			}
		}

		public int childCount { get { return _children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws UnityException.
		/// </summary>
		public Transform GetChild(int index) { return _children[index]; }

		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		/// <summary>
		/// Plain fields, tied neither to localPosition nor to any anchors, whereas in Unity setting
		/// anchoredPosition moves the transform.
		/// </summary>
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if(axis == Axis.Horizontal)
			{
				sizeDelta.x = size;
			}
			else
			{
				sizeDelta.y = size;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type _type;
		public RequireComponent(Type type) { _type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
