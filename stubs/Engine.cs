// Stand-in for the Unity engine's frame loop; not Unity API. The example and the tests drive
// the scene with it: time passes in frames of 0.02 s, and each frame calls Start once on
// behaviours added since, then FixedUpdate and Update on every live behaviour, then due
// Invokes, then resumes coroutines whose wait is over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Engine {

	public const float frameTime = 0.02f;
	public static readonly List<GameObject> scene = new List<GameObject>();
	internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	internal static int frames;
	private static readonly List<(MonoBehaviour owner, string method, int due)> invokes = new List<(MonoBehaviour, string, int)>();
	private static readonly List<(MonoBehaviour owner, IEnumerator routine, int due)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();

	/// <summary>
	/// Prints what a player would see or hear.
	/// </summary>
	public static void print(string line){
		Console.WriteLine(line);
	}

	/// <summary>
	/// Empties the scene and the schedules, and sets the clock back.
	/// </summary>
	public static void clear(){
		scene.Clear();
		behaviours.Clear();
		invokes.Clear();
		coroutines.Clear();
		frames = 0;
	}

	public static void frame(){
		frames++;
		foreach(MonoBehaviour behaviour in behaviours.Where(live).Where(b => !b.started).ToList()){
			behaviour.started = true;
			message(behaviour, "Start");
		}
		foreach(string method in new[] { "FixedUpdate", "Update" }){
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.started && live(b)).ToList()){
				message(behaviour, method);
			}
		}
		foreach(var call in invokes.Where(call => call.due <= frames).ToList()){
			invokes.Remove(call);
			if(live(call.owner)){
				message(call.owner, call.method);
			}
		}
		foreach(var run in coroutines.Where(run => run.due <= frames).ToList()){
			coroutines.Remove(run);
			if(live(run.owner)){
				resume(run.owner, run.routine);
			}
		}
		keysDown.Clear();
	}

	/// <summary>
	/// Runs the frames of that many seconds.
	/// </summary>
	public static void wait(float seconds){
		for(int i = toFrames(seconds); i > 0; i--){
			frame();
		}
	}

	/// <summary>
	/// Holds the key down for one frame.
	/// </summary>
	public static void press(KeyCode key){
		keysDown.Add(key);
		frame();
	}

	internal static void message(MonoBehaviour behaviour, string method){
		behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
	}

	internal static void invoke(MonoBehaviour owner, string method, float time){
		invokes.Add((owner, method, frames+toFrames(time)));
	}

	internal static void cancelInvoke(MonoBehaviour owner, string method){
		invokes.RemoveAll(call => call.owner == owner && call.method == method);
	}

	/// <summary>
	/// Runs the coroutine to its next yield and schedules the rest: after a WaitForSeconds, else
	/// the next frame.
	/// </summary>
	internal static void resume(MonoBehaviour owner, IEnumerator routine){
		if(routine.MoveNext()){
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			coroutines.Add((owner, routine, frames+Math.Max(1, wait == null ? 1 : toFrames(wait.seconds))));
		}
	}

	private static bool live(MonoBehaviour behaviour){
		return behaviour.gameObject;
	}

	private static int toFrames(float seconds){
		return (int)Math.Round(seconds/frameTime);
	}
}
