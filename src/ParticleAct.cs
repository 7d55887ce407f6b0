/*
 * Restarts the attached ParticleSystem each time this object is enabled.
 */
using UnityEngine;

public class ParticleAct : MonoBehaviour {

	void OnEnable(){
		GetComponent<ParticleSystem> ().Play ();
	}
}
