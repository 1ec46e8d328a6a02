// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Destroyed objects compare equal to null, as in Unity; the lifecycle messages are sent by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string Name;
		public string name
		{
			get => this is Component c && c.gameObject != null ? c.gameObject.name : Name;
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else Name = value; }
		}
		internal bool Destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.Destroyed, bNull = b is null || b.Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static Object Instantiate(Object original) => Engine.Clone(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			Transform t = copy is GameObject go ? go.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
		public static void Destroy(Object obj) { if (obj != null) Engine.DestroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.KeptOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool KeptOnLoad;
		bool Active = true;
		/// <summary>
		/// Any int is kept here, whereas Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Components.Add(transform);
			Engine.Objects.Add(this);
		}

		public bool activeSelf => Active;
		public bool activeInHierarchy => Active && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (Active == value) return;
			bool was = activeInHierarchy;
			Active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Engine.Attach(this, c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in Components) if (c is T t) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.Children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null) => Engine.Send(this, methodName, value, true);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		bool Enabled = true;
		internal bool Awoken, Started;
		public bool enabled
		{
			get => Enabled;
			set
			{
				if (Enabled == value) return;
				Enabled = value;
				if (Awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => Enabled && Awoken && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { Owner = this, Routine = routine };
			Engine.Coroutines.Add(c);
			Engine.Advance(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.Coroutines) if (c.Owner == this) c.Done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal float ResumeAt;
		internal int ResumeFrame;
		internal bool AtEndOfFrame, Done;
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal readonly List<Transform> Children = new List<Transform>();
		internal Transform Parent;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get => Parent;
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				bool was = gameObject.activeInHierarchy;
				Parent?.Children.Remove(this);
				Parent = value;
				Parent?.Children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 p = Parent == null ? Vector3.one : Parent.lossyScale;
				localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
				if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
			}
		}

		public Transform root => Parent == null ? this : Parent.root;
		public int childCount => Children.Count;
		public Transform GetChild(int index) => Children[index];
		public Vector3 lossyScale => Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale);

		public Vector3 position
		{
			get => Parent == null ? localPosition : Parent.TransformPoint(localPosition);
			set => localPosition = Parent == null ? value : Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => Parent == null ? localRotation : Parent.rotation * localRotation;
			set => localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.World) rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			else localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	/// <summary>
	/// The menu name is dropped here; in Unity it places the script in the editor's Add Component
	/// menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The item name is dropped here; in Unity it adds a command to the component's context menu in
	/// the Inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
