/*
 * Destroys this object when it is enabled if the scene already holds several audio sources.
 */
using UnityEngine;

public class DisableAudioSources : MonoBehaviour {

	void OnEnable() {
		if (FindObjectsOfType<AudioSource>().Length > 1) {
			Destroy(gameObject);
		}
	}
}
