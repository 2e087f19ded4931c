// Stand-in for the Unity engine's API (UnityEngine): only the members that the game's scripts
// call. Nothing is drawn or heard; what a player would see is printed, a line each. The frame
// loop that drives it is Engine, beside this file.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Base of everything in a scene; false as a bool when null or destroyed.
	/// </summary>
	public class Object {

		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj){
			return (object)obj != null && !obj.destroyed;
		}

		public static Object Instantiate(Object original){
			Engine.print("Instantiate "+original.name);
			return new Object { name = original.name };
		}

		public static void Destroy(Object obj){
			if(obj){
				obj.destroyed = true;
				Engine.print("Destroy "+obj.name);
			}
		}
	}

	public class GameObject : Object {

		public string tag;
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			Engine.scene.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new(){
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			if(component is MonoBehaviour behaviour){
				Engine.behaviours.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>(){
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Calls the named method on every script of the object, private ones too.
		/// </summary>
		public void SendMessage(string methodName){
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>()){
				Engine.message(behaviour, methodName);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return Engine.scene.FirstOrDefault(obj => obj && obj.tag == tag);
		}

		public static GameObject FindWithTag(string tag){
			return FindGameObjectWithTag(tag);
		}
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {

		internal bool started;

		public void Invoke(string methodName, float time){
			Engine.invoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName){
			Engine.cancelInvoke(this, methodName);
		}

		public void StartCoroutine(IEnumerator routine){
			Engine.resume(this, routine);
		}
	}

	public class Transform : Component {

		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public void Rotate(float xAngle, float yAngle, float zAngle){
			eulerAngles = new Vector3(eulerAngles.x+xAngle, eulerAngles.y+yAngle, eulerAngles.z+zAngle);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class AudioSource : Component {

		public bool mute;

		public void PlayOneShot(AudioClip clip){
			Engine.print("PlayOneShot "+clip.name);
		}
	}

	/// <summary>
	/// A blank placeholder clip: a name and a length in seconds, no sound.
	/// </summary>
	public class AudioClip : Object {
		public float length;
	}

	public class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString(){
			return "("+x+", "+y+", "+z+")";
		}
	}

	public enum KeyCode { Escape }

	public static class Input {

		public static bool GetKeyDown(KeyCode key){
			return Engine.keysDown.Contains(key);
		}
	}

	public static class Debug {

		public static void Log(object message){
			Engine.print(message.ToString());
		}
	}

	/// <summary>
	/// Scenes and prefabs are not written: a load gives a blank placeholder named after the path's
	/// last part.
	/// </summary>
	public static class Resources {

		public static Object Load(string path){
			return new Object { name = path.Substring(path.LastIndexOf('/')+1) };
		}

		public static void UnloadUnusedAssets(){
		}
	}

	public static class Application {

		public static void LoadLevel(string name){
			Engine.print("LoadLevel "+name);
		}

		public static void OpenURL(string url){
			Engine.print("OpenURL "+url);
		}
	}

	/// <summary>
	/// Preferences kept as key=value lines in one file in the working directory.
	/// </summary>
	public static class PlayerPrefs {

		private const string file = "PlayerPrefs.txt";
		private static readonly Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue){
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value){
			values[key] = value;
		}

		public static void Save(){
			File.WriteAllLines(file, values.Select(pair => pair.Key+"="+pair.Value));
		}
	}

	public static class Time {
		public static float time { get { return Engine.frames*deltaTime; } }
		public static float deltaTime { get { return Engine.frameTime; } }
	}
}
