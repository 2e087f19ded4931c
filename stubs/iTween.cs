// Stand-in for the iTween animation library: MoveFrom and MoveTo move an object's local position
// linearly over "time" seconds in the frame loop; "islocal" changes nothing in the flat stand-in
// scene.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	private Vector3 from;
	private Vector3 to;
	private float time;
	private float elapsed;

	public static Hashtable Hash(params object[] args){
		Hashtable hash = new Hashtable();
		for(int i = 0; i+1 < args.Length; i += 2){
			hash[args[i]] = args[i+1];
		}
		return hash;
	}

	/// <summary>
	/// Jumps to the position and moves back to where the object was.
	/// </summary>
	public static void MoveFrom(GameObject target, Hashtable args){
		move(target, (Vector3)args["position"], target.transform.localPosition, (float)args["time"]);
	}

	public static void MoveTo(GameObject target, Hashtable args){
		move(target, target.transform.localPosition, (Vector3)args["position"], (float)args["time"]);
	}

	/// <summary>
	/// A new tween on an object replaces its running one.
	/// </summary>
	private static void move(GameObject target, Vector3 from, Vector3 to, float time){
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = from;
		tween.to = to;
		tween.time = time;
		tween.elapsed = 0;
		target.transform.localPosition = from;
	}

	void Update(){
		elapsed += Time.deltaTime;
		if(time-elapsed < Time.deltaTime/2){
			elapsed = time;
		}
		float done = elapsed/time;
		transform.localPosition = new Vector3(from.x+(to.x-from.x)*done, from.y+(to.y-from.y)*done, from.z+(to.z-from.z)*done);
	}
}
