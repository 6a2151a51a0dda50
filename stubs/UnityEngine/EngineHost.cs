// Stand-in for the Unity engine (UnityEngine).
// EngineHost is NOT a Unity class: it is the stand-in's own driver, used by the host program and the tests.
// It keeps the scene's objects, runs frames (Start, FixedUpdate, Update, coroutines, LateUpdate, destroys),
// loads a scene (Awake deferred to EndScene), makes prefab assets and clones them for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Component> pending = new List<Component>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> magic = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static bool sceneMode;
		private static double fixedAccumulator;
		internal static bool makingPrefab;

		// Exceptions thrown by game code during magic methods, messages and coroutines (logged and kept, as Unity goes on).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static bool QuitRequested { get; internal set; }

		// The level last asked for by Application.LoadLevel (null if none): there is one scene, and nothing loads another.
		public static string LastLoadedLevel { get; internal set; }

		public static IEnumerable<GameObject> SceneObjects { get { return objects.FindAll(o => !o.destroyed); } }

		public static void Reset(string dataFolder)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			pending.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Exceptions.Clear();
			sceneMode = false;
			fixedAccumulator = 0;
			QuitRequested = false;
			LastLoadedLevel = null;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			RenderTexture.active = null;
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = dataFolder;
			PlayerPrefs.Open(Path.Combine(dataFolder, "PlayerPrefs.txt"));
		}

		// The player quits: every scene object is destroyed, running OnDisable and OnDestroy, as Unity does
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null))
				{
					DestroyNow(go);
				}
			}
		}

		public static void BeginScene()
		{
			sceneMode = true;
		}

		public static void EndScene()
		{
			sceneMode = false;
			Component[] loaded = pending.ToArray();
			pending.Clear();
			foreach (Component c in loaded)
			{
				Wake(c);
			}
		}

		public static GameObject NewPrefab(string name, Transform parent = null)
		{
			makingPrefab = true;
			GameObject go;
			try
			{
				go = new GameObject(name);
			}
			finally
			{
				makingPrefab = false;
			}
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			return go;
		}

		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			for (int pass = 0; pass < 10 && RunStarts(); pass++)
			{
			}
			fixedAccumulator += deltaTime;
			// Nothing caps the number of steps in a frame, so a long deltaTime runs as many
			// FixedUpdate passes as fit. Unity limits a frame's time with Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				RunPhase("FixedUpdate");
				foreach (GameObject go in objects.ToArray())
				{
					Rigidbody body = go.GetComponent<Rigidbody>();
					if (body != null && go.activeInHierarchy)
					{
						// Bodies only move by their velocity, with no gravity, drag or collisions,
						// unlike Unity's physics.
						body.position += body.velocity * Time.fixedDeltaTime;
					}
				}
				Time.inFixedStep = false;
			}
			RunPhase("Update");
			ResumeCoroutines();
			RunPhase("LateUpdate");
			foreach (GameObject go in objects.ToArray())
			{
				TrailRenderer trail = go.GetComponent<TrailRenderer>();
				if (trail != null && go.activeInHierarchy)
				{
					trail.Sample();
				}
			}
			ProcessDestroys();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		public static void SetMouseButton(int button, bool down)
		{
			Input.SetMouseButton(button, down);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		// ---- objects and their lifecycle ----

		internal static void Register(GameObject go)
		{
			if (!go.isPrefab)
			{
				objects.Add(go);
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !go.isPrefab)
			{
				behaviours.Add(b);
			}
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed || b.owner.isPrefab)
			{
				return;
			}
			if (sceneMode)
			{
				if (!pending.Contains(c))
				{
					pending.Add(c);
				}
				return;
			}
			bool active = b.owner.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed)
				{
					return;
				}
				active = b.owner.activeInHierarchy;
			}
			bool on = active && b.awoken && b.enabled;
			if (on && !b.live)
			{
				b.live = true;
				Call(b, "OnEnable");
			}
			else if (!on && b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
			}
			if (!active)
			{
				StopCoroutines(b);
			}
		}

		internal static void HierarchyChanged(Transform t)
		{
			foreach (Component c in t.gameObject.components.ToArray())
			{
				Wake(c);
			}
			foreach (Transform child in t.children.ToArray())
			{
				HierarchyChanged(child);
			}
		}

		private static bool RunStarts()
		{
			bool any = false;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && !b.started)
				{
					b.started = true;
					any = true;
					Call(b, "Start");
				}
			}
			return any;
		}

		private static void RunPhase(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && b.started)
				{
					Call(b, method);
				}
			}
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		// ---- magic methods and messages ----

		internal static void Call(MonoBehaviour b, string method)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(b.GetType(), method);
			MethodInfo m;
			if (!magic.TryGetValue(key, out m))
			{
				m = FindMethod(key.Key, method, null, false);
				magic[key] = m;
			}
			if (m != null)
			{
				Invoke(m, b, null);
			}
		}

		// The first method of that name on the most derived declaring class, any visibility, as Unity finds it.
		private static MethodInfo FindMethod(Type type, string method, object value, bool hasValue)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != method || m.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 && !hasValue)
					{
						return m;
					}
					if (hasValue && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
					{
						return m;
					}
					if (hasValue && p.Length == 0)
					{
						return m;
					}
				}
			}
			return null;
		}

		internal static void SendMessage(GameObject go, string method, object value, bool hasValue)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					MethodInfo m = FindMethod(c.GetType(), method, value, hasValue);
					if (m != null)
					{
						Invoke(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
					}
				}
			}
		}

		private static void Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		private static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void Step(Coroutine co)
		{
			co.lastStepFrame = Time.frameCount;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			co.done = !more;
			co.waitingFor = more ? co.routine.Current : null;
		}

		private static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.lastStepFrame >= Time.frameCount)
				{
					continue;
				}
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				// Only a WWW that is not done or a Coroutine that is not finished holds the
				// routine back. Any other yielded value, a wait object included, resumes it on the
				// next frame's pass. Unity honours waits such as WaitForSeconds.
				WWW www = co.waitingFor as WWW;
				Coroutine other = co.waitingFor as Coroutine;
				if ((www == null || www.isDone) && (other == null || other.done))
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)b)
				{
					co.done = true;
				}
			}
		}

		// ---- destroying ----

		// Destroyed at the end of the frame, as Unity does
		internal static void ScheduleDestroy(Object obj)
		{
			if (obj != null)
			{
				destroyQueue.Add(obj);
			}
		}

		private static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100 && destroyQueue.Count > 0; pass++)
			{
				Object[] due = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in due)
				{
					DestroyNow(obj);
				}
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			}
			else if (c != null)
			{
				DestroyComponent(c);
				c.owner.components.RemoveAll(x => ReferenceEquals(x, c));
			}
			else
			{
				obj.destroyed = true;
			}
		}

		private static void DestroyGameObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyGameObject(child.gameObject);
			}
			Transform parent = go.transform.parentTransform;
			if (!ReferenceEquals(parent, null))
			{
				parent.children.RemoveAll(x => ReferenceEquals(x, go.transform));
				go.transform.parentTransform = null;
			}
			objects.RemoveAll(x => ReferenceEquals(x, go));
			go.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed)
			{
				if (b.live)
				{
					b.live = false;
					Call(b, "OnDisable");
				}
				if (b.awoken)
				{
					Call(b, "OnDestroy");
				}
				StopCoroutines(b);
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map, 0);
			}
			root.name = source.name + "(Clone)";
			root.transform.localPos = source.transform.position;
			root.transform.localRot = source.transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				Wake(p.Value);
			}
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfFlag = source.activeSelfFlag;
			go.hideFlags = source.hideFlags;
			Transform t = go.transform;
			map[source] = go;
			map[source.transform] = t;
			t.localPos = source.transform.localPos;
			t.localRot = source.transform.localRot;
			t.localScl = source.transform.localScl;
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					Attach(go, copy);
					map[c] = copy;
					pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, t, map, pairs);
			}
			return go;
		}

		// Copies what Unity serializes: public or [SerializeField] fields, not [NonSerialized], static or readonly ones.
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)))
					{
						f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
					}
				}
			}
		}

		private static bool IsSerializable(Type t)
		{
			if (t.IsArray)
			{
				// Jagged arrays and lists of lists or arrays pass this check, though Unity does
				// not serialize them.
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine") || IsMarkedSerializable(t);
		}

		// A [Serializable] class or struct of the game's own (not one of .NET's).
		private static bool IsMarkedSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.GetName().Name.StartsWith("System");
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value)
				{
					list.Add(CopyValue(e, map, depth));
				}
				return list;
			}
			if (IsMarkedSerializable(t) && depth < 8)
			{
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				object copy = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
