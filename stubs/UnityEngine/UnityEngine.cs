// A plain stand-in for the Unity engine, which can't run here: only the members that the game's
// scripts call, with Unity's meaning, and Host, which plays the engine's frame loop. It draws
// nothing, plays no sound and has no physics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	internal bool destroyed;

	public virtual string name { get; set; }

	public static implicit operator bool (Object obj) {
		return obj != null && !obj.destroyed;
	}

	public static void Destroy (Object obj, float t) {
		Host.destroys.Add ((obj, Host.time + t));
	}

	/// <summary>
	/// Unity copies the whole hierarchy and the active state and names the copy with "(Clone)".
	/// This stub copies only the object's own components, shallowly, under the same name, and the
	/// copy always starts active.
	/// </summary>
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject source = (GameObject)original;
		GameObject copy = new GameObject (source.name) { tag = source.tag };
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (Component component in source.components.Skip (1)) {
			Component clone = (Component)component.MemberwiseClone ();
			clone.gameObject = copy;
			copy.components.Add (clone);
		}
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public override string name { get { return gameObject.name; } }

	public T GetComponent<T> () where T : Component {
		return gameObject.GetComponent<T> ();
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class Collider : Behaviour { }

public class Renderer : Behaviour { }

public class AudioClip : Object { }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1f;

	// Plays nothing, so no clip is ever still playing.
	public bool isPlaying { get { return false; } }

	public void Play () { }
}

public class Camera : Behaviour {
	public static Camera main {
		get { return GameObject.FindGameObjectsWithTag ("MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (); }
	}
}

public enum RigidbodyConstraints { FreezeAll = 126 }

public class Rigidbody : Component {
	public bool useGravity;
	public RigidbodyConstraints constraints;
}

public class MonoBehaviour : Behaviour {
	public void StartCoroutine (IEnumerator routine) {
		Host.Resume (routine);
	}
}

public class WaitForSeconds {
	internal readonly float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}

public class Transform : Component, IEnumerable {
	internal Transform parent;
	readonly List<Transform> children = new List<Transform> ();
	/// <summary>
	/// Here this is a plain field: unlike Unity's world position, it does not follow the parent
	/// when the parent moves.
	/// </summary>
	public Vector3 position;
	public Quaternion rotation;

	public int childCount { get { return children.Count; } }

	public Transform GetChild (int index) {
		return children[index];
	}

	/// <summary>
	/// This matches only a direct child's exact name, while Unity's Find also takes paths with "/".
	/// </summary>
	public Transform Find (string n) {
		return children.Find (child => child.name == n);
	}

	public void SetParent (Transform p) {
		parent?.children.Remove (this);
		parent = p;
		p?.children.Add (this);
	}

	public IEnumerator GetEnumerator () {
		return children.ToArray ().GetEnumerator ();
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	bool activeSelf = true;
	internal readonly List<Component> components = new List<Component> ();

	public GameObject (string name) {
		this.name = name;
		components.Add (new Transform { gameObject = this });
		Host.scene.Add (this);
	}

	public Transform transform { get { return (Transform)components[0]; } }

	internal bool activeInHierarchy {
		get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive (bool value) {
		activeSelf = value;
	}

	public T GetComponent<T> () where T : Component {
		return components.OfType<T> ().FirstOrDefault ();
	}

	public T AddComponent<T> () where T : Component, new() {
		T component = new T { gameObject = this };
		components.Add (component);
		return component;
	}

	public static GameObject[] FindGameObjectsWithTag (string tag) {
		return Host.scene.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	/// <summary>
	/// This calls the method on every component that has it and silently skips a missing receiver,
	/// where Unity by default logs an error.
	/// </summary>
	public void SendMessage (string methodName, object value) {
		foreach (Component component in components.ToArray ())
			Host.Call (component, methodName, value);
	}
}

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x; this.y = y; this.z = z;
	}
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion (float x, float y, float z, float w) {
		this.x = x; this.y = y; this.z = z; this.w = w;
	}
}

public static class Random {
	static readonly System.Random random = new System.Random ();

	public static int Range (int min, int max) {
		return random.Next (min, max);
	}
}

// The engine's part: the scene, its clock, the frame loop, and a way to empty the scene.
public static class Host {
	internal static float time;
	internal static readonly List<GameObject> scene = new List<GameObject> ();
	internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)> ();
	static readonly List<(IEnumerator routine, float due)> coroutines = new List<(IEnumerator, float)> ();
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

	public static void Clear () {
		scene.Clear ();
		destroys.Clear ();
		coroutines.Clear ();
		started.Clear ();
		time = 0f;
	}

	// Start once, then Update, on every enabled MonoBehaviour of every active GameObject; then the
	// clock moves on, due coroutines resume and due Destroys happen.
	public static void RunFrame (float seconds) {
		MonoBehaviour[] behaviours = scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToArray ();
		foreach (MonoBehaviour behaviour in behaviours.Where (started.Add))
			Call (behaviour, "Start", null);
		foreach (MonoBehaviour behaviour in behaviours)
			Call (behaviour, "Update", null);

		time += seconds;
		foreach (var coroutine in coroutines.Where (c => c.due <= time).ToArray ()) {
			coroutines.Remove (coroutine);
			Resume (coroutine.routine);
		}
		foreach (var destroy in destroys.Where (d => d.due <= time).ToArray ()) {
			destroys.Remove (destroy);
			Remove (destroy.obj);
		}
	}

	internal static void Resume (IEnumerator routine) {
		if (routine.MoveNext ())
			coroutines.Add ((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
	}

	internal static void Call (Component component, string methodName, object value) {
		MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		method?.Invoke (component, method.GetParameters ().Length == 0 ? null : new[] { value });
	}

	static void Remove (Object obj) {
		obj.destroyed = true;
		if (obj is Component component) {
			component.gameObject.components.Remove (component);
			return;
		}
		GameObject gameObject = (GameObject)obj;
		foreach (Transform child in gameObject.transform)
			Remove (child.gameObject);
		gameObject.transform.SetParent (null);
		scene.Remove (gameObject);
	}
}
