// Stand-in for Unity's player: the host side that runs frames, holds keys, registers and loads the
// build's scenes, sends focus and quit, and resets everything between runs. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1 / 60f;
		const float FixedTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
		internal static Scene activeScene = new Scene("", -1);
		static string pendingScene;
		static bool building;
		static double fixedDebt;
		internal static int frameCount;
		internal static bool inQuit, quitCancelled;

		/// <summary>Where Debug.Log writes: the player's log, standard error unless the host sets it.</summary>
		public static TextWriter Log = Console.Error;
		/// <summary>The labels GUILayout drew in the last frame.</summary>
		public static readonly List<string> Labels = new List<string>();
		/// <summary>The URLs Application.OpenURL was given.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool HasQuit { get; internal set; }
		public static bool IsEditor { get => Application.isEditor; set => Application.isEditor = value; }

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
			public bool realtime, done;
		}

		/// <summary>Clears objects, time, input, prefs, screen, scenes and logs.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			scenes.Clear();
			Labels.Clear();
			OpenedUrls.Clear();
			Physics.contacts.Clear();
			activeScene = new Scene("", -1);
			pendingScene = null;
			building = false;
			fixedDebt = 0;
			frameCount = 0;
			HasQuit = inQuit = quitCancelled = false;
			Application.isEditor = false;
			Application.targetFrameRate = -1;
			QualitySettings.vSyncCount = 1;
			Time.Reset();
			Input.held.Clear();
			Input.down.Clear();
			Input.lastFrame.Clear();
			PlayerPrefs.values.Clear();
			Screen.Reset();
		}

		/// <summary>Registers a scene of the build under its name and build index.</summary>
		public static void AddScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

		/// <summary>Holds these keys (and only these) for the frames that follow, each pressed anew.</summary>
		public static void Hold(params KeyCode[] keys)
		{
			Input.held.Clear();
			Input.lastFrame.Clear();
			Input.held.UnionWith(keys);
		}

		/// <summary>Sends OnApplicationFocus to every behaviour.</summary>
		public static void Focus(bool hasFocus) => SendAll("OnApplicationFocus", hasFocus);

		/// <summary>Takes a made object out of the scene, as a prefab asset kept for Instantiate.</summary>
		public static void Prefab(GameObject prefab)
		{
			foreach (Transform t in prefab.GetComponentsInChildren<Transform>())
				t.gameObject.inScene = false;
			Refresh(prefab);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>Runs one frame of the player loop; nothing once the player has quit.</summary>
		public static void Frame()
		{
			if (HasQuit) return;
			frameCount++;
			Time.Advance(FrameTime);
			Input.NewFrame();
			RunStarts();
			fixedDebt += FrameTime * Time.timeScale;
			while (fixedDebt >= FixedTime - 1e-6)
			{
				fixedDebt -= FixedTime;
				Time.deltaTime = FixedTime;
				SendAll("FixedUpdate", null, true);
				Physics.Step(FixedTime);
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			RunStarts();
			SendAll("Update", null, true);
			ResumeRoutines();
			SendAll("LateUpdate", null, true);
			ParticleSystem.EmitAll(Time.deltaTime);
			Labels.Clear();
			// OnGUI runs once per frame here. Unity calls it at least twice per frame, for layout
			// and for repaint, and again for each input event.
			SendAll("OnGUI", null, true);
			EndFrame();
		}

		static void EndFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}
			Screen.Apply();
			Log.Flush();
		}

		internal static void RequestScene(string name, int index)
		{
			foreach (var scene in scenes)
				if (scene.Key == name || (name == null && scene.Value.index == index))
				{
					pendingScene = scene.Key;
					return;
				}
			Debug.Log("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
		}

		static void LoadNow(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) DestroyNow(g);
			Physics.contacts.Clear();
			activeScene = new Scene(name, scenes[name].index);
			Time.sinceLoad = 0;
			// As in a scene load, Awake and OnEnable come once every object of the scene is made.
			building = true;
			try
			{
				scenes[name].build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) Refresh(g);
			SendAll("OnLevelWasLoaded", activeScene.buildIndex);
		}

		internal static Component Attach(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = g;
			g.components.Add(c);
			return c;
		}

		/// <summary>Brings each behaviour under g in step with its object: Awake, OnEnable, OnDisable.</summary>
		internal static void Refresh(GameObject g)
		{
			if (building || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is Behaviour b) || b.destroyed) continue;
				if (g.live && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null);
				}
				bool run = g.live && b.enabled;
				if (run == b.running) continue;
				b.running = run;
				Call(b, run ? "OnEnable" : "OnDisable", null);
				if (!g.live && b is MonoBehaviour m) StopCoroutines(m);
			}
			foreach (Transform child in g.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray())
					DestroyNow(c);
				g.transform.Attach(null);
				objects.Remove(g);
			}
			else if (o is Behaviour b)
			{
				if (b.running) Call(b, "OnDisable", null);
				if (b.awoken) Call(b, "OnDestroy", null);
				if (b is MonoBehaviour m) StopCoroutines(m);
			}
			o.destroyed = true;
			if (o is Component component && !(o is Transform))
				component.owner.components.Remove(component);
		}

		internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Action<Transform> place) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPos = source.transform.position;
			copy.transform.localRot = source.transform.rotation;
			if (parent != null && worldPositionStays)
			{
				copy.transform.parent = parent;
			}
			else if (parent != null)
			{
				copy.transform.Attach(parent);
				copy.transform.localPos = source.transform.localPos;
				copy.transform.localRot = source.transform.localRot;
			}
			place?.Invoke(copy.transform);
			building = wasBuilding;
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPos = source.transform.localPos;
			copy.transform.localRot = source.transform.localRot;
			copy.transform.scale = source.transform.scale;
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = Attach(copy, c.GetType());
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.Attach(copy.transform);
			return copy;
		}

		// Copies what Unity would serialize: public fields of scripts, and the stand-in's own state
		// but for [NonSerialized] fields. References into the cloned hierarchy point at the clones.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || !(f.IsPublic || t.Assembly == typeof(Engine).Assembly)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other value, such as a Gradient or another class instance, is shared by the
			// original and the clone. Unity's serialization would give the clone its own copy.
			return value;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)owner) r.done = true;
		}

		static void Step(Routine r)
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				r.done = true;
				return;
			}
			// Any yielded value other than the two waits resumes one frame later, including null
			// and a yielded Coroutine. Unity would hold a routine that yields a Coroutine until
			// that coroutine finishes.
			r.frame = frameCount + 1;
			r.until = 0;
			r.realtime = r.body.Current is WaitForSecondsRealtime;
			if (r.body.Current is WaitForSeconds w)
				r.until = Time.now + w.seconds;
			else if (r.body.Current is WaitForSecondsRealtime rw)
				r.until = Time.unscaledNow + rw.seconds;
		}

		static void ResumeRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done || frameCount < r.frame) continue;
				if (r.owner.destroyed || !r.owner.gameObject.live)
				{
					r.done = true;
					continue;
				}
				if ((r.realtime ? Time.unscaledNow : Time.now) >= r.until - 1e-5) Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		static void RunStarts()
		{
			foreach (Behaviour b in Behaviours())
			{
				if (b.started || !b.running) continue;
				b.started = true;
				if (Call(b, "Start", null) is IEnumerator routine && b is MonoBehaviour m)
					StartCoroutine(m, routine);
			}
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> all = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.live) continue;
				foreach (Component c in g.components)
					if (c is Behaviour b) all.Add(b);
			}
			return all;
		}

		/// <summary>Sends a message to every behaviour of live objects; the frame's calls skip disabled or unstarted ones.</summary>
		internal static void SendAll(string message, object arg, bool frameCall = false)
		{
			foreach (Behaviour b in Behaviours())
			{
				if (frameCall && !(b.running && b.started)) continue;
				if (!b.destroyed) Call(b, message, arg);
			}
		}

		/// <summary>Sends a message to every behaviour on one object, enabled or not.</summary>
		internal static void Send(GameObject g, string message, object arg)
		{
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour b && !b.destroyed) Call(b, message, arg);
		}

		static object Call(Behaviour b, string message, object arg)
		{
			MethodInfo method = Find(b.GetType(), message);
			if (method == null) return null;
			try
			{
				return method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		static MethodInfo Find(Type type, string message)
		{
			if (methods.TryGetValue((type, message), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && m.GetParameters().Length <= 1) found = m;
			return methods[(type, message)] = found;
		}

		// As the player does, an exception in a script is logged and the frame goes on.
		static void LogException(Exception e) => Debug.Log(e);
	}
}
