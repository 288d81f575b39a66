/*
 * Logs enable, disable and destroy callbacks of its object with the current frame number, using
 * itself as log context.
 */
using UnityEngine;

public class LogEnableDisable : MonoBehaviour {
	void OnEnable() {
		Debug.Log ("OnEnable " + name + " (" + Time.frameCount + ")", this);
	}

	void OnDisable() {
		Debug.Log ("OnDisable " + name + " (" + Time.frameCount + ")", this);
	}

	void OnDestroy() {
		Debug.Log ("OnDestroy " + name + " (" + Time.frameCount + ")", this);
	}
}
