// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ and example/
// call, behaving as the scripts' comments expect. A GameObject made with its constructor is a
// prefab and never live; Instantiate makes live copies. MonoBehaviour.RunFrame is the host's call
// that runs one frame. Audio plays nowhere: there is no audio device here.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	
	public class Object {
		
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<GameObject> unstarted = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		
		// Takes effect at the end of the frame.
		public static void Destroy(Object o){
			// Only GameObjects are accepted here: passing a component throws an invalid cast,
			// whereas Unity's Destroy removes just that component.
			destroyed.Add((GameObject)o);
		}
		
		// Clones every component of the prefab, places the clone, then runs Awake at once. Start
		// follows at the end of the frame.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject();
			copy.tag = prefab.tag;
			copy.active = prefab.active;
			copy.components.Clear();
			foreach(Component c in prefab.components){
				// This is a shallow copy, so reference fields still point at the prefab's objects,
				// whereas Unity remaps references inside the cloned hierarchy to the clone.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			live.Add(copy);
			copy.Call("Awake");
			unstarted.Add(copy);
			return copy;
		}
		
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach(GameObject o in live){
				if(!o.active){
					continue;
				}
				if(o is T self){
					found.Add(self);
				}
				foreach(Component c in o.components){
					if(c is T component){
						found.Add(component);
					}
				}
			}
			return found.ToArray();
		}
		
	}
	
	public class GameObject : Object {
		
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag;
		
		public GameObject(){
			AddComponent<Transform>();
		}
		
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		
		public T GetComponent<T>(){
			foreach(Component c in components){
				if(c is T found){
					return found;
				}
			}
			return default(T);
		}
		
		public void SetActive(bool value){
			active = value;
		}
		
		public Transform transform { get { return GetComponent<Transform>(); } }
		
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		
		public static GameObject[] FindGameObjectsWithTag(string tag){
			// An undefined tag just matches nothing here, whereas Unity throws for a tag that is
			// not defined.
			return live.FindAll(o => o.active && o.tag == tag).ToArray();
		}
		
		internal void Call(string message){
			foreach(Component c in components.ToArray()){
				(c as MonoBehaviour)?.Call(message);
			}
		}
		
	}
	
	public class Component : Object {
		
		public GameObject gameObject { get; internal set; }
		
		public Transform transform { get { return gameObject.transform; } }
		
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		
		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
		
	}
	
	public class MonoBehaviour : Component {
		
		class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public float resumeAt;
		}
		
		static List<Routine> routines = new List<Routine>();
		
		internal object Call(string method){
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(this, null);
		}
		
		// Runs the named IEnumerator method up to its first yield.
		public void StartCoroutine(string methodName){
			Step(new Routine { owner = this, name = methodName, steps = (IEnumerator)Call(methodName) });
		}
		
		public void StopCoroutine(string methodName){
			routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}
		
		static void Step(Routine r){
			if(r.steps.MoveNext()){
				// Each yield must be a WaitForSeconds, so yield return null fails here, whereas
				// Unity resumes such a coroutine on the next frame.
				r.resumeAt = Time.time + ((WaitForSeconds)r.steps.Current).seconds;
				routines.Add(r);
			}
		}
		
		// The host's call: one frame of the given length with these keys held. Behaviours made in
		// the frame get no Update in it.
		public static void RunFrame(float deltaTime, params KeyCode[] held){
			Input.before = Input.now;
			Input.now = new List<KeyCode>(held);
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach(GameObject o in live.ToArray()){
				if(o.active){
					o.Call("Update");
				}
			}
			foreach(Routine r in routines.ToArray()){
				if(r.resumeAt <= Time.time && routines.Remove(r)){
					Step(r);
				}
			}
			while(unstarted.Count > 0){
				GameObject o = unstarted[0];
				unstarted.RemoveAt(0);
				o.Call("Start");
			}
			foreach(GameObject o in destroyed){
				live.Remove(o);
				routines.RemoveAll(r => r.owner.gameObject == o);
			}
			destroyed.Clear();
		}
		
	}
	
	public class Transform : Component {
		
		public Vector3 position;
		public Quaternion rotation;
		/// <summary>
		/// Starts at zero, and rotation at all zeros, unlike Unity's (1, 1, 1) and identity;
		/// Instantiate sets rotation but never scale.
		/// </summary>
		public Vector3 localScale;
		
		// Turns by Euler angles in degrees about the object's own axes: z, then x, then y.
		public void Rotate(float x, float y, float z){
			rotation = rotation * Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
		}
		
		static Quaternion Turn(float ax, float ay, float az, float degrees){
			float half = degrees * (float)System.Math.PI / 360;
			float s = (float)System.Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(half));
		}
		
	}
	
	public class TextMesh : Component {
		public string text;
		public int fontSize;
		public Color color;
	}
	
	public class GUIText : Component {
		public string text;
	}
	
	public class AudioSource : Component {
		
		public float pan;
		public AudioClip clip;
		public bool loop;
		
		public void Play(){
		}
		
		public void PlayOneShot(AudioClip clip, float volumeScale = 1){
		}
		
	}
	
	// A blank placeholder: there is no sound here.
	public class AudioClip : Object {
	}
	
	public class Camera : Component {
		
		public static Camera main {
			get {
				foreach(Camera c in FindObjectsOfType<Camera>()){
					if(c.gameObject.tag == "MainCamera"){
						return c;
					}
				}
				return null;
			}
		}
		
	}
	
	public struct Vector3 {
		
		public float x, y, z;
		
		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator *(Vector3 a, float d){
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		
		public override string ToString(){
			return string.Format("({0:F3}, {1:F3}, {2:F3})", x, y, z);
		}
		
	}
	
	public struct Quaternion {
		
		public float x, y, z, w;
		
		public Quaternion(float x, float y, float z, float w){
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		
		public static Quaternion operator *(Quaternion a, Quaternion b){
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		
	}
	
	public struct Color {
		
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
	}
	
	public enum KeyCode {
		/// <summary>
		/// Holds only these keys, with no I, J or digits and not Unity's numeric values, so any
		/// other name fails to parse.
		/// </summary>
		A, B, C, D, E, F, G, H, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return
	}
	
	public static class Input {
		
		internal static List<KeyCode> now = new List<KeyCode>();
		internal static List<KeyCode> before = new List<KeyCode>();
		
		public static bool GetKey(KeyCode key){
			return now.Contains(key);
		}
		
		public static bool GetKeyDown(KeyCode key){
			return now.Contains(key) && !before.Contains(key);
		}
		
		public static bool GetKeyUp(KeyCode key){
			return before.Contains(key) && !now.Contains(key);
		}
		
	}
	
	public static class Random {
		
		static System.Random source = new System.Random();
		
		// Both ends included.
		public static float Range(float min, float max){
			return min + (max - min) * (source.Next(0x1000001) / (float)0x1000000);
		}
		
		// The top is excluded.
		public static int Range(int min, int max){
			return source.Next(min, max);
		}
		
		public static Vector3 insideUnitSphere {
			get {
				Vector3 p;
				do {
					p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while(p.x * p.x + p.y * p.y + p.z * p.z > 1);
				return p;
			}
		}
		
	}
	
	public static class Mathf {
		
		// The factor is clamped to 0..1.
		public static float Lerp(float a, float b, float t){
			return a + (b - a) * System.Math.Clamp(t, 0f, 1f);
		}
		
		// Halves round to even.
		public static int RoundToInt(float f){
			return (int)System.Math.Round(f);
		}
		
		public static float PingPong(float t, float length){
			// A negative t keeps its sign through %, so this returns a negative value, whereas
			// Unity's result stays within 0..length.
			t %= 2 * length;
			return t > length ? 2 * length - t : t;
		}
		
	}
	
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}
	
	public class WaitForSeconds {
		
		internal float seconds;
		
		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
		
	}
	
}
