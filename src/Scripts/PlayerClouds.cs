/*
 * Toggles this object's particle system by the player's height and holds its rotation fixed at its
 * starting value.
 */
using UnityEngine;

public class PlayerClouds : MonoBehaviour {
	Quaternion initialQuaternion;
	ParticleSystem clouds ;
	public int e { get; set; }
	void Start () {
		initialQuaternion = gameObject.transform.rotation;
		clouds = gameObject.GetComponent<ParticleSystem>();
		clouds.Stop();	
	}
	void Update () {
		// At a height of exactly 15 neither branch runs, so the clouds keep whatever state they
		// had.
		if(MainConroller.Instance.player.transform.position.y < 15 && clouds.isPlaying) {
			clouds.Stop(true);
		} else if (MainConroller.Instance.player.transform.position.y > 15 && clouds.isStopped) {
			clouds.startLifetime = clouds.startLifetime;
			clouds.Play(true);
		}
		gameObject.transform.rotation = initialQuaternion;
	}
}
