// Stand-in for the Unity player loop. Engine is the one entry for the host's part alone: it registers scene builders,
// loads the first scene and steps a frame; the rest (lifecycle messages, coroutines, SendMessage, Instantiate, Destroy,
// scene changes) is what Unity does for the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Object> DestroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> MethodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static bool Deferring, InEndPhase;
		static float FixedAccumulator;
		static AsyncOperation PendingLoad;
		static string PendingScene;

		/// <summary>Layer names as the project settings hold them (index = layer).</summary>
		public static readonly string[] LayerNames = new string[32];
		public const float FrameTime = 1 / 60f;

		/// <summary>The objects active in the hierarchy, in the order they were made.</summary>
		public static IEnumerable<GameObject> ActiveObjects() => Objects.Where(o => o.activeInHierarchy).ToList();

		public static void RegisterScene(string name, Action builder) => SceneBuilders[name] = builder;

		public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

		public static void SetPersistentDataPath(string path) => Application.persistentDataPath = path;

		/// <summary>Clears every object, even those kept across scenes, and loads the first scene.</summary>
		public static void Start(string firstScene)
		{
			foreach (GameObject go in Objects.ToList()) Mark(go);
			Objects.Clear();
			Coroutines.Clear();
			DestroyQueue.Clear();
			Physics.Colliders.Clear();
			Resources.Cache.Clear();
			PendingLoad = null;
			Time.timeScale = 1;
			Time.time = 0;
			Time.frameCount = 0;
			FixedAccumulator = 0;
			LoadScene(firstScene);
		}

		internal static void RequestScene(string name, AsyncOperation op) { PendingScene = name; PendingLoad = op; }

		static void LoadScene(string name)
		{
			foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.KeptOnLoad).ToList()) DestroyNow(go);
			int first = Objects.Count;
			Deferring = true;
			try { SceneBuilders[name](); }
			finally { Deferring = false; }
			foreach (GameObject go in Objects.Skip(first).ToList()) Wake(go);
		}

		/// <summary>One frame: fixed steps, Start, Update, coroutines, end of frame, destruction and scene loading.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			// Every frame lasts FrameTime, 1/60 s, of unscaled time, unlike Unity, where deltaTime
			// follows how long the real frame took.
			float dt = Math.Min(FrameTime, Time.maximumDeltaTime) * Time.timeScale;
			Time.time += dt;
			FixedAccumulator += dt;
			while (FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				FixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				// On a behaviour's first frame, FixedUpdate runs here before Start, unlike Unity,
				// which calls Start before a behaviour's first FixedUpdate.
				ForEachBehaviour(b => Call(b, "FixedUpdate"));
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			ForEachBehaviour(b => { if (!b.Started) { b.Started = true; Call(b, "Start"); } });
			// No LateUpdate pass follows, unlike Unity, which calls LateUpdate on each enabled
			// behaviour after all Update calls.
			ForEachBehaviour(b => { if (b.Started) Call(b, "Update"); });
			foreach (Coroutine c in Coroutines.ToList())
			{
				if (!c.Done && !c.AtEndOfFrame && Time.frameCount >= c.ResumeFrame && Time.time >= c.ResumeAt) Advance(c);
			}
			InEndPhase = true;
			foreach (Coroutine c in Coroutines.ToList())
			{
				if (!c.Done && c.AtEndOfFrame && Time.frameCount >= c.ResumeFrame) Advance(c);
			}
			InEndPhase = false;
			Coroutines.RemoveAll(c => c.Done);
			foreach (Object o in DestroyQueue.ToList()) DestroyNow(o);
			DestroyQueue.Clear();
			if (PendingLoad != null)
			{
				PendingLoad.progress = Math.Min(0.9f, PendingLoad.progress + 0.3f);
				if (PendingLoad.progress >= 0.9f)
				{
					AsyncOperation op = PendingLoad;
					PendingLoad = null;
					LoadScene(PendingScene);
					op.progress = 1;
					op.isDone = true;
				}
			}
		}

		static void ForEachBehaviour(Action<Behaviour> action)
		{
			foreach (GameObject go in Objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.Components.ToList())
				{
					if (c is Behaviour b && b.Awoken && b.enabled && !b.Destroyed && go.activeInHierarchy) action(b);
				}
			}
		}

		internal static void Advance(Coroutine c)
		{
			if (c.Owner == null || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; return; }
			bool more;
			try { more = c.Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.Done = true; return; }
			object yielded = c.Routine.Current;
			c.AtEndOfFrame = yielded is WaitForEndOfFrame;
			c.ResumeFrame = Time.frameCount + (c.AtEndOfFrame && !InEndPhase ? 0 : 1);
			c.ResumeAt = yielded is WaitForSeconds w ? Time.time + w.Seconds : 0;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.Components.Add(c);
			if (c is Collider col) Physics.Colliders.Add(col);
			if (c is Behaviour b && !Deferring && go.activeInHierarchy) WakeBehaviour(b);
		}

		static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.Components.ToList())
			{
				if (c is Behaviour b && !b.Awoken && go.activeInHierarchy) WakeBehaviour(b);
			}
		}

		static void WakeBehaviour(Behaviour b)
		{
			b.Awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b.Destroyed) Call(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (Deferring && nowActive) return;
			if (nowActive)
			{
				foreach (GameObject t in Subtree(go)) WakeOrEnable(t);
				return;
			}
			foreach (GameObject t in Subtree(go))
			{
				foreach (Component c in t.Components.ToList())
				{
					if (c is Behaviour b && b.Awoken && b.enabled) Call(b, "OnDisable");
				}
				foreach (Coroutine co in Coroutines) if (co.Owner != null && co.Owner.gameObject == t) co.Done = true;
			}
		}

		static void WakeOrEnable(GameObject t)
		{
			foreach (Component c in t.Components.ToList())
			{
				if (!(c is Behaviour b) || !t.activeInHierarchy) continue;
				if (!b.Awoken) WakeBehaviour(b);
				else if (b.enabled) Call(b, "OnEnable");
			}
		}

		/// <summary>The object and its descendants that share its active state.</summary>
		static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform child in list[i].transform.Children) if (child.gameObject.activeSelf) list.Add(child.gameObject);
			}
			return list;
		}

		internal static void DestroyNow(Object obj)
		{
			// No OnDestroy message is sent on any destroy path here, unlike Unity, which calls
			// OnDestroy on each awoken behaviour of a destroyed object and on a destroyed
			// behaviour.
			if (obj is null || obj.Destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				go.transform.parent?.Children.Remove(go.transform);
				Mark(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.Awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
				c.gameObject.Components.Remove(c);
				c.Destroyed = true;
				if (c is Collider col) Physics.Colliders.Remove(col);
			}
			else obj.Destroyed = true;
		}

		static void Mark(GameObject go)
		{
			go.Destroyed = true;
			Objects.Remove(go);
			foreach (Component c in go.Components)
			{
				c.Destroyed = true;
				if (c is Collider col) Physics.Colliders.Remove(col);
			}
			foreach (Transform child in go.transform.Children.ToList()) Mark(child.gameObject);
		}

		/// <summary>Instantiate: copies an object with its children and components; references inside the copy point at the copy.</summary>
		internal static Object Clone(Object original)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject);
				return copy.Components[comp.gameObject.Components.IndexOf(comp)];
			}
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
			if (!Deferring && root.activeInHierarchy) foreach (GameObject t in Subtree(root)) Wake(t);
			return root;
		}

		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (!source.activeSelf) copy.SetActive(false);
			Transform t = copy.transform;
			if (parent != null)
			{
				t.Parent = parent;
				parent.Children.Add(t);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.Components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, including private and non-serialized ones,
				// unlike Unity's Instantiate, which copies only serialized fields.
				Component cc = (Component)CloneMethod.Invoke(c, null);
				cc.gameObject = copy;
				if (cc is Behaviour b) { b.Awoken = false; b.Started = false; }
				copy.Components.Add(cc);
				if (cc is Collider col) Physics.Colliders.Add(col);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.Children) CloneTree(child.gameObject, t, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					// References are remapped only in plain fields and generic lists. Arrays stay
					// shared with the original and keep pointing into it, unlike Unity, which
					// copies serialized arrays with the object.
					if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (value is IList list && value.GetType().IsGenericType)
					{
						IList copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list) copy.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
						f.SetValue(c, copy);
					}
				}
			}
		}

		internal static void Call(Behaviour b, string method) => Invoke(b, method, null, false);

		internal static void Send(GameObject go, string method, object value, bool requireReceiver)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.Components.ToList())
			{
				if (c is MonoBehaviour mb && !mb.Destroyed) received |= Invoke(mb, method, value, true);
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static bool Invoke(Behaviour b, string method, object value, bool withValue)
		{
			foreach (MethodInfo m in FindMethods(b.GetType(), method))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args;
				if (ps.Length == 0) args = null;
				else if (!withValue || value == null || !TryConvert(value, ps[0].ParameterType, out object arg) || ps.Skip(1).Any(p => !p.IsOptional)) continue;
				else args = new[] { arg }.Concat(ps.Skip(1).Select(p => p.DefaultValue)).ToArray();
				try { m.Invoke(b, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				return true;
			}
			return false;
		}

		static bool TryConvert(object value, Type type, out object result)
		{
			result = value;
			if (type.IsInstanceOfType(value)) return true;
			try
			{
				if (type.IsEnum && value is string s) result = Enum.Parse(type, s, true);
				else if (type.IsPrimitive && value is IConvertible) result = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
				else return false;
				return true;
			}
			catch (Exception) { return false; }
		}

		static MethodInfo[] FindMethods(Type type, string name)
		{
			if (MethodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && list.Count == 0; t = t.BaseType)
			{
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
			}
			found = list.OrderByDescending(m => m.GetParameters().Length).ToArray();
			MethodCache[(type, name)] = found;
			return found;
		}
	}
}
