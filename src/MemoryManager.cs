/*
 * Frees memory by unloading unused assets and then forcing a garbage collection in a coroutine;
 * requests that arrive while a pass is running are ignored, and Awake registers the instance for
 * static access.
 */
using UnityEngine;
using System.Collections;

public class MemoryManager : MonoBehaviour {
	bool m_freeing = false;
	static MemoryManager g_instance = null;

	public void FreeMemory() {
		StartFreeMemory (Device.HasLowMemory ());
	}

	public bool IsFreeing() {
		return m_freeing;
	}

	public void ReceivedMemoryWarning(string message) {
		Debug.Log("MemoryManager: RECEIVED LOW MEMORY WARNING!");
		StartFreeMemory(true);
	}

	private void StartFreeMemory(bool freeBuildingPrefabs = false) {
		if( !m_freeing ) {
			StartCoroutine(DoFreeMemory());
		}
	}

	private IEnumerator DoFreeMemory() {
		m_freeing = true;
		// Collection runs only after the unload operation has finished.
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		m_freeing = false;
	}

	void Awake() {
		g_instance = this;
	}
	public static MemoryManager Instance() {
		return g_instance;
	}
}
