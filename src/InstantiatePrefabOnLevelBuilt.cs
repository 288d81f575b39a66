/*
 * Replaces its own object with a copy of m_prefab when OnLevelBuilt is called. The copy takes the
 * same position, rotation and parent, and can be kept hidden until a delay passes.
 */
using UnityEngine;
using System.Collections;


public class InstantiatePrefabOnLevelBuilt : MonoBehaviour {

	public GameObject m_prefab;

	public float m_instantiateTime = -1.0f;

	public void OnLevelBuilt() {

		if(m_prefab == null ) {
			Debug.LogWarning("prefab not set in InstantiatePrefabOnLevelBuilt - " + name);
			return;
		}

		GameObject go = (GameObject)Instantiate(m_prefab, transform.position, transform.rotation);
		go.transform.parent = transform.parent;

		// With the default of -1, this object is destroyed at once. A value of 2.5 keeps the copy
		// inactive for 2.5 seconds first.
		if (m_instantiateTime > 0.0f)
			StartCoroutine(WaitForInstantiateTime(go));
		else
			Destroy(gameObject);
	}

	IEnumerator WaitForInstantiateTime(GameObject instance) {
		instance.SetActiveRecursively(false);
		yield return new WaitForSeconds(m_instantiateTime);
		instance.SetActiveRecursively(true);
		// This object is destroyed only after the copy is re-enabled, because the coroutine runs
		// on this component and stops if its object is destroyed.
		Destroy(gameObject);
	}
}
